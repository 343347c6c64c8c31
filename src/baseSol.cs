/*
 * Acts as a solarium point in a sector, driven by a trigger and a key. Start looks up the shared
 * manager, the Bases UI on "Camara B" and the Jugador. Inside the trigger, a key press reads the
 * sector's solarium stock and turns it into a price tier and a theft probability. It then toggles
 * the sector's or home base's panel and registers itself in Bases.baseSol. depositYes, succeed and
 * run apply an outcome: each moves a unit between Jugador and the sector stock, or applies
 * penalties, and reports it through the shared message box.
 */
using UnityEngine;
using UnityEngine.UI;

public class baseSol : MonoBehaviour
{
    public KeyCode inter;
    public Jugador play;
    public manager manager;
    public Bases script;
    /// <summary>
    /// Theft chance in percent, derived from the player's tenacidad minus the tier penalty sec.
    /// </summary>
    public float prob;
    public float porc;
    public float solarium;
    public float solariumTop;
    public float precio;
    public float sector;
    public float sectorB;
    public float sec;
    public bool open;
    public bool enBase;
    public GameObject intera;
    public GameObject sell;
    public GameObject raid;
    public GameObject mensaje;
    public Text mensajeText;

    void Start()
    {
        manager = GameObject.Find("Player").GetComponent<manager>();
        script = GameObject.Find("Camara B").GetComponent<Bases>();
        sell = script.buySun;
        raid = script.raidSun;
        mensaje = script.mensaje;
        mensajeText = script.mensajeText;
        play = GameObject.Find("Jugador").GetComponent<Jugador>();
    }

    /// <summary>
    /// Experience is drawn between a third and a half of expMax. Credits use Unity's integer
    /// Random.Range, so they fall in 1000–4999. One unit moves from the player to the sector's
    /// stock.
    /// </summary>
    public void depositYes(){
        float exp;
        float cr;
        exp = Random.Range(play.expMax/3f, play.expMax/2f);
        cr = Random.Range(1000, 5000);
        mensaje.SetActive(true);
        mensajeText.text = "Has conseguido " + (int)cr + " creditos y "  + (int)exp + " puntos de experienica";
        play.expEnd += exp;
        play.dinero += (int)cr;
        manager.solarium[manager.sectorActual]++;
        play.solarium--;
    }

    public void depositNo(){
        mensaje.SetActive(true);
        mensajeText.text = "No tienes unidades de solarium!";
    }

    // Update is called once per frame
    void Update()
    {
        // The panel state and the numbers are refreshed only on a key press inside the trigger.
        if(Input.GetKeyUp(inter)){
            if(enBase){
                solarium = manager.solarium[manager.sectorActual];
                solariumTop = manager.solariumTop[manager.sectorActual];
                sector = manager.sectorActual;
                // Fullness of the sector's stock as a percentage; with 6 of 8 units it is 75.
                porc = solarium / solariumTop * 100;
                Debug.Log("Solarium: " + solarium);
                Debug.Log("Top: " + solariumTop);
                Debug.Log("Div: " + solarium / solariumTop * 100);
                Debug.Log("Var: " + porc);
                // Fuller stock means a lower price and a smaller penalty. With 75 percent, the
                // first test fails (75 is not > 75), so the price falls in 10000–14999 and sec is
                // 10. At 25 percent or less, the price is 0 and sec is 20.
                if(porc > 75){precio = Random.Range(5000, 10000); sec = 5f;}else
                if(porc > 50){precio = Random.Range(10000, 15000); sec = 10f;}else
                if(porc > 25){precio = Random.Range(15000, 20000); sec = 15f;}else
                {precio = 0f; sec = 20f;};
                // A higher difficulty divides by less and so gives better odds. With tenacidad 30,
                // sec 10 and difficulty 3, prob = 20/1.5 = 13.3, shown as 13 %.
                if(manager.dificultades[manager.sectorActual] == 4)
                    prob = (play.tenacidad - sec) / 1.25f;
                else
                if(manager.dificultades[manager.sectorActual] > 2)
                    prob = (play.tenacidad - sec) / 1.5f;
                else
                    prob = (play.tenacidad - sec) / 1.75f;

                // The home sector uses the solBase panel and any other sector uses sol; only the
                // panel matching the current sector is toggled.
                if(open){
                    open = false;
                    if(manager.sectorActual != manager.home)
                        script.sol.SetActive(false);
                    else
                        script.solBase.SetActive(false);
                }else{
                    open = true;
                    if(manager.sectorActual != manager.home)
                        script.sol.SetActive(true);
                    else
                        script.solBase.SetActive(true);
                    // Registering this component lets the shared Bases panel reach the base the
                    // player is standing in.
                    script.baseSol = gameObject.GetComponent<baseSol>();
                    script.sector.text = "Sector " + manager.nombresDisplay[manager.sectorActual];
                    script.sectorBase.text = "Sector " + manager.nombresDisplay[manager.sectorActual];
                }
                script.solarium.text = "Solarium: \n" + solarium + "/" + solariumTop;
                script.solariumBase.text = "Solarium: \n" + solarium + "/" + solariumTop;
                // A price of 0 marks the empty tier, so buying is disabled and shown as N/A.
                if(precio != 0){
                    script.comprameSol.interactable = true;
                    script.priceSun.text = precio + " Cr";
                }else{
                    script.comprameSol.interactable = false;
                    script.priceSun.text = "N/A";
                }
                script.probSun.text = (int)prob + " %";
                script.probaSun = (int)prob;
            }
        }
    }

    /// <summary>
    /// Keeps the local enBase and Bases.enBase in step; cambioNivel reads the latter to block
    /// travel while the player is at a base.
    /// </summary>
    void OnTriggerEnter(Collider col){
        if(col.CompareTag("Jugador")){
            script.enBase = true;
            enBase = true;
        }
    }

    /// <summary>
    /// Leaving clears open, so the next key press at any base runs the opening branch.
    /// </summary>
    void OnTriggerExit(Collider col){
        if(col.CompareTag("Jugador")){
            script.enBase = false;
            open = false;
            enBase = false;
        }
    }

    /// <summary>
    /// The reverse of depositYes: one unit leaves the sector's stock for the player, with the same
    /// experience range but no credits.
    /// </summary>
    public void succeed(){
        float exp;
        exp = Random.Range(play.expMax/3f, play.expMax/2f);

        mensaje.SetActive(true);
        mensajeText.text = "Has conseguido una unidad de Solarium y " + (int)exp + " puntos de experiencia";
        play.expEnd += exp;
        manager.solarium[manager.sectorActual]--;
        play.solarium++;
    }

    /// <summary>
    /// Sets the manager flag that cambioNivel clears on travel, lowers carisma by 1 and eneAct by
    /// 2, and cuts this sector's amistad by 10.
    /// </summary>
    public void run(){
        mensaje.SetActive(true);
        mensajeText.text = "Te han encontrado robando y han puesto recompensa sobre tí. Tu carisma general y amistad con el sector han disminuido.";
        manager.fuckedUp = true;
        play.carisma -= 1;
        manager.eneAct -= 2;
        manager.amistad[manager.sectorActual] -= 10;
    }
}
