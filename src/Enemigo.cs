/*
 * Enemy ship that gives itself a random look and stats, then each frame chooses between fleeing,
 * wandering and attacking the player. Start picks one material per part group and one active piece
 * per slot. Outside menu mode it also scales health, damage, speed and exp from the manager, the
 * Jugador on "Jugador" and the Character on "Camara B". Update handles death, the health and
 * friendship UI, and movement through NavMeshAgent destinations. The flags yendo, huyendo, healing
 * and dispa carry a chosen target or cooldown across frames; heal() and disparo() clear them when
 * they finish, and FixedUpdate caps the rigidbody speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class Enemigo : MonoBehaviour
{
    //Objetos
    public NavMeshAgent agent;
    /// <summary>
    /// When true, Start skips every scene lookup and UI setup and uses fixed stats, and Update only
    /// wanders between "Nada" points.
    /// </summary>
    public bool menu;

    /// <summary>
    /// Each piezas array holds alternative pieces for one slot; Start activates exactly one random
    /// entry per slot.
    /// </summary>
    public GameObject[] piezasVid;
    /// <summary>
    /// Renderers in one group all receive the same material, picked once from the matching material
    /// array.
    /// </summary>
    public GameObject[] vidrio;
    public Material[] vidrios;

    public GameObject[] piezasAla;

    public GameObject[] piezasCanon;

    public GameObject[] cuerpo;
    public Material[] cuerpos;

    public GameObject[] piezasThr;
    public GameObject[] thrust;
    public Material[] thrusts;

    public GameObject[] piezasDet;
    public GameObject[] detail;
    public Material[] details;

    /// <summary>
    /// Loot prefabs dropped on death; each needs a Rigidbody, because a force is applied to it at
    /// spawn.
    /// </summary>
    public GameObject[] loot;

    public GameObject jugador;

    public Transform canon;
    public GameObject bullet;

    public float vida;
    public float vidaMax;

    /// <summary>
    /// Cooldown in seconds that disparo waits after a shot before setting dispa true again.
    /// </summary>
    public float time;

    GameObject clone;
    GameObject bala;
    Transform player;

    //Valores
    public float exp;
    bool can;
    /// <summary>
    /// Distance under which the ship stops chasing and instead aims and fires; rerolled to 10..19
    /// in Start.
    /// </summary>
    float stop;
    float dano;
    float vel;
    float sigue;
    float follow;
    /// <summary>
    /// Chase radius around the player; rerolled to 30..49 in Start.
    /// </summary>
    float rango;
    float maxSpeed;
    /// <summary>
    /// True while a shot is allowed; cleared when disparo starts and set again when it ends.
    /// </summary>
    bool dispa = true;
    /// <summary>
    /// Range of the force applied to each bullet, rolled once in Start.
    /// </summary>
    int dispMin;
    int dispMax;
    Bases bases;
    Vector3 dir;
    Vector3 dirNuevo;
    bool yendo = false;
    bool huyendo = false;
    bool healing = false;
    /// <summary>
    /// Index into target. It is kept while yendo or huyendo is set, so the same point is followed
    /// across frames, and both the flee and wander branches overwrite it.
    /// </summary>
    int randomizer;
    int run;

    public GameObject[] target;
    GameObject[] targetHuida;

    //Otros scripts
    public manager manager;
    public Jugador play;
    public Character car;

    //Efectos
    ParticleSystem humoA;
    ParticleSystem sparksA;


    ParticleSystem humoB;
    ParticleSystem sparksB;

    public GameObject humoObjA;
    public GameObject humoObjB;
    public GameObject sparksObjA;
    public GameObject sparksObjB;

    //SonidoDisparo

    public AudioClip[] disparos;
    /// <summary>
    /// Chosen once in Start, so every shot from this ship plays the same clip.
    /// </summary>
    int random;

    //Eventitos

    public GameObject detailDisplay;
    public int amistad;
    public int nivel;
    /// <summary>
    /// Sector used for the name label and for the friendship penalty on death; sector 0 is replaced
    /// by a random 1..8.
    /// </summary>
    public int tempSect;
    public Color amistadCol;

    public bool fueAmigo;
    public bool esEnemigo;

    public Text sector;
    public Text lvlDisplay;
    public Image vidaDisplay;
    public Image amistadDisplay;

    //Extra
    
    public float emis;
    public float tempExp;
    public float extra;


    void Start()
    {
        humoA = humoObjA.GetComponent<ParticleSystem>(); 
        humoB = humoObjB.GetComponent<ParticleSystem>();
        sparksA = sparksObjA.GetComponent<ParticleSystem>();
        sparksB = sparksObjB.GetComponent<ParticleSystem>();

        random = Random.Range(0,disparos.Length);

        if (!menu)
        {
            manager = GameObject.Find("Player").GetComponent<manager>();
            player = GameObject.Find("Jugador").transform;
            play = GameObject.Find("Jugador").transform.GetComponent<Jugador>();
            car = GameObject.Find("Camara B").transform.GetComponent<Character>();
            jugador = GameObject.Find("Jugador");
            bases = GameObject.Find("Camara B").GetComponent<Bases>();
        }

        vel = Random.Range(3,7);
        rango = Random.Range(10,25);
        stop = Random.Range(5,10);


        // A single index per group, so every glass renderer shares one material.
        int i = Random.Range(0,vidrios.Length);

        for(int j=0;j<vidrio.Length;j++)
        {
            vidrio[j].GetComponent<MeshRenderer>().material = vidrios[i];
        }
        
        i = Random.Range(0,cuerpos.Length);

        for(int j=0;j<cuerpo.Length;j++)
        {
            cuerpo[j].GetComponent<MeshRenderer>().material = cuerpos[i];
        }

        i = Random.Range(0,thrusts.Length);

        for(int j=0;j<thrust.Length;j++)
        {
            thrust[j].GetComponent<MeshRenderer>().material = thrusts[i];
        }
        
        i = Random.Range(0,details.Length);

        for(int j=0;j<detail.Length;j++)
        {
            detail[j].GetComponent<MeshRenderer>().material = details[i];
        }
        
        i = Random.Range(0,piezasVid.Length);
        piezasVid[i].SetActive(true);


        i = Random.Range(0,piezasAla.Length);
        piezasAla[i].SetActive(true);

        i = Random.Range(0,piezasThr.Length);
        piezasThr[i].SetActive(true);

        i = Random.Range(0,piezasDet.Length);
        piezasDet[i].SetActive(true);

        i = Random.Range(0,piezasCanon.Length);
        piezasCanon[i].SetActive(true);
        // The chosen cannon piece is also activated through Pieza.activa().
        piezasCanon[i].GetComponent<Pieza>().activa();

        if (!menu)
        {
            //Valores random
            if (manager.sectorActual == 0)
                tempSect = Random.Range(1, 9);
            else
                tempSect = manager.sectorActual;

            // Uses the current sector's base friendship plus an integer offset of -20..19.
            amistad = manager.amistad[manager.sectorActual] + Random.Range(-20,20);

            // Example: sector level 30 and player level 25 give 30 + (-10..9) - 2, because 25/10
            // is integer division.
            nivel = manager.niveles[manager.sectorActual] + Random.Range(-10,10) - (int)(play.nivel/10);

            // A ship 10 or more levels above the player is set to amistad 50, so it starts
            // friendly.
            if (nivel - play.nivel >= 10)
                amistad = 50;

            // Example: player dano 20 and car.dano 5 give Range(90, 190). nivel/20 is integer
            // division, so level 45 multiplies the result by 3.
            vidaMax = Random.Range(((play.dano*5)-(car.dano*2)),((play.dano*10)-(car.dano*2))) * (1 + (nivel/20));
            // Example: play.vidaMax - car.vida = 150 rolls 10..about 13.6 before the level factor.
            dano = Random.Range(((play.vidaMax-car.vida)/15),((play.vidaMax-car.vida)/11)) * (1 + (nivel/30));
            vel = Random.Range(play.acel*0.3f,play.acel*0.5f) * (1 + (nivel/75));

            if (vel > 20)
                vel = 20;

            // Marks the ship friendly; Update turns esEnemigo back on whenever amistad drops below
            // 50.
            if (amistad >= 50)
            {
                fueAmigo = true;
                esEnemigo = false;
            }

            maxSpeed = 15;

            tempExp = jugador.GetComponent<Jugador>().expMax;
            // The reward is 10–20% of the player's expMax and is rounded to a whole number below.
            exp = Random.Range(tempExp*0.1f,tempExp*0.2f);


            //Sumar exp
            float diferencia = nivel - play.nivel;
            if (diferencia>5){
                // One extra reward step per full 10 levels of difference. A gap of 23 gives extra
                // = 2, which triples the rolled exp.
                extra = Mathf.Floor(diferencia/10);
                exp = Random.Range(tempExp*0.1f,tempExp*0.2f) * (1 + extra);
            }
            exp = Mathf.RoundToInt(exp);

            sector.text = manager.nombresDisplay[tempSect];
            lvlDisplay.text = nivel.ToString();

            detailDisplay.SetActive(true);
        }
        else
        {
            vidaMax = 100;
            dano = 100;
            vel = 7;
            maxSpeed = 15;
        }


        rango = Random.Range(30,50);
        stop = Random.Range(10,20);

        // dispMin is 1000..1199 and dispMax falls between dispMin and dispMin+699.
        dispMin = Random.Range(1000,1200);
        dispMax = Random.Range(dispMin, dispMin+700);

        // Flee threshold: vidaMax 400 gives a value between 4 and 100.
        run = (int)UnityEngine.Random.Range((vidaMax*0.01f),(vidaMax*0.25f));

        // The agent speed is set once here from the final vel.
        agent.speed = vel;

        vida = vidaMax;

        if (!menu)
        {
            if (jugador.GetComponent<Jugador>().espera == 0.5f)
            {
                // Halves health, damage and the flee threshold when the player's espera is 0.5.
                // vida is reset afterwards so the ship starts at the new maximum.
                vidaMax -= (int)(vida * 0.50);
                dano -= (int)(dano * 0.50);
                run -= (int)(run * 0.50);
                vida = vidaMax;
            }
        }

    }

    
    void Update()
    {
        // Death drops 1 or 2 loot items, credits exp to the manager and the player, updates sector
        // counters, and then destroys the ship.
        if(vida<=0)
        {
            GameObject.Find("Player").GetComponent<manager>().enem++;

            int l = Random.Range(1,3);

            for (int i = 0; i< l; i++)
            {
                int m = Random.Range(0,loot.Length);

                clone = Instantiate(loot[m],transform.position ,transform.rotation);
                clone.GetComponent<Rigidbody>().AddForce(clone.transform.forward * Random.Range(5,10));    
            }
           
            GameObject.Find("Player").GetComponent<manager>().expGet += exp;
            play.expEnd += exp;
            
            // Base progress only advances while bases.accionNF is 0.
            if (bases.accionNF == 0)
                bases.avance ++;

            manager.amistad[tempSect] -= 1;

            manager.eneAct -= 1;

            GameObject.Destroy(gameObject);
        }

        if (!menu)
        {
            //Color amistad

            if (amistad >= 75)
            {
                amistadCol = Color.green;
            }
            else if (amistad >= 50)
            {
                amistadCol = Color.yellow;
            }
            else
            {
                amistadCol = Color.red;
                esEnemigo = true;
            }

            vidaDisplay.fillAmount = vida/vidaMax;
            amistadDisplay.color = amistadCol;



            //Efecto humo e info


            if (vida >= (vidaMax*0.75f))
            {
                emis = 0;
            }
            else
            {
                emis = vida>0 ? vidaMax/vida * 10 : vidaMax;
                
                if (emis>45)
                    emis = 45;
            }

            humoA.emissionRate = emis;
            // The second emitters only start above their offsets: emis 40 gives humoB 10 and
            // sparksB 25.
            humoB.emissionRate = emis >= 30 ? emis - 30 : 0;

            sparksA.emissionRate = emis;
            sparksB.emissionRate = emis >= 15 ? emis - 15 : 0;


            sigue = Vector3.Distance(player.position,transform.position);

            Vector3 playerDir = player.position;
            Vector3 enemigoFront = gameObject.transform.position;
            // Angle between the ship's forward and the direction to the player; firing requires 10
            // degrees or less.
            float angle = Vector3.Angle(playerDir - enemigoFront, gameObject.transform.forward);

            
            
                // huyendo keeps the same flee point chosen for the whole flight. heal() clears it
                // once health is restored.
                if (vida <= run)
                {

                    if (!huyendo)
                    {
                        target = GameObject.FindGameObjectsWithTag("run");
                        randomizer = Random.Range(0,target.Length);
                        huyendo = true;
                    }

                    follow = Vector3.Distance(target[randomizer].GetComponent<Transform>().position, transform.position);

                    Vector3 finishPos = target[randomizer].GetComponent<Transform>().position;

                    // Within 5 units of the flee point the ship stops steering and starts one heal
                    // coroutine, and the healing flag blocks duplicates.
                    if (follow >= 5)
                        agent.SetDestination(finishPos);
                    else
                    {
                        if(!healing)
                            StartCoroutine(heal());
                    }
                    
                
                }

                // && binds tighter than ||, so the ship wanders when it is not fleeing and either
                // the player is beyond rango or Bases.enBase is set.
                if (sigue > rango && vida>run || GameObject.Find("Camara B").GetComponent<Bases>().enBase && vida > run)
                {
                    if (!yendo)
                    {
                        target = GameObject.FindGameObjectsWithTag("Nada");
                        randomizer = Random.Range(0,target.Length);
                        yendo = true;
                    }

                    follow = Vector3.Distance(target[randomizer].GetComponent<Transform>().position, transform.position);

                    Vector3 finishPos = target[randomizer].GetComponent<Transform>().position;

                    // Arriving within 5 units clears yendo, so the next frame picks a new "Nada"
                    // point.
                    if (follow >= 5)
                        agent.SetDestination(finishPos);
                    else
                        yendo = false;
                
                }
                // Attacks only in range, outside the base, above the flee threshold and while
                // hostile; manager.fuckedUp alone also enables this branch.
                if (sigue < rango && !GameObject.Find("Camara B").GetComponent<Bases>().enBase && vida > run && esEnemigo || manager.fuckedUp)
                {
                    if (sigue >= stop)
                    {
                        agent.SetDestination(player.position);
                    
                    }
                    else
                    { 
                        // Fires only when the cooldown is over and the player is within 10 degrees
                        // of forward; LookAt snaps the aim just before the shot.
                        if (dispa == true && angle <= 10)
                        {
                            transform.LookAt(player);
                            StartCoroutine(disparo());
                            dispa = false;
                        }
                        else
                        {
                                // Otherwise the ship turns smoothly toward the player at a Slerp
                                // factor of twice the frame time.
                                Vector3 targetPoint = (player.position - transform.position).normalized;
                                Quaternion targetRotation = Quaternion.LookRotation(targetPoint);
                                transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 2);
                        }
                                
                    }
                
                }
            } else
            {
                // Menu-mode ships only cycle between "Nada" points.
                if (!yendo)
                {
                    target = GameObject.FindGameObjectsWithTag("Nada");
                    randomizer = Random.Range(0,target.Length);
                    yendo = true;
                }

                follow = Vector3.Distance(target[randomizer].GetComponent<Transform>().position, transform.position);

                Vector3 finishPos = target[randomizer].GetComponent<Transform>().position;

                if (follow >= 5)
                    agent.SetDestination(finishPos);
                else
                    yendo = false;
            }
        }

    void FixedUpdate()
    {
        // Clamps speed to maxSpeed while keeping the direction of travel.
        if (gameObject.GetComponent<Rigidbody>().velocity.magnitude > maxSpeed)
        {
            gameObject.GetComponent<Rigidbody>().velocity = gameObject.GetComponent<Rigidbody>().velocity.normalized * maxSpeed;
        }
    }

    /// <summary>
    /// Waits 7..14 whole seconds, restores full health, and clears huyendo so a later flight picks
    /// a new "run" point.
    /// </summary>
    IEnumerator heal()
    {
        healing = true;

        yield return new WaitForSeconds(Random.Range(7,15));
        vida =vidaMax;

        huyendo = false;
        healing = false;
    }

    IEnumerator disparo()
    {
        GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.5f,1);
        GetComponent<AudioSource>().PlayOneShot(disparos[random]);
        

        // Damage is recomputed for every shot: a player vidaMax of 300 gives 21..37 after the int
        // cast on the bullet.
        dano = jugador.GetComponent<Jugador>().vidaMax/Random.Range(8,15);  
        bala = Instantiate(bullet, canon.position , canon.rotation);
        bala.GetComponent<Bala>().dano = (int)dano;
        bala.transform.LookAt(player);
        // The bullet is aimed at the player first, so the force pushes it toward the player.
        bala.GetComponent<Rigidbody>().AddForce(bala.transform.forward * Random.Range(dispMin,dispMax));
        yield return new WaitForSeconds(time);
        dispa = true;
    }
}
