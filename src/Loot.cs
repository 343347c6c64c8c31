/*
 * A pickup that drops to ground level, takes its colour from materiales[valor] and, while its pull
 * is active and the player is within Jugador.distIm, turns toward the player and pushes itself
 * forward. Its collider becomes a trigger only during that pull, so OnTriggerEnter can move its
 * cantidad into the player's Inventario, capped at tope, credit manager.rec and bases.avance, then
 * destroy it. The pull is off from the start if Jugador.iman is false, and the wait coroutine
 * switches it off after Jugador.timeIman seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Loot : MonoBehaviour
{
    public Transform player;
    /// <summary>
    /// Every entry here is recoloured in Start, and each needs a MeshRenderer, plus an Outline
    /// unless dont is set.
    /// </summary>
    public GameObject[] partes;
    public Material[] materiales;
    public Bases bases;
    /// <summary>
    /// Index into materiales and into the inventory's cantidad array, so it must be within both.
    /// </summary>
    public int valor;
    public int cantidad;
    public bool material;
    /// <summary>
    /// While true the pickup is not pulled and its collider stays solid.
    /// </summary>
    public bool stop;
    /// <summary>
    /// When set, the parts are recoloured but the outline and radar are left alone and the object
    /// is moved to its parent's origin.
    /// </summary>
    public bool dont;
    public GameObject[] radar;
    public manager manager;

    // Start is called before the first frame update
    void Start()
    {
        transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
        // Update reads player, so these lookups must run here before the first frame.
        stop = !GameObject.Find("Jugador").GetComponent<Jugador>().iman;
        player = GameObject.Find("Jugador").GetComponent<Transform>();
        manager = GameObject.Find("Player").GetComponent<manager>();
        bases = GameObject.Find("Camara B").GetComponent<Bases>();
        if (material)
        {
            for (int i = 0; i < partes.Length; i++)
            {
                partes[i].GetComponent<MeshRenderer>().material = materiales[valor];
                if (!dont)
                {
                    if (valor != 0)
                    {
                        radar[0].GetComponent<MeshRenderer>().material = materiales[valor];
                        partes[i].GetComponent<Outline>().OutlineColor = materiales[valor].color;
                    }
                    else
                    {
                        radar[0].GetComponent<MeshRenderer>().material = materiales[valor];
                        // Resource 0 gets a gray outline instead of its material colour.
                        partes[i].GetComponent<Outline>().OutlineColor = Color.gray;
                    }
                }
                else transform.localPosition = new Vector3(0f, 0f, 0f);
            }
        }
        StartCoroutine(wait());
    }

    // Update is called once per frame
    void Update()
    {
        float dist = Vector3.Distance(player.position, transform.position);

        // Makes the collider a trigger only while being pulled; otherwise it stays solid.
        if (!stop && dist < GameObject.Find("Jugador").GetComponent<Jugador>().distIm)
        {
            gameObject.transform.LookAt(player);
            GetComponent<Rigidbody>().AddRelativeForce((Vector3.forward * 5f));
            GetComponent<BoxCollider>().isTrigger = true;
        }
        else GetComponent<BoxCollider>().isTrigger = false;
    }

    private void OnTriggerEnter(Collider otro)
    {
        if (otro.CompareTag("Jugador"))
        {
            if (otro.GetComponent<Inventario>().can)
            {
                // Fills the inventory up to tope at most: with tots 8, cantidad 5 and tope 10,
                // only 2 units are added to rec, cantidad[valor] and tots.
                if(otro.GetComponent<Inventario>().tots + cantidad >= otro.GetComponent<Inventario>().tope)
                {
                    GameObject.Find("Player").GetComponent<manager>().rec += otro.GetComponent<Inventario>().tope - otro.GetComponent<Inventario>().tots;
                    otro.GetComponent<Inventario>().cantidad[valor] += (int)(otro.GetComponent<Inventario>().tope - otro.GetComponent<Inventario>().tots);
                    otro.GetComponent<Inventario>().tots += otro.GetComponent<Inventario>().tope - otro.GetComponent<Inventario>().tots;
                }
                else
                {
                    GameObject.Find("Player").GetComponent<manager>().rec += cantidad;
                    otro.GetComponent<Inventario>().cantidad[valor] += cantidad;
                    otro.GetComponent<Inventario>().tots += cantidad;
                }
                // Counts toward the base objective when this resource is the one being tracked.
                if(bases.objetoNF == valor)
                    bases.avance += cantidad;
                Destroy(gameObject);
            }
            else stop = true;
        }
    }
    IEnumerator wait()
    {
        yield return new WaitForSeconds(GameObject.Find("Jugador").GetComponent<Jugador>().timeIman);
        stop = true;
    }
}
