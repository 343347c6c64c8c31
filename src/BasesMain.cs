/*
 * Sets up one base's market prices, mission offers and upgrade slots, and opens the shared Bases
 * screen for it when the player is inside its trigger and presses the bases key. Start derives the
 * per-material prices, rolls three upgrade slots into Bases.upgA, upgB and upgC, and rolls the
 * first offer. On opening, Update writes its prices, offer and fix price into Bases and points
 * Bases.basesita at itself, which is how accepting a quest or buying an upgrade calls back into
 * mision and UpgA, UpgB or UpgC here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BasesMain : MonoBehaviour {

    public KeyCode bases;

    public manager manager;
    public Bases script;
    public Inventario inv;
    public Jugador player;
    public bool enBase, abierto;
    public GameObject aVer, bas;
    /// <summary>
    /// precio2 holds the base price, and precioV and precioC hold the rolled sell and buy prices
    /// before stat bonuses.
    /// </summary>
    public int [] precio2, precioC, precioV;

    public int accion, objeto, cantidadMisiones, reward, cantidadReward, cantidadAccion;

    public bool collected;
 
    public int[] A, B, C, dificultades, riqueza;

    // Use this for initialization
    void Start()
    {
        script = GameObject.Find("Camara B").GetComponent<Bases>();
        inv = GameObject.Find("Jugador").GetComponent<Inventario>();
        player = GameObject.Find("Jugador").GetComponent<Jugador>();
        this.aVer = GameObject.Find("Player").GetComponent<manager>().click;
        this.bas = GameObject.Find("Player").GetComponent<manager>().bases;
        this.manager = GameObject.Find("Player").GetComponent<manager>();

        for (int i = 0; i < precioC.Length; i++)
        {
            // Base price plus carisma/5; selling lands at 50 to 70 percent of it and buying at 70
            // to 120 percent. The stat bonuses are added when the screen opens.
            precio2[i] = (int)(inv.precio[i] + player.carisma / 5f);
            // Example: base 100 and carisma 25 give precio2 105, a sell price of 52 to 73 and a
            // buy price of 73 to 126.
            precioV[i] = (int)Random.Range(precio2[i] * .5f, precio2[i] * .7f);
            precioC[i] = (int)Random.Range(precio2[i] * .7f, precio2[i] * 1.2f);
        }
        UpgA();
        UpgB();
        UpgC();

        // 4 to 10, since the int overload excludes 11; the mision call below takes the first offer
        // from this count.
        cantidadMisiones = Random.Range(4, 11);

        mision();

    }

    /// <summary>
    /// Rolls the next offer while cantidadMisiones is at least 0, decrements the count and passes
    /// it to Bases. Action 0 always pairs with the last objeto entry; other actions draw objeto 0
    /// to 10. Both amounts are 1 to 9.
    /// </summary>
    public void mision()
    {
        if (cantidadMisiones >= 0)
        {
            accion = Random.Range(0, script.accion.Length);
            if(accion != 0)
                objeto = Random.Range(0, 11);
            else
                objeto = script.objeto.Length - 1;
            reward = Random.Range(0, script.reward.Length);
            cantidadReward = Random.Range(1, 10);
            cantidadAccion = Random.Range(1, 10);
            cantidadMisiones--;
            script.cantidadMisiones = cantidadMisiones;
        }
    }

    /// <summary>
    /// Slot values are a cost of 5 to 19, a material index below prices.Length - 1, 1 or 2 levels
    /// and a stat index below upg.Length - 1. They are copied into Bases for its upgrade buttons
    /// and labels.
    /// </summary>
    public void UpgA()
    {
        A[0] = Random.Range(5, 20);
        A[1] = Random.Range(0, script.prices.Length - 1);
        A[2] = Random.Range(1, 3);
        A[3] = Random.Range(0, script.upg.Length - 1);
        for (int i = 0; i < A.Length; i++)
            script.upgA[i] = A[i];

    }
    public void UpgB()
    {
        B[0] = Random.Range(5, 20);
        B[1] = Random.Range(0, script.prices.Length - 1);
        B[2] = Random.Range(1, 3);
        B[3] = Random.Range(0, script.upg.Length - 1);
        for (int i = 0; i < B.Length; i++)
            script.upgB[i] = B[i];
    }
    public void UpgC()
    {
        C[0] = Random.Range(5, 20);
        C[1] = Random.Range(0, script.prices.Length - 1);
        C[2] = Random.Range(1, 3);
        C[3] = Random.Range(0, script.upg.Length - 1);
        for (int i = 0; i < C.Length; i++)
            script.upgC[i] = C[i];
    }

    void Update()
    {
        // The key toggles the screen only inside the trigger and while the pause menu's es flag is
        // false.
        if (Input.GetKeyUp(bases) && enBase && !manager.camaraB.GetComponent<pasuMenu>().es) {
            if (abierto)
            {
                bas.SetActive(false);
                abierto = false;
            }
            else {
                manager.camaraB.GetComponent<PlayerMenus>().Salir();
                // The venta, compra and bonus values go on the panel's prices only, so the stored
                // price stays the base one however the screen closes.
                for (int i = 0; i < precioC.Length; i++)
                {
                    script.precio[i] = precioC[i] + (int)player.compra + (int)player.bonus;
                    script.precios[i].text = script.precio[i] + " Cr";
                }
                for (int i = 0; i < precioV.Length; i++)
                {
                    script.precioV[i] = precioV[i] + (int)player.venta + (int)player.bonus;
                    script.preciosV[i].text = script.precioV[i] + " Cr";
                }
                script.basesita = GetComponent<BasesMain>();
                script.cantidadMisiones = cantidadMisiones;
                script.cantidadReward = cantidadReward;
                script.cantidadAccion = cantidadAccion;
                script.accionN = accion;
                script.objetoN = objeto;
                script.rewardN = reward;
                // Repair costs 40 percent of the player's credits, scaled by the missing fraction
                // of vidaMax: 1000 credits at vida 50 of 100 gives 1000 * 50 / 100 * 0.4 = 200.
                script.precioFix = (int)((player.dinero * (player.vidaMax - player.vida)) / player.vidaMax * 0.40f);
                bas.SetActive(true);
                abierto = true;
            }  
        }
    }

    void OnTriggerEnter(Collider otro)
    {
        if (otro.CompareTag("Jugador"))
        {
            script.enBase = true;
            enBase = true;
        }
    }

    /// <summary>
    /// Leaving clears the open flags here; Bases.Update hides its own panel once enBase is false.
    /// </summary>
    void OnTriggerExit(Collider otro)
    {
        if (otro.CompareTag("Jugador"))
        {
            script.abierto = false;
            abierto = false;
            script.enBase = false;
            enBase = false;
        }
    }
}
