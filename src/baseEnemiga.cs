/*
 * Runs one enemy base. It spawns enemies on a timer up to the sector's difficulty cap, computes
 * the raid chance from tenacidad, and opens the raid dialog taken from Bases when the player
 * presses the inter key inside its trigger. Opening sets Bases.baseE to this base, so the raid
 * button in Bases calls back into succeed or run here. Start takes the dialog objects and texts
 * from Bases, so every enemy base uses the same panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class baseEnemiga : MonoBehaviour {

    public float prob;
    public int nivel;
    /// <summary>
    /// Rolled once per base in Start, 0 to 19, and subtracted from tenacidad in the chance.
    /// </summary>
    public int sec;

    public manager manager;
    public Inventario inv;
    public Jugador player;

    public KeyCode inter;

    public GameObject aparece;
    public GameObject welpObj;
    public GameObject intera;
    public GameObject enemigoSpawn, enemigoInsantiate;

    public Text chance;
    public Text welp;

    public bool enBase, open, canSpawn;

    public Bases script;
    // Use this for initialization

    void Start () {

        inv = GameObject.Find("Jugador").GetComponent<Inventario>();
        manager = GameObject.Find("Player").GetComponent<manager>();
        // Resets the manager's active enemy count, which spawn and refuerzo raise.
        manager.eneAct = 0;
        player = GameObject.Find("Jugador").GetComponent<Jugador>();
        script = GameObject.Find("Camara B").GetComponent<Bases>();
        welp = script.welpText;
        chance = script.chance;
        nivel = manager.sectorActual;
        aparece = script.enemiga;
        welpObj = script.welp;

        sec = Random.Range(0, 20);

    }
	
	// Update is called once per frame
	public void Update () {

        // spawn returns at once unless canSpawn is true, so starting it each frame spawns at most
        // one enemy per timer period.
        if (manager.eneAct <= manager.dificultades[manager.sectorActual])
            StartCoroutine(spawn());
        // The chance shrinks with sector difficulty: tenacidad 50 and sec 10 give 40 below 5, 40 /
        // 1.25 = 32 at 5 or 6, and about 26.7 above 6.
        if (manager.dificultades[nivel] < 5)
            prob = player.tenacidad - sec;

        if (manager.dificultades[nivel] >= 5 && manager.dificultades[nivel] <= 6)
            prob = (player.tenacidad - sec) / 1.25f;

        if (manager.dificultades[nivel] > 6)
            prob = (player.tenacidad - sec) / 1.5f;

        if (enBase)
        {
            script.prob = prob;
            chance.text = script.prob + "%";
        }

        if (Input.GetKeyUp(inter) && enBase)
        {
            if (open)
            {
                aparece.SetActive(false);
                open = false;
            }
            else
            {
                script.baseE = GetComponent<baseEnemiga>();
                aparece.SetActive(true);
                open = true;
            }
        }
    }
    /// <summary>
    /// On failure, closes the raid dialog, shows the message, lowers carisma by one, and five
    /// seconds later refuerzo spawns an extra enemy.
    /// </summary>
    public void run()
    {
        aparece.SetActive(false);
        open = false;
        welpObj.SetActive(true);
        welp.text = "corre.";
        // The damage is at most vida - 10, so vida stays at 10 or more; at 10 or less there is
        // none.
        player.vida -= Random.Range(0, Mathf.Max(0, player.vida - 10));
        player.carisma--;
        StartCoroutine(refuerzo());
    }

    /// <summary>
    /// On success, pays 100 to 999 credits, adds up to half of expMax to expEnd, and gives one or
    /// two batches of 1 to 4 units of a material index from 0 to 11, each counted in tots.
    /// </summary>
    public void succeed () {

        aparece.SetActive(false);
        open = false;
        welpObj.SetActive(true);
        int creditos = Random.Range(100, 1000);
        int expReward = (int)(Random.Range(0, player.expMax / 2f));
        player.expEnd += expReward;
        player.dinero += creditos;
        int numMat = Random.Range(1, 3);
        int totalMat = 0;
        for (int i = 0; i < numMat; i++)
        {
            int cantMat = Random.Range(1, 5);
            int mat = Random.Range(0, 12);
            totalMat += cantMat;
            inv.tots += cantMat;
            inv.cantidad[mat] += cantMat;
            
        }

        welp.text = "Conseguiste " + creditos + " creditos, " + expReward + " puntos de experiencia y " + totalMat + " materiales!";
    

    }

    /// <summary>
    /// Spawns one enemy after five seconds without checking the difficulty cap.
    /// </summary>
    IEnumerator refuerzo()
    {
        yield return new WaitForSeconds(5);
        manager.eneAct++;
        Instantiate(enemigoInsantiate, enemigoSpawn.GetComponent<Transform>().position, enemigoSpawn.GetComponent<Transform>().rotation);
    }

    /// <summary>
    /// canSpawn works as a lock: the first call takes it, spawns if still under the cap, and gives
    /// it back after 5 to 14 seconds. Spawning only starts if canSpawn begins true.
    /// </summary>
    IEnumerator spawn()
    {
        if (canSpawn) {
            canSpawn = false;
            if (manager.eneAct <= manager.dificultades[manager.sectorActual])
            {
                manager.eneAct++;
                Instantiate(enemigoInsantiate, enemigoSpawn.GetComponent<Transform>().position, enemigoSpawn.GetComponent<Transform>().rotation);
            }
            yield return new WaitForSeconds(Random.Range(5,15));
            canSpawn = true;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Jugador"))
        {
            script.enBase = true;
            enBase = true;
            manager.UI.SetActive(false);
        }
    }

    /// <summary>
    /// Leaving closes both dialogs and shows manager.UI again, which OnTriggerEnter hid.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Jugador"))
        {
            manager.UI.SetActive(true);
            script.enBase = false;
            aparece.SetActive(false);
            welpObj.SetActive(false);
            open = false;
            enBase = false;
        }
    }
}
