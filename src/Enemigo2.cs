/*
 * Drives one enemy ship. Start gives it a random look and then scales its health, damage, speed
 * and experience reward from the player's Jugador stats. Each frame Update checks for death first,
 * then runs up to three steering branches. Every branch turns the ship gradually toward a target
 * with RotateTowards and only thrusts when the nose is within 10 degrees of that target. Below the
 * run threshold it flees to a run-tagged point and heals there; otherwise it wanders between
 * Nada-tagged points when the player is out of range or Bases reports enBase, or chases and shoots
 * when the player is near. Coroutines reset the yendo, can, dispa and healing flags after random
 * delays to pace these behaviours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemigo2 : MonoBehaviour
{
    public GameObject[] piezasVid;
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
	public GameObject[] loot;
	public GameObject jugador;
	public Transform canon;
	public GameObject bullet;
    public int vida;
	public int vidaMax;
	public float time;
	private GameObject clone;

	private GameObject bala;
	private Transform player;
	private Transform sun;
	private float exp;
	private bool can = true;
	private bool dispa = true;
	private float stop;
	private float dano;
	private float vel;
	private float sigue;
	private float sol;
	private float follow;
	private float rango;
	private float velGiro;
	private int dispMin;
	private int dispMax;
	private Bases bases;
	private Vector3 dir;
	private Vector3 dirNuevo;
	private float pasoGiro;
	private bool yendo;
	private bool huyendo;
	private bool healing;
	private int randomizer;
	private int run;
	private GameObject[] target;
	private GameObject[] targetHuida;


    // Start is called before the first frame update
    void Start()
    {
		pasoGiro = velGiro * Time.deltaTime;
        player = GameObject.Find("Jugador").transform;
		sun = GameObject.Find("Sol").transform;
		jugador = GameObject.Find("Jugador");
		bases = GameObject.Find("Camara B").GetComponent<Bases>();
		// The experience reward is a float between 10 and a fifth of the player's expMax; with
		// expMax 200 it lies between 10 and 40.
		exp = Random.Range(10f, jugador.GetComponent<Jugador>().expMax/5f);
		vel = Random.Range(3, 7);
        rango = Random.Range(10, 25);
        stop = Random.Range(5, 10);
		
		// Each group picks one index and applies that same material to every renderer in the
		// group, so all glass parts share one glass material.
		int elegido = Random.Range(0, vidrios.Length);
			for (int i = 0; i < vidrio.Length; i++)
			{
                vidrio[i].GetComponent<MeshRenderer>().material = vidrios[elegido];
            }

		elegido = Random.Range(0, cuerpos.Length);
			for (int i = 0; i < cuerpo.Length; i++)
			{
                cuerpo[i].GetComponent<MeshRenderer>().material = cuerpos[elegido];
            }

		elegido = Random.Range(0, thrusts.Length);
			for (int i = 0; i < thrust.Length; i++)
			{
				thrust[i].GetComponent<MeshRenderer>().material = thrusts[elegido];
			}

		elegido = Random.Range(0, details.Length);
			for (int i = 0; i < detail.Length; i++)
			{
				detail[i].GetComponent<MeshRenderer>().material = details[elegido];
			}

		// One piece per slot is switched on and the others stay as they are; only the chosen
		// cannon piece also gets activa() called.
		elegido = Random.Range(0, piezasVid.Length);
			piezasVid[elegido].SetActive(true);
		elegido = Random.Range(0, piezasAla.Length);
			piezasAla[elegido].SetActive(true);
		elegido = Random.Range(0, piezasThr.Length);
			piezasThr[elegido].SetActive(true);
		elegido = Random.Range(0, piezasDet.Length);
			piezasDet[elegido].SetActive(true);
		elegido = Random.Range(0, piezasCanon.Length);
			piezasCanon[elegido].SetActive(true);
			piezasCanon[elegido].GetComponent<Pieza>().activa();
        velGiro = 1;
		// Integer Random.Range excludes its upper bound, so health is 4 to 9 times the player's
		// dano; with dano 3 it lies between 12 and 27.
		vida = Random.Range(4, 10) * jugador.GetComponent<Jugador>().dano;
		// Damage per shot is the player's vidaMax divided by a number from 8 to 14, e.g. 140 / 10
		// = 14.
		dano = jugador.GetComponent<Jugador>().vidaMax/Random.Range(8,15);
		vel = Random.Range(2f, jugador.GetComponent<Jugador>().acel) * 5;
        rango = Random.Range(30, 50);
		stop = Random.Range(10, 20);

		// Each shot's launch force is drawn between these two values: dispMin is 1000 to 1499 and
		// dispMax is up to 699 above it.
		dispMin = Random.Range(1000, 1500);
		dispMax = Random.Range(dispMin, dispMin + 700);

		vidaMax = vida;
		// run is the health at or below which the ship flees; with vidaMax 80 it lies between 10
		// and 19.
		run = Random.Range(10, vidaMax / 4);

    }

    // Update is called once per frame
    void Update()
    {
		// On death the ship drops one or two loot prefabs, each pushed forward with force 5 to 9,
		// and gives its experience to the player. It adds to bases.avance only while accionN is 0.
		if(vida <= 0)
		{
			int num = Random.Range(1, 3);
			for (int i = 0; i < num; i++)
			{
				int l = Random.Range(0, loot.Length);
				clone = Instantiate(loot[l], transform.position, transform.rotation);
				clone.GetComponent<Rigidbody>().AddForce(clone.transform.forward * Random.Range(5,10));
			}
			jugador.GetComponent<Jugador>().exp += exp;
			if (bases.accionN == 0)
                bases.avance++;
            Destroy(gameObject);
		}

		sigue = Vector3.Distance(player.position, transform.position);
		sol = Vector3.Distance(sun.position, transform.position);

		Vector3 rota = player.position;
		Vector3 firstPosition = gameObject.transform.position;
		// angulo is how many degrees the nose points away from the player; it gates chase thrust
		// and firing.
		float angulo = Vector3.Angle(rota - firstPosition, gameObject.transform.forward);

		// The flee point is picked once. huyendo stays true, so the ship keeps returning to the
		// same point.
		if(vida <= run)
		{
			if (!huyendo)
			{
				targetHuida = GameObject.FindGameObjectsWithTag("run");
				randomizer = Random.Range(0, targetHuida.Length);
				huyendo = true;
			}
			dir = targetHuida[randomizer].GetComponent<Transform>().position - transform.position;
			pasoGiro = velGiro * Time.deltaTime;
			dirNuevo = Vector3.RotateTowards(transform.forward, dir, pasoGiro, 0.0f);
			transform.rotation = Quaternion.LookRotation(dirNuevo);

			Vector3 destino = targetHuida[randomizer].GetComponent<Transform>().position;
			float anguloDestino = Vector3.Angle(destino - firstPosition, gameObject.transform.forward);
			follow = Vector3.Distance(targetHuida[randomizer].GetComponent<Transform>().position, transform.position);

			// At 5 units or more from the flee point the ship thrusts while facing it; closer than
			// that it starts heal, and healing keeps a second coroutine from starting.
			if (follow >= 5){
				if (anguloDestino <= 10)
					GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * vel);
			} else {
				if (!healing)
					StartCoroutine(heal());
			}


		}


		// The wander branch runs only while health is above run. A new Nada target and change
		// timer are picked only when yendo is false.
		if ((sigue > rango && vida > run) || (GameObject.Find("Camara B").GetComponent<Bases>().enBase && vida > run))
		{
			if (!yendo)
			{
				target = GameObject.FindGameObjectsWithTag("Nada");
				randomizer = Random.Range(0, target.Length);
				StartCoroutine(change());
			}
			dir = target[randomizer].GetComponent<Transform>().position - transform.position;
			pasoGiro = velGiro * Time.deltaTime;
			dirNuevo = Vector3.RotateTowards(transform.forward, dir, pasoGiro, 0.0f);
			transform.rotation = Quaternion.LookRotation(dirNuevo);

			Vector3 destino = target[randomizer].GetComponent<Transform>().position;
			float anguloDestino = Vector3.Angle(destino - firstPosition, gameObject.transform.forward);
			follow = Vector3.Distance(target[randomizer].GetComponent<Transform>().position, transform.position);

			// Within 50 units of the sun, changeSun clears yendo so a new wander point is picked
			// next frame; can blocks another sun check for 5 to 9 seconds.
			if (sol <= 50 && can)
				StartCoroutine(changeSun());

			if (follow >= 5)
			{
				if (anguloDestino <= 10)
					GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * vel);
			} else {
				// Getting within 5 units of the wander point clears yendo, so the next frame picks
				// another point.
				yendo = false;
			}
		}

		

		// The ship closes in until it is within stop units, then fires while facing the player;
		// dispa allows only one disparo at a time.
		if (sigue < rango && GameObject.Find("Camara B").GetComponent<Bases>().enBase == false && vida > run)
		{
			dir = player.position - transform.position;
			pasoGiro = velGiro * Time.deltaTime;
			dirNuevo = Vector3.RotateTowards(transform.forward, dir, pasoGiro, 0.0f);
			transform.rotation = Quaternion.LookRotation(dirNuevo);

			if (sigue >= stop)
			{
				if (angulo <= 10)
				{
					GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * vel);
				}
			}
			else 
			{
				if (dispa)
				{
					if (angulo <= 10)
					{
						StartCoroutine(disparo());
						dispa = false;
					}
				}
			}		
		}


		
    }


	/// <summary>
	/// Waits 7 to 14 seconds, then restores full health, which lifts vida above run and ends
	/// fleeing.
	/// </summary>
	IEnumerator heal()
	{
		healing = true;
		yield return new WaitForSeconds(Random.Range(7,15));
		vida = vidaMax;
		huyendo = true;
		healing = false;
	}

	/// <summary>
	/// Holds yendo true for 10 to 19 seconds so the wander branch keeps its chosen point.
	/// </summary>
	IEnumerator change()
	{
		yendo = true;
		yield return new WaitForSeconds(Random.Range(10,20));
		yendo = false;
	}
	IEnumerator changeSun()
	{
		can = false;
		yendo = false;
		yield return new WaitForSeconds(Random.Range(5,10));
		can = true;
	}

	/// <summary>
	/// Damage is rerolled for every shot and cut to int on the bullet, which is aimed at the
	/// player. dispa only comes back after time seconds, so time sets the fire rate.
	/// </summary>
	IEnumerator disparo() 
	{
		dano = jugador.GetComponent<Jugador>().vidaMax/Random.Range(8,15);
		bala = Instantiate(bullet, canon.position, canon.rotation);
		bala.GetComponent<Bala>().dano = (int)dano;
		bala.transform.LookAt(player);
		bala.GetComponent<Rigidbody>().AddForce(bala.transform.forward * Random.Range(dispMin, dispMax));
		yield return new WaitForSeconds(time);
		dispa = true;
	}
}
