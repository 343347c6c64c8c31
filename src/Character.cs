/*
 * Runs the character sheet, where the player spends skill points on nine stats, each with its own
 * cap except boost. Each purchase does three things: it counts the level locally, takes one point
 * from Jugador.puntos, and changes the matching value on Jugador or Inventario. redo walks those
 * local counts to undo every purchase and refund its points. Every frame, Update rebuilds the two
 * summary columns and the per-stat labels, and it opens or closes the panel on the configured key.
 */
using UnityEngine;
using UnityEngine.UI;

public class Character : MonoBehaviour
{
    //Valores del personaje
    public int vida;
    public int movimiento;
    public int dano;
    public int inventario;
    public int carisma;
    public int tenacidad;
    public int boost;
    public int iman;
    public int radar;

    /// <summary>
    /// Upper limits on the bought levels; limRad and limIm have no matching Top label.
    /// </summary>
    public int limVid;
    public int limMov;
    public int limDan;
    public int limInv;
    public int limCar;
    public int limTen;
    public int limRad;
    public int limIm;
    
    public Jugador player;
    public Inventario inventory;
    public Text HP;
    public Text MOV;
    public Text DMG;
    public Text CAR;
    public Text INV;
    public Text TEN;
    public Text RAD;
    public Text IM;
    public Text BST;
    public Text points;
    public Text HPTop;
    public Text MOVTop;
    public Text DMGTop;
    public Text CARTop;
    public Text INVTop;
    public Text TENTop;
    public KeyCode character;
    /// <summary>
    /// Kept in step with personaje's active state by Start, the key toggle and Close, so one key
    /// press always flips the panel.
    /// </summary>
    public bool abierto;
    public GameObject personaje;
    public Text izq;
    public Text der;
    public GameObject A;
    public GameObject B;
    // Start is called before the first frame update
    void Start()
    {
        personaje.SetActive(false);
        abierto = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Both columns are rebuilt every frame, so they follow Jugador and Inventario changes
        // while the panel is open or closed.
        izq.text = " Vida: " + player.vida + "/" + player.vidaMax + 
        "\n Daño: " + player.dano + 
        "\n Frec. Disparo: " + player.espera + "/s" +
        "\n Inventario: " + inventory.tots + "/" + inventory.tope +
        "\n Aceleracion: " + player.acel + 
        "\n Velocidad Top: " + player.maxSpeed + 
        "\n Velocidad giro: " + player.velGiro;
        
        // The four branches cover each radar/iman combination, and exactly one applies; a range
        // without its upgrade shows N/A. The radar range shown is half of distRad, so distRad 30
        // shows 15 m.
        if(player.radar && player.iman){
            der.text = " Creditos: " + player.dinero + " Cr" +
            "\n Precios base: +" + player.bonus + " Cr" +
            "\n Compra: -" + player.compra + " Cr" +
            "\n Venta: +" + player.venta + " Cr" +
            "\n Rango radar: " + player.distRad/2 + " m" +
            "\n Distancia imán: " + player.distIm + " m" +
            "\n Solarium: " + player.solarium;
        }
        if(!player.radar && player.iman){
            der.text = " Creditos: " + player.dinero + " Cr" +
            "\n Precios base: +" + player.bonus + " Cr" +
            "\n Compra: -" + player.compra + " Cr" +
            "\n Venta: +" + player.venta + " Cr" +
            "\n Rango radar: N/A" +
            "\n Distancia imán: " + player.distIm + " m" +
            "\n Solarium: " + player.solarium;
        }
        if(player.radar && !player.iman){
            der.text = " Creditos: " + player.dinero + " Cr" +
            "\n Precios base: +" + player.bonus + " Cr" +
            "\n Compra: -" + player.compra + " Cr" +
            "\n Venta: +" + player.venta + " Cr" +
            "\n Rango radar: " + player.distRad/2 + " m" +
            "\n Distancia imán: N/A" +
            "\n Solarium: " + player.solarium;
        }
        if(!player.radar && !player.iman){
            der.text = " Creditos: " + player.dinero + " Cr" +
            "\n Precios base: +" + player.bonus + " Cr" +
            "\n Compra: -" + player.compra + " Cr" +
            "\n Venta: +" + player.venta + " Cr" +
            "\n Rango radar: N/A" +
            "\n Distancia imán: N/A" +
            "\n Solarium: " + player.solarium;
        }
        
        points.text = player.puntos.ToString();
        HP.text = vida.ToString();
        MOV.text = movimiento.ToString();
        DMG.text = dano.ToString();
        INV.text = inventario.ToString();
        TEN.text = tenacidad.ToString();
        CAR.text = carisma.ToString();
        RAD.text = radar.ToString();
        IM.text = iman.ToString();
        BST.text = boost.ToString();
        HPTop.text = "/"+ limVid.ToString();
        MOVTop.text = "/"+ limMov.ToString();
        DMGTop.text = "/"+ limDan.ToString();
        INVTop.text = "/"+ limInv.ToString();
        TENTop.text = "/"+ limTen.ToString();
        CARTop.text = "/"+ limCar.ToString();

        // GetKeyUp fires only on the frame the key is released, so holding the key does not
        // flicker the panel.
        if(Input.GetKeyUp(character)){
            if(abierto){
                personaje.SetActive(false);
                abierto = false;
            }else{
                personaje.SetActive(true);
                abierto = true;
            }
        }
    }

