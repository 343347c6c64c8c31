using UnityEngine;

public class compass : MonoBehaviour
{
    /// <summary>
    /// With sector set, this object is the arrow and points at the player; otherwise it points at
    /// the target assigned by cambioNivel.
    /// </summary>
    public bool sector;
    public GameObject target;
    public GameObject flecha;
    public manager manager;
    // Start is called before the first frame update
    void Start()
    {
        if(sector){
            target = GameObject.Find("Jugador");
            flecha = gameObject;
        }
        manager = GameObject.Find("Player").GetComponent<manager>();
        flecha.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // The player may be recreated by a scene load, so the reference is looked up again when
        // lost.
        if(target == null)
            target = GameObject.Find("Jugador");
        // Outside sector 0 a non-sector arrow hides itself; in sector 0 it shows again.
        if(manager.sectorActual == 0 || sector){
            flecha.SetActive(true);
            transform.LookAt(target.transform);
        }else
            flecha.SetActive(false);
    }
}
