/*
 * Acts as a travel point to sector nivel. Start copies shared names, wealth, difficulty and level
 * data from the manager on "Player". It registers this level's spawn objects and points the
 * compass at the home sector's gate. Entering the trigger shows a summary of the destination, and
 * the key then starts change, which fades, updates manager.sectorActual and loads a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class cambioNivel : MonoBehaviour
{
    public KeyCode inter;
    public string[] nivelesDisplay;
    public string[] nivelesLoad;
    public int nivel;
    public int riqueza;
    public int dificultad;
    public int which;
    public int lvl;
    public bool dentro;
    public bool tdn;
    public bool home;
    public GameObject texto;
    public GameObject fade;
    public manager manager;
    public Text textoGen;
    public Text textoCh;
    public GameObject[] TDNS;
    public compass flecha;
    private int inicio;

    void Start()
    {
        manager = GameObject.Find("Player").GetComponent<manager>();
        flecha = manager.flecha;
        texto = GameObject.Find("Player").GetComponent<manager>().textoNivel;
        fade = GameObject.Find("Player").GetComponent<manager>().fade;
        textoCh = GameObject.Find("Player").GetComponent<manager>().textoNivelDisplay;
        textoGen = GameObject.Find("Player").GetComponent<manager>().textoNivelDetail;
        nivelesDisplay = manager.nombresDisplay;
        nivelesLoad = manager.nombres;
        // Each level owns a block of four tdnSpawns slots starting at (nivel-1)*4, so nivel 3
        // writes from index 8.
        if(tdn){
            inicio = (nivel - 1) * 4;
            for(int i = 0; i < TDNS.Length; i++){
                manager.tdnSpawns[inicio + i] = TDNS[i];
            }
        }
        if(nivel == manager.home){
            home = true;
            flecha.target = gameObject;
        }
        riqueza = manager.riqueza[nivel];
        dificultad = manager.dificultades[nivel];
        lvl = manager.niveles[nivel];
    }

    void Update()
    {
        if(Input.GetKeyUp(inter)){
            if(dentro){
                StartCoroutine(change());
            }
        }
    }
    public IEnumerator change(){
        // Travel is refused while Bases reports the player inside a base trigger.
        if(GameObject.Find("Camara B").GetComponent<Bases>().enBase == false){
            manager.eneAct = 0;
            manager.fuckedUp = false;
            dentro = false;
            // manager.last keeps the sector being left, and eneAct and the flag are reset for the
            // new sector.
            manager.last = manager.sectorActual;
            fade.GetComponent<Animation>().Play("fullFade");
            // The two quarter-second waits let the fade start before sectorActual changes and the
            // scene loads.
            yield return new WaitForSeconds(0.25f);
            manager.sectorActual = nivel;
            yield return new WaitForSeconds(0.25f);
            texto.SetActive(false);
            // Sector 0 loads nivelesLoad[0] and places the player at the spawn chosen by which;
            // every other sector shares the scene nivelesLoad[1] and calls go.
            if(nivel != 0){
                SceneManager.LoadScene(nivelesLoad[1]);
                GameObject.Find("Jugador").GetComponent<Jugador>().go();
            }else{
                SceneManager.LoadScene(nivelesLoad[0]);
                manager.which = which;
                GameObject.Find("Jugador").GetComponent<Jugador>().tdnSpawn();
            }
        }
    }

    void OnTriggerEnter(Collider col){
        if(col.CompareTag("Jugador")){
            dentro = true;
            textoCh.text = "Presiona E para viajar a " + nivelesDisplay[nivel] + "\n";
            textoGen.text = "Riqueza: ";
            // Wealth bands: below 4 is Baja, 4 to 7 is Media, and 8 or more is Alta.
            if(riqueza < 4)
                textoGen.text += "Baja\n";
            if(riqueza >= 4 && riqueza < 8)
                textoGen.text += "Media\n";
            if(riqueza >= 8)
                textoGen.text += "Alta\n";
            textoGen.text += "Agentes activos: " + dificultad + "\n";
            textoGen.text += "Nivel Promedio: " + lvl;
            texto.SetActive(true);
        }
    }

    void OnTriggerExit(Collider col){
        if(col.CompareTag("Jugador")){
            texto.SetActive(false);
            dentro = false;
        }
    }
}
