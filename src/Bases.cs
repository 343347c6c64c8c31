/*
 * Drives the base screen: the mission offer and the active quest, repairs, three stat upgrades
 * paid in materials, a buy and sell shop, and the confirmation dialogs for enemy bases and sun
 * bases. BasesMain fills in the prices, the mission offer and the fix price each time a base is
 * opened, and points basesita at itself, so the buttons here act on whichever base was opened
 * last. Update redraws every label from these fields each frame, while the button methods only
 * change the fields, the Jugador and the Inventario. baseEnemiga borrows the raid dialog and its
 * texts, and the sun dialogs hand their results on to baseSol.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Bases : MonoBehaviour {

    public GameObject bas, vende, compra, error, aVer;
    public bool abierto, sellAbierto, compraAbierto, enBase;
    /// <summary>
    /// current indexes the inventory, precio and precioV arrays for both shop panels; cantidad is
    /// the amount being traded and is reset to 0 whenever the material or the panel changes.
    /// </summary>
    public int current, cantidad;
    public Inventario inventory;
    public Jugador player;

    public Text objetoS, quantityS, objetoB, quantityB, dinero, precioSell, precioBuy, quest, rewardS;

    public BasesMain basesita;

    /// <summary>
    /// The fields without the F suffix hold the offer on display, and the F fields hold the
    /// accepted quest, so a new offer can be rolled without changing the quest. cantidadMisiones
    /// below 0 means no offers remain.
    /// </summary>
    public int cantidadMisiones, cantidadReward, cantidadAccion, accionN, objetoN, rewardN;
    public string[] accion;
    public string[] objeto;
    public string[] reward;
    public int cantidadRewardF, cantidadAccionF, accionNF, objetoNF, rewardNF;
    public Text questP, recom;
    public bool redy, onQuest;
    public int avance;
    /// <summary>
    /// Buy and sell prices per material, already including the compra, venta and bonus stats,
    /// written by BasesMain when the screen opens.
    /// </summary>
    public int[] precio,precioV;
    public Text[] precios, preciosV;
    public int[] cantM, cantP, price, upgrade;
    public string[] upg, prices;
    /// <summary>
    /// Each upgrade slot holds, in order, the material cost, the material index, the levels added
    /// and the stat index.
    /// </summary>
    public int[] upgA, upgB, upgC;
    public int precioFix;
    public Text fixPrice;
    public Image fixButton;
    public Image misionButton;
    public Text[] Upgs, Prcs;

    public baseEnemiga baseE;
    public GameObject enemiga, welp;
    public Text welpText, chance;
    /// <summary>
    /// Raid chance in percent, copied in each frame by the baseEnemiga whose trigger the player is
    /// inside.
    /// </summary>
    public float prob;

    public GameObject sol, mensaje, buySun, raidSun, depositSun, solBase;
    public Text solarium, priceSun, probSun, sector, mensajeText, dineroSun, textoBuy, textoRaid, textoDeposit, solariumBase, sectorBase;
    public int solariumCant, solariumTop, precioSunAm, probaSun;
    public float probSunAm;
    public baseSol baseSol;
    public Button comprameSol;

    // Use this for initialization
    void Start () {
        basesita = GameObject.Find("Camara B").GetComponent<BasesMain>();
        // The panel is hidden only after perate's half-second wait, not at once.
        StartCoroutine(perate());
	}

    IEnumerator perate()
    {
        yield return new WaitForSeconds(.5f);
        bas.SetActive(false);
        abierto = false;
    }

    /// <summary>
    /// Accepts the offer on display. It copies the offer into the F fields before basesita.mision()
    /// rolls the next one, so the active quest keeps its own values. The new offer reaches this
    /// panel the next time the screen opens, when BasesMain copies it in.
    /// </summary>
    public void getMe()
    {
        if (cantidadMisiones >= 0)
        {
            GameObject.Find("Player").GetComponent<manager>().qAcc++;
            avance = 0;
            cantidadRewardF = cantidadReward;
            cantidadAccionF = cantidadAccion;
            accionNF = accionN;
            objetoNF = objetoN;
            rewardNF = rewardN;
            onQuest = true;
            redy = false;
            basesita.mision();
            questP.text = accion[accionNF] + " " + avance + "/" + cantidadAccionF + " " + objeto[objetoNF];
            recom.text = cantidadRewardF + " " + reward[rewardNF];
            basesita.abierto = false;
            bas.SetActive(false);
        }
    }

    /// <summary>
    /// Repairs only when the player can pay precioFix and vida is below vidaMax, then closes the
    /// panel.
    /// </summary>
    public void fixMe()
    {
        if (precioFix <= player.dinero && player.vida != player.vidaMax)
        {
            player.reparar();
            // The manager counts money spent in monGas and money earned in monGan.
            GameObject.Find("Player").GetComponent<manager>().monGas += precioFix;
            player.dinero -= precioFix;
            cierra();
        }
    }

    /// <summary>
    /// Pays out the accepted quest once Update has set redy. For any action other than index 0, the
    /// target amount of objetoNF is taken from the inventory; rewardNF is used directly as an
    /// inventory index. Credits are 10 to 99 plus ten per nivel, so nivel 3 pays 40 to 129.
    /// </summary>
    public void Reclama()
    {
        if (redy)
        {
            GameObject.Find("Player").GetComponent<manager>().qCom++;
            onQuest = false;
            if (accionNF != 0)
            inventory.cantidad[objetoNF] -= cantidadAccionF;
            inventory.cantidad[rewardNF] += cantidadRewardF;
            inventory.tots += cantidadRewardF;
            player.expEnd += Random.Range(1f, player.expMax / 4f);
            float creditos = Random.Range(10, 100) + player.nivel * 10f;
            GameObject.Find("Player").GetComponent<manager>().monGan += creditos;
            player.dinero += (int)creditos;
            avance = 0;
            redy = false;
        }
    }

    /// <summary>
    /// Recomputes every label and colour from the current fields each frame, so the button methods
    /// never refresh the UI themselves.
    /// </summary>
    void Update () {

        if (precioFix <= player.dinero)
            fixPrice.color = Color.green;
        else
            fixPrice.color = Color.red;

        if (player.vida == player.vidaMax)
            fixButton.color = Color.gray;
        else
            fixButton.color = Color.green;

        fixPrice.text = precioFix + " Cr";

        // Each upgrade line shows held/needed of its material, and the line below shows the stat
        // name and the levels it adds.
        Upgs[0].text = inventory.cantidad[upgA[1]] + "/" + upgA[0] + " " + prices[upgA[1]];
        Prcs[0].text = upg[upgA[3]] + " lvl +" + upgA[2];

        Upgs[1].text = inventory.cantidad[upgB[1]] + "/" + upgB[0] + " " + prices[upgB[1]];
        Prcs[1].text = upg[upgB[3]] + " lvl +" + upgB[2];

        Upgs[2].text = inventory.cantidad[upgC[1]] + "/" + upgC[0] + " " + prices[upgC[1]];
        Prcs[2].text = upg[upgC[3]] + " lvl +" + upgC[2];

        if (onQuest)
        {
            questP.text = accion[accionNF] + " " + avance + "/" + cantidadAccionF + " " + objeto[objetoNF];
            recom.text = cantidadRewardF + " " + reward[rewardNF];
        }
        else
        {
            questP.text = "No hay ninguna misión activa";
            recom.text = "NA";
        }

        // An accepted quest is marked ready as soon as avance reaches the target stored when it
        // was accepted.
        if (onQuest && cantidadAccionF <= avance)
            redy = true;

        // A count of 0 still shows an offer; only below 0 is the list empty, matching the check in
        // getMe.
        if (cantidadMisiones >= 0) {
            misionButton.color = Color.green;
            quest.text = accion[accionN] + " " + cantidadAccion + " " + objeto[objetoN];
            rewardS.text = cantidadReward + " " + reward[rewardN];
        }
        else{
            misionButton.color = Color.gray;
            quest.text = "Ya no hay mas misiones disponibles!";
            rewardS.text = "N/A";
        }

        // Leaving the base also hides the main panel.
        if (enBase)
          aVer.SetActive(true);
        else
        {
            bas.SetActive(false);
            aVer.SetActive(false);
        }

            // Totals are price times cantidad; for example, 3 units at 40 show Cr 120.
            precioSell.text = "Cr " + (precioV[current] * cantidad);
        precioBuy.text = "Cr " + (precio[current] * cantidad);
        dinero.text = "Cr " + player.dinero;


        dineroSun.text = "Cr " + player.dinero;

        if (upgA[0] <= inventory.cantidad[upgA[1]])
            Prcs[0].color = Color.green;
        else
            Prcs[0].color = Color.red;

        if (upgB[0] <= inventory.cantidad[upgB[1]])
            Prcs[1].color = Color.green;
        else
            Prcs[1].color = Color.red;

        if (upgC[0] <= inventory.cantidad[upgC[1]])
            Prcs[2].color = Color.green;
        else
            Prcs[2].color = Color.red;

        // Both shop panels show the same current material.
        objetoS.text = inventory.nombre[current];
        quantityS.text = cantidad + "/" + inventory.cantidad[current];
        objetoB.text = inventory.nombre[current];
        quantityB.text = cantidad.ToString();

    }

    /// <summary>
    /// Applies slot A when enough of its material is held. Stat 0 adds 10 vidaMax per level, 1 adds
    /// to acel, 2 to dano, 3 to inventory.tope and 4 adds 5 velGiro per level. The cost leaves both
    /// the material count and tots, then basesita rolls a new slot A.
    /// </summary>
    public void upgrA()
    {
        if (upgA[0] <= inventory.cantidad[upgA[1]])
        {
            if (upgA[3] == 0)
                player.vidaMax += 10 * upgA[2];
            if (upgA[3] == 1)
                player.acel += upgA[2];
            if (upgA[3] == 2)
                player.dano += upgA[2];
            if (upgA[3] == 3)
                inventory.tope += upgA[2];
            if (upgA[3] == 4)
                player.velGiro += 5 * upgA[2];

            inventory.cantidad[upgA[1]] -= upgA[0];
            inventory.tots -= upgA[0];
            basesita.UpgA();
        }
    }

    /// <summary>
    /// Same as upgrA, for slot B.
    /// </summary>
    public void upgrB()
    {
        if (upgB[0] <= inventory.cantidad[upgB[1]])
        {
            if (upgB[3] == 0)
                player.vidaMax += 10 * upgB[2];
            if (upgB[3] == 1)
                player.acel += upgB[2];
            if (upgB[3] == 2)
                player.dano += upgB[2];
            if (upgB[3] == 3)
                inventory.tope += upgB[2];
            if (upgB[3] == 4)
                player.velGiro += 5 * upgB[2];

            inventory.cantidad[upgB[1]] -= upgB[0];
            inventory.tots -= upgB[0];
            basesita.UpgB();
        }
    }

    /// <summary>
    /// Same as upgrA, for slot C.
    /// </summary>
    public void upgrC()
    {
        if (upgC[0] <= inventory.cantidad[upgC[1]])
        {
            if (upgC[3] == 0)
                player.vidaMax += 10 * upgC[2];
            if (upgC[3] == 1)
                player.acel += upgC[2];
            if (upgC[3] == 2)
                player.dano += upgC[2];
            if (upgC[3] == 3)
                inventory.tope += upgC[2];
            if (upgC[3] == 4)
                player.velGiro += 5 * upgC[2];

            inventory.cantidad[upgC[1]] -= upgC[0];
            inventory.tots -= upgC[0];
            basesita.UpgC();
        }
    }

   /// <summary>
   /// Closes the panel and clears the open flag both here and on basesita, which the null check
   /// lets be unset.
   /// </summary>
   public void cierra()
    {
        bas.SetActive(false);
        if (basesita != null)
            basesita.abierto = false;
        abierto = false;
    }

    /// <summary>
    /// Raises cantidad by one within limits. When buying, the player must afford one more unit and
    /// tots plus the current cantidad must be below tope, so the total can reach tope but not pass
    /// it. When selling, cantidad can't pass the held amount. If both panels are open, both checks
    /// apply in turn.
    /// </summary>
    public void cantMore()
    {
        if (compraAbierto)
        {
            if (player.dinero >= (cantidad + 1) * precio[current] && inventory.tots + cantidad < inventory.tope)
                cantidad++;
        }
        if (sellAbierto)
        {
            if (cantidad < inventory.cantidad[current])
                cantidad++;
        }
    }

    /// <summary>
    /// Lowers cantidad by one, or at 0 wraps to the maximum. For buying, that is the smaller of
    /// what the money covers and the free space; for selling, it is the whole held amount. Example:
    /// 250 credits at price 40 with tope 50 and tots 45 gives 250 / 40 = 6, which is more than the
    /// 5 free, so cantidad becomes 5.
    /// </summary>
    public void cantLess()
    {
        if (cantidad <= 0)
        {
            if (compraAbierto)
            {
                if (player.dinero / precio[current] <= inventory.tope - inventory.tots)
                    cantidad = player.dinero / precio[current];
                else
                    cantidad = (int)(inventory.tope - inventory.tots);
            }
            if (sellAbierto)
                cantidad = inventory.cantidad[current];
        }
        else
            cantidad--;
    }

    /// <summary>
    /// Steps to the next material and wraps from the last index to 0, so with 12 materials, 11 goes
    /// to 0. It resets cantidad so an amount chosen for one material isn't carried to another.
    /// </summary>
    public void nextMat()
    {
        if (current >= inventory.cantidad.Length - 1)
            current = 0;
        else
            current++;
        cantidad = 0;
    }

    /// <summary>
    /// Mirror of nextMat, wrapping from 0 to the last index.
    /// </summary>
    public void lastMat()
    {
        if (current <= 0)
            current = inventory.cantidad.Length - 1;
        else
            current--;
        cantidad = 0;
    }

    /// <summary>
    /// Toggles the sell panel. The selection is reset because both panels share current and
    /// cantidad.
    /// </summary>
    public void sellMe()
    {
        if (sellAbierto)
        {
            vende.SetActive(false);
            sellAbierto = false;
        }
        else
        {
            vende.SetActive(true);
            sellAbierto = true;
        }
        current = 0;
        cantidad = 0;
    }
    /// <summary>
    /// Toggles the buy panel the same way sellMe does.
    /// </summary>
    public void buyMe()
    {
        if (compraAbierto)
        {
            compra.SetActive(false);
            compraAbierto = false;
        }
        else
        {
            compra.SetActive(true);
            compraAbierto = true;
        }
        current = 0;
        cantidad = 0; 
    }

    /// <summary>
    /// Sells cantidad of the current material at its sell price and adds 10 per unit to expEnd. It
    /// relies on cantMore and cantLess having kept cantidad within the held amount.
    /// </summary>
    public void sell()
    {
        inventory.cantidad[current] -= cantidad;
        inventory.tots -= cantidad;
        GameObject.Find("Player").GetComponent<manager>().monGan += precioV[current] * cantidad;
        player.dinero += precioV[current] * cantidad;
        player.expEnd += cantidad * 10;
        cantidad = 0;
    }

    /// <summary>
    /// Buys cantidad of the current material if the total price is covered, counts it in tots and
    /// adds 5 per unit to expEnd. The tope limit comes from how cantMore and cantLess bound
    /// cantidad.
    /// </summary>
    public void buy()
    {
        if (player.dinero >= precio[current] * cantidad)
        {
            inventory.tots += cantidad;
            inventory.cantidad[current] += cantidad;
            GameObject.Find("Player").GetComponent<manager>().monGas += precio[current] * cantidad;
            player.dinero -= precio[current] * cantidad;
            player.expEnd += cantidad * 5;
            cantidad = 0;
        }
    }

    /// <summary>
    /// Closes the enemy-base dialog and its result message, and lets baseE reopen it with its key.
    /// </summary>
    public void exitEnemiga()
    {
        enemiga.SetActive(false);
        welp.SetActive(false);
        baseE.open = false;
    }

    /// <summary>
    /// Rolls 0 to 99 against prob, and the raid succeeds when prob is at least the roll, so prob 30
    /// wins on 31 of 100 rolls. Otherwise baseE.run applies the failure.
    /// </summary>
    public void raidEnemigo()
    {
        int rate = UnityEngine.Random.Range(0, 100);
        if (prob >= rate)
        {
            Debug.Log("Succeed! " +rate);
            baseE.succeed();
        }
        else
        {
            Debug.Log("Daño y spawn enemigo! " + rate);
            baseE.run();
        }
    }

    /// <summary>
    /// Closes every sun-base panel and dialog and marks baseSol closed. The sun actions below call
    /// it before handing off to baseSol.
    /// </summary>
    public void exitSun()
    {
        sol.SetActive(false);
        solBase.SetActive(false);
        baseSol.open = false;
        BuhBye();
    }

    public void depositSol()
    {
        depositSun.SetActive(true);
        textoDeposit.text = "¿Deseas despositar todo tu Solarium? \n (" + player.solarium + ")";
    }

    /// <summary>
    /// Closes the sun screen, then lets baseSol handle a deposit, or the empty case when no
    /// solarium is carried.
    /// </summary>
    public void depositar()
    {
        if (player.solarium > 0)
        {
            exitSun();
            baseSol.depositYes();
        }
            
        else
        {
            exitSun();
            baseSol.depositNo();
        }
            
    }

    public void comprarSol()
    {
        buySun.SetActive(true);
        textoBuy.text = "¿Deseas comprar una unidad de Solarium por " + baseSol.precio + " creditos?";
    }

    public void raidSolPre()
    {
        raidSun.SetActive(true);
        textoRaid.text = "¿Deseas intentar atacar el sol del sector " + baseSol.sector + "?";
    }

    /// <summary>
    /// The result is reported through baseSol.mensaje in both cases. A purchase adds one solarium,
    /// charges baseSol.precio and adds the gap between expMax and exp to expEnd.
    /// </summary>
    public void BuySun()
    {
        baseSol.mensaje.SetActive(true);
        if (baseSol.precio <= player.dinero)
        {
            exitSun();
            baseSol.mensajeText.text = "Compraste una pieza de solarium por " + baseSol.precio + " creditos!";
            player.expEnd += (player.expMax - player.exp);
            player.solarium++;
            GameObject.Find("Player").GetComponent<manager>().monGas += (int)baseSol.precio;
            player.dinero -= (int)baseSol.precio;
        }
        else
        {
            exitSun();
            baseSol.mensajeText.text = "No tienes suficientes créditos!";
        }

    }

    /// <summary>
    /// Same roll as raidEnemigo but against probaSun, and the sun screen is closed before baseSol
    /// takes over.
    /// </summary>
    public void raidSol()
    {
        int rate = Random.Range(0, 100);
        if (probaSun >= rate)
        {
            exitSun();
            Debug.Log("Succeed! " + rate);
            baseSol.succeed();
        }
        else
        {
            exitSun();
            Debug.Log("Daño y spawn enemigo! " + rate);
            baseSol.run();
        }
    }

    public void OkBye()
    {
        mensaje.SetActive(false);
    }

    /// <summary>
    /// Hides only the three confirmation dialogs and leaves the sun screen itself open.
    /// </summary>
    public void BuhBye()
    {
        raidSun.SetActive(false);
        buySun.SetActive(false);
        depositSun.SetActive(false);
    }
}