    /// <summary>
    /// After ae or be, exactly one of A and B is active.
    /// </summary>
    public void ae(){
        A.SetActive(true);
        B.SetActive(false);
    }

    public void be(){
        A.SetActive(false);
        B.SetActive(true);
    }

    public void Close(){
        personaje.SetActive(false);
        abierto = false;
    }

    public void moreDMG(){
        // The guard needs at least one point and room under the cap; with limDan 5 and dano 5,
        // (5+1) <= 5 fails and nothing is spent.
        if(player.puntos - 1 >= 0 && (dano + 1) <= limDan){
            dano ++;
            player.puntos--;
            player.dano ++;
        }
    }

    public void moreBoost(){
        // Boost can be bought only once, since boost must still be 0; buying it enables canBoost.
        if(player.puntos - 1 >= 0 && boost == 0){
            player.puntos--;
            boost ++;
            player.canBoost = true;
        }
    }

    public void moreRad(){
        // Each radar level adds 10 to distRad. redo resets distRad to 10, so after one level it is
        // 20 and the panel reads 10 m.
        if(player.puntos - 1 >= 0 && (radar + 1) <= limRad){
            player.puntos--;
            radar ++;
            player.radar = true;
            player.distRad += 10f;
        }
    }

    public void moreIman(){
        // Each magnet level adds 2 to distIm and 1 to timeIman, and it sets the iman flag that
        // switches the panel from N/A to a distance.
        if(player.puntos - 1 >= 0 && (iman + 1) <= limIm){
            player.puntos--;
            iman ++;
            player.iman = true;
            player.distIm += 2f;
            player.timeIman ++;
        }
    }

    public void moreMov(){
        // Three levels add 0.15 to acel and 0.3 each to velGiro and maxSpeed.
        if(player.puntos - 1 >= 0 && (movimiento + 1) <= limMov){
            movimiento ++;
            player.puntos--;
            player.acel += 0.05f;
            player.velGiro += 0.1f;
            player.maxSpeed += 0.1f;
        }
    }

    public void moreHP(){
        if(player.puntos - 1 >= 0 && (vida + 1) <= limVid){
            vida ++;
            player.puntos--;
            // Only the maximum rises, by 10 per level; current vida on Jugador is left as it is.
            player.vidaMax += 10f;
        }
    }

    public void moreInv(){
        if(player.puntos - 1 >= 0 && (inventario + 1) <= limInv){
            inventario ++;
            player.puntos--;
            // Each level widens inventory capacity by 5, which shows as the tope in the left
            // column.
            inventory.tope += 5f;
        }
    }

    public void moreTen(){
        if(player.puntos - 1 >= 0 && (tenacidad + 1) <= limTen){
            tenacidad ++;
            // Each level adds 2 to Jugador.tenacidad, which feeds the theft odds computed in
            // baseSol.
            player.tenacidad += 2f;
            player.puntos--;
        }
    }

    public void moreCar(){
        if(player.puntos - 1 >= 0 && (carisma + 1) <= limCar){
            carisma ++;
            player.carisma ++;
            player.puntos--;
        }
    }

    /// <summary>
    /// Refunds every bought level. Each loop pass reverses one purchase, so movimiento 3 subtracts
    /// 0.05 from acel three times and returns 3 points; each local count is zeroed only after its
    /// loop has used it.
    /// </summary>
    public void redo(){
        for(int i = 0; i < carisma; i++){
            player.carisma --;
            player.puntos += 1;
        }
        carisma = 0;

        for(int i = 0; i < tenacidad; i++){
            player.tenacidad -= 2f;
            player.puntos += 1;
        }
        tenacidad = 0;

        for(int i = 0; i < inventario; i++){
            inventory.tope -= 5f;
            player.puntos += 1;
        }
        inventario = 0;

        for(int i = 0; i < vida; i++){
            player.vidaMax -= 10f;
            player.puntos += 1;
        }
        vida = 0;

        for(int i = 0; i < movimiento; i++){
            player.acel -= 0.05f;
            player.velGiro -= 0.1f;
            player.maxSpeed -= 0.1f;
            player.puntos += 1;
        }
        movimiento = 0;

        for(int i = 0; i < dano; i++){
            player.dano --;
            player.puntos += 1;
        }
        dano = 0;

        // Radar levels only refund points here; distRad is restored by the absolute reset to 10
        // below instead of per-level subtraction.
        for(int i = 0; i < radar; i++){
            player.puntos += 1;
        }

        // distIm is taken back level by level, while timeIman is simply zeroed below.
        for(int i = 0; i < iman; i++){
            player.distIm -= 2f;
            player.puntos += 1;
        }

        for(int i = 0; i < boost; i++){
            player.puntos += 1;
        }
        // Flags and absolute values are reset after the loops so every count is still intact while
        // the refunds are computed.
        boost = 0;
        player.canBoost = false;
        player.distRad = 10f;
        player.radar = false;
        radar = 0;
        player.iman = false;
        player.timeIman = 0;
        iman = 0;
    }
}
