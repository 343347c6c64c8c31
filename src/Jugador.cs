/*
 * Drives the player's ship: Update reads the keys for thrust visuals, turning and firing,
 * FixedUpdate applies forward force, the speed cap and boost, and LateUpdate flattens the ship
 * onto the horizontal plane. Update also animates the experience bar and level-ups, scales smoke
 * and sparks with damage, shows cargo warnings and handles death. When vida reaches zero it stops
 * movement and fills in the revive costs; UI callbacks then set the all, lvlK and SP flags, and
 * buttons call repairDead or newShip, which read those flags. Much shared state sits on manager
 * and on components of the "Camara B" object, such as Bases.enBase, which blocks firing while
 * true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Jugador : MonoBehaviour
{
	public manager manager;

	/// <summary>
	/// canMove gates all movement input; can is the firing cooldown flag: disparo clears it and
	/// restores it after espera seconds, and boosting holds it false.
	/// </summary>
	public bool canMove = true,
	can;

	/// <summary>
	/// Emission rate for the damage smoke and sparks, recomputed every frame from health and capped
	/// at 45.
	/// </summary>
	public float emis;

	public float acel,
	velGiro,
	desaGiro,
	desa,
	spm,
	spt,
	espera,
	tenacidad,
	carisma,
	compra,
	venta,
	bonus,
	precio,
	maxSpeed;

	public GameObject avan,
	avanb,
	avanc,
	reve,
	girIz,
	girDer,
	canon;

	public Rigidbody player,
	bala,
	clone;

	public int dano;

	public KeyCode
	ad,
	at,
	iz,
	der,
	disp;

	public float
	vida,
	vidaMax;

	/// <summary>
	/// left is decremented by each "all money" revive; at zero the all-money toggle is locked.
	/// </summary>
	public int
	puntos,
	dinero,
    left;

	public Image HP,
	XP;

	public Text lvl,
	money;

	public GameObject spNone,
	spAlm,
	inter,
	death,
	ded;

	public bool canFor;
	public AudioClip forw;

	public AudioClip[] fix;

	public bool all, lvlK, SP;

	public Toggle allTog;
	public Toggle lvlTog;
	public Toggle SPTog;

	public Button doMePls;
	public Button ship;

	public Text precioAll;
	public Text precioLvl;
	public Text SPReturn;
	public Text retire;

	public Scrollbar returnSPCount;

	/// <summary>
	/// Extra SP chosen on the scrollbar, equal to the scrollbar value times nivel; each point costs
	/// 250 Cr.
	/// </summary>
	private float returnMySp;
	private int random;

	public AudioClip[] disparos;

	private ParticleSystem
		humoA,
		sparksA,
		humoB,
		sparksB;

	public GameObject
		humoObjA,
		humoObjB,
		sparksObjA,
		sparksObjB;

	public int solarium;

	public GameObject[] spawns;

	//Boost
	public float boostSpd,
	velGiroBoost,
	spdNoBoost,
	velGiroNoBoost,
	boostForce;

	/// <summary>
	/// y is true while not boosting and marks that the normal speed and turn rate must be saved
	/// when the next boost starts.
	/// </summary>
	public bool canBoost, y;

	public KeyCode bst;

	//Radar
	public bool radar;

	public GameObject rad,
	camRad;
	public float distRad;

	//Iman
	public bool iman;

	public float timeIman;
	public float distIm;

	//Level Up System //
	public float expShow;

	/// <summary>
	/// exp climbs toward expEnd over time; expShow is progress within the current level (exp minus
	/// expLast); a is the time the current climb started and t its 0..1 progress.
	/// </summary>
	public float exp,
	expEnd,
	expMax,
	expLast,
	nivel,
	expGet,
	t,
	a;

	private void Start()
	{
		// The clip index is picked once here, so every shot in this session plays the same sound.
		random = Random.Range(0, disparos.Length);

		StartCoroutine(spawn());
		manager.camaraB.GetComponent<pasuMenu>().exitMe();

		// Normal values are saved for boost restore; boostSpd starts at three times maxSpeed, but
		// after the first boost ends it is recomputed as 1.5 times.
		spdNoBoost = maxSpeed;
		velGiroNoBoost = velGiro;

		boostSpd = maxSpeed * 3;
		velGiroBoost = velGiro / 2;

		humoA = humoObjA.GetComponent<ParticleSystem>();
		humoB = humoObjB.GetComponent<ParticleSystem>();
		sparksA = sparksObjA.GetComponent<ParticleSystem>();
		sparksB = sparksObjB.GetComponent<ParticleSystem>();

		humoObjA.SetActive(true);
		humoObjB.SetActive(true);
		sparksObjA.SetActive(true);
		sparksObjB.SetActive(true);

		manager.UI.SetActive(true);

        // Any nonzero radar, iman or boost value on the Character component unlocks that feature.
        if(GameObject.Find("Camara B").GetComponent<Character>().radar != 0) radar = true;
        if(GameObject.Find("Camara B").GetComponent<Character>().iman != 0) iman = true;
        if(GameObject.Find("Camara B").GetComponent<Character>().boost != 0) canBoost = true;
	}

	/// <summary>
	/// Sets maxSpeed to 20 and zeroes the other listed stats; expEnd, expLast and expShow are left
	/// unchanged.
	/// </summary>
	public void restart()
	{
		acel = 0;
		velGiro = 0;
		espera = 0;
		tenacidad = 0;
		carisma = 0;
		compra = 0;
		venta = 0;
		bonus = 0;
		precio = 0;
		maxSpeed = 20;
		dano = 0;
		vida = 0;
		vidaMax = 0;
		exp = 0;
		expMax = 0;
		nivel = 0;
		puntos = 0;
	}

	public void go() { StartCoroutine(pos()); }

	public void tdnSpawn() { StartCoroutine(posTDN()); }

	/// <summary>
	/// Loads the four spawns of zone manager.last, then places the ship at index manager.which,
	/// which must be 0 to 3. Example: last = 3 gives zone 8, so tdnSpawns[8..11] are used.
	/// </summary>
	public IEnumerator posTDN()
	{
		yield return new WaitForSeconds(0.5f);

		int zone = (manager.last - 1) * 4;

		for(int i = 0; i < 4; i++)
		{
			spawns[i] = manager.tdnSpawns[zone + i];
		}

		int spawnNum = manager.which;

		gameObject.GetComponent<Transform>().position = spawns[spawnNum].GetComponent<Transform>().position;
		gameObject.GetComponent<Transform>().rotation = spawns[spawnNum].GetComponent<Transform>().rotation;
	}

	public IEnumerator pos()
	{
		yield return new WaitForSeconds(0.5f);

		GameObject.Find("Camara B").GetComponent<Bases>().enBase = false;
		GameObject[] spawnPoint = GameObject.FindGameObjectsWithTag("Inicio");

		int spawnPosition = Random.Range(0, spawnPoint.Length);

		gameObject.GetComponent<Transform>().position = spawnPoint[spawnPosition].GetComponent<Transform>().position;
		gameObject.GetComponent<Transform>().rotation = spawnPoint[spawnPosition].GetComponent<Transform>().rotation;
	}

	/// <summary>
	/// Hides every thruster effect, restores full health unless manager.save is set, and after 0.15
	/// s hides "Viaja" and moves to a random spawn.
	/// </summary>
	private IEnumerator spawn()
	{
		avan.SetActive(false);
		avanb.SetActive(false);
		avanc.SetActive(false);
		reve.SetActive(false);
		girIz.SetActive(false);
		girDer.SetActive(false);

		if(!manager.save)
		vida = vidaMax;

		lvl.text = nivel.ToString();

		yield return new WaitForSeconds(0.15f);

		// GameObject.Find only returns active objects, so "Viaja" must still be active at this
		// point.
		GameObject victoryScreen = GameObject.Find("Viaja");
		victoryScreen.SetActive(false);

		go();
	}

	public void allMoney(bool valor)
	{
		all = valor;
		lvlK = false;
	}

	public void lvlTimesK(bool valor)
	{
		lvlK = valor;
		all = false;
	}

	public void halfSP(bool valor) { SP = valor; }

	public void repairDead()
	{
		manager.sectorActual = manager.home;
		SceneManager.LoadScene("sectores");
		manager.textoNivel.SetActive(false);

		StartCoroutine(revive());
	}

	private IEnumerator revive()
	{
		yield return new WaitForSeconds(0.1f);

		// "All money" empties the wallet and uses one of left; the level option deducts precio,
		// which was set when the ship died.
		if(all)
		{
			dinero = 0;
			left--;
		}

		if(lvlK) {
			dinero = dinero - (int)precio;
		}

		GameObject.Find("Camara B").GetComponent<Bases>().enBase = false;

		GameObject[] spawnPoint = GameObject.FindGameObjectsWithTag("Inicio");

		// Every cargo count on the Inventario of "Jugador" is zeroed.
		for(int i = 0; i < GameObject.Find("Jugador").GetComponent<Inventario>().cantidad.Length; i++) GameObject.Find("Jugador").GetComponent<Inventario>().cantidad[i] = 0;

		int spawnPosition = Random.Range(0, spawnPoint.Length);

		gameObject.GetComponent<Transform>().position = spawnPoint[spawnPosition].GetComponent<Transform>().position;
		gameObject.GetComponent<Transform>().rotation = spawnPoint[spawnPosition].GetComponent<Transform>().rotation;

		GameObject.Find("Camara B").GetComponent<camara>().tiempo = 1;
		vida = vidaMax;

		ded.SetActive(false);
		canMove = true;

		all = false;
		lvlK = false;

		// Random.Range with ints excludes the upper bound, so 3 to 6 repair sounds of 0.8 s each
		// play before the death panel animates out.
		int cantidad = Random.Range(3, 7);

		for(int i = 0; i < cantidad; i++)
		{
			int sonido = Random.Range(0, fix.Length);
			GetComponent<AudioSource>().PlayOneShot(fix[sonido]);
			yield return new WaitForSeconds(0.8f);
			GetComponent<AudioSource>().Stop();
		}

		manager.cantFixes++;
		death.GetComponent<Animation>().Play("muerteB");

		GameObject.Find("Camara B").GetComponent<camara>().tiempo = 0.1f;
	}

	public void reparar() { StartCoroutine(repair()); }

	/// <summary>
	/// Heals in equal steps while movement is locked. Example: vidaMax 300, vida 120, vuelta 6
	/// gives 30 per 0.8 s; the final assignment to vidaMax absorbs any float error.
	/// </summary>
	private IEnumerator repair()
	{
		canMove = false;

		int vuelta = Random.Range(5, 10);
		float paso = (vidaMax - vida) / vuelta;

		for (int f = 0; f < vuelta; f++)
		{
			vida = vida + paso;

			int rand = Random.Range(0, fix.Length);
			GetComponent<AudioSource>().PlayOneShot(fix[rand]);
			yield return new WaitForSeconds(0.8f);
			GetComponent<AudioSource>().Stop();
		}

		canMove = true;
		vida = vidaMax;
	}

	public void newShip() { StartCoroutine(nuevaNave()); }

	/// <summary>
	/// Passes the SP choice to manager, plays the death and fade animations 0.1 s apart, sets the
	/// money carried over, then hands off to manager.Niu.
	/// </summary>
	private IEnumerator nuevaNave()
	{
		manager.extra = SP;
		ded.SetActive(false);
		death.GetComponent<Animation>().Play("muerteB");
		yield return new WaitForSeconds(0.1f);
		manager.fade.GetComponent<Animation>().Play("fullFade");
		yield return new WaitForSeconds(0.1f);
		// Money carried to the new ship is reduced by 250 per extra SP point when SP is chosen.
		if(SP) manager.moneyLeft = dinero - (int)returnMySp * 250; else manager.moneyLeft = dinero;
		manager.Niu();
	}

	/// <summary>
	/// Leaves level 0 needing 100 experience.
	/// </summary>
	public void lvlRestart()
	{
		nivel = 0;
		exp = 0;
		expEnd = 0;
		expLast = 0;
		expShow = 0;
		expMax = 100;
		lvl.text = nivel.ToString();
	}

	private void LateUpdate()
	{
		// Keeps only yaw and zeroes height, so torque or collisions can never tilt or lift the
		// ship.
		transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
	}

	private void Update()
	{
		//Level Up System //
		HP.fillAmount = vida / vidaMax;
		XP.fillAmount = expShow / expMax;

		// SmoothStep goes from the current exp, not a fixed start, so each frame closes part of
		// the remaining gap. The else branch resets a, so the next gain starts again at t = 0.
		if (exp < expEnd)
		{
			t = (Time.time - a) / 3f;
			exp = Mathf.RoundToInt(Mathf.SmoothStep(exp, expEnd, t));
			expShow = exp - expLast;
		}
		else
		{
			t = 0f;
			a = Time.time;
		}

		// Each level raises both expMax and vidaMax by 100, so after lvlRestart the levels need
		// 100, 200, 300... experience; expLast = exp starts the next level's progress from here.
		if (expShow >= expMax)
		{
			nivel++;
			expMax = expMax + 100;
			vidaMax = vidaMax + 100;
			vida = vida + 100;
			expLast = exp;
			expShow = expShow - exp;
			puntos++;
			lvl.text = nivel.ToString();
			// Trade values derive from carisma only on level-up; carisma 40 gives compra 4, venta
			// 2, bonus 8.
			compra = carisma / 10;
			venta = compra / 2;
			bonus = carisma / 5;
		}
		//Level Up System //

		//Radar
		rad.SetActive(radar);
		camRad.GetComponent<Transform>().position = new Vector3(transform.position.x, distRad, transform.position.z);

		allTog.isOn = all;
		lvlTog.isOn = lvlK;

		// The all-money revive is offered only while left is above zero and the level is at most
		// 5.
		if (left == 0 || nivel > 5)
		{
			allTog.interactable = false;
			allTog.isOn = false;
		}

		// The revive button is active only when one of the two revive options is selected.
		if(allTog.isOn || lvlTog.isOn) doMePls.interactable = true;
		if(!allTog.isOn && !lvlTog.isOn) doMePls.interactable = false;

		money.text = "Cr " + dinero.ToString();

		float tots = gameObject.GetComponent<Inventario>().tots;
		float tope = gameObject.GetComponent<Inventario>().tope;

		// Below 75% of capacity no warning shows; from 75% to just under full spAlm shows; exactly
		// full shows spNone. With tope 100, tots 80 shows spAlm.
		if(tots < tope * 0.75)
		{
			spNone.SetActive(false);
			spAlm.SetActive(false);
		}
		else if(tots != tope)
		{
			spNone.SetActive(false);
			spAlm.SetActive(true);
		}
		else
		{
			spNone.SetActive(true);
			spAlm.SetActive(false);
		}

		// Example: vidaMax 200, vida 100 gives emis 20, so humoA 20, humoB 0, sparksA 20, sparksB
		// 5. At zero health emis is vidaMax, then capped at 45.
		if(vida >= vidaMax * 0.75f) emis = 0;
		else {
			if(vida <= 0) emis = vidaMax; else emis = vidaMax / vida * 10;
			if(emis > 45) emis = 45;
		}

		humoA.emissionRate = emis;
		humoB.emissionRate = emis >= 30? emis - 30 : 0;
		sparksA.emissionRate = emis;
		sparksB.emissionRate = emis >= 15? emis - 15 : 0;

		//Muerte
		if (vida <= 0)
		{
			// Setting vida to 1 below means this block runs once per death, so deds and the stats
			// text are not updated again on later frames.
			manager.deds++;

			ded.SetActive(true);
			death.GetComponent<Animation>().Play("muerte");
			vida = 1;
			canMove = false;

			// The level revive costs 500 per level, with at least 500; level 3 costs 1500.
			if(nivel != 0) precio = (int) nivel * 500; else precio = 500;

			if(dinero < precio) lvlTog.interactable = false; else lvlTog.interactable = true;

			// Below 100 Cr the all-money option shows a 100 Cr price and is locked.
			if(dinero < 100) {
				precioAll.text = "100 Cr [" + left + "]";
				allTog.interactable = false;
			}
			else {
				precioAll.text = dinero + " Cr [" + left + "]";
				allTog.interactable = true;
			}

			precioLvl.text = precio + " Cr";

			retire.text = "Enemigos derrotados: " + manager.enem + "\n";
			retire.text += "Muertes: " + manager.deds + "\n";
			retire.text += "Quests completadas: " + manager.qCom + "\n";
			retire.text += "Quests aceptadas: " + manager.qAcc + "\n";
			retire.text += "Dinero gastado: " + manager.monGas + "\n";
			retire.text += "Dinero ganado: " + manager.monGan + "\n\n";
			retire.text += "Disparos: " + manager.disp + "\n";
			retire.text += "Puntería: " + manager.acu/manager.disp*100 + "%\n";
			retire.text += "Recursos conseguidos: " + manager.rec + "\n";
			retire.text += "Experiencia conseguida: " + manager.expGet + "\n";
			retire.text += "Cantidad de reparaciones: " + manager.cantFixes;

			// Setting enBase stops firing while the death screen is up.
			GameObject.Find("Camara B").GetComponent<Bases>().enBase = true;
		}

		if(SPTog.isOn)
		{
			returnSPCount.interactable = true;
			// numberOfSteps of nivel + 1 snaps the value to multiples of 1/nivel; nivel 4 at value
			// 0.5 gives 2 extra SP for 500 Cr, and the ship button locks if dinero is below that.
			returnSPCount.numberOfSteps = (int)nivel + 1;
			returnMySp = returnSPCount.value * nivel;
			SPReturn.text = "Extra SP: " + returnMySp + " x " + returnMySp*250 + " Cr";
			manager.extraSP = (int)returnMySp;
			manager.precioSP = (int)returnMySp*250;
			if(returnMySp * 250 > dinero) ship.interactable = false;
			else ship.interactable = true;
		}
		else
		{
			returnSPCount.interactable = false;
			SPReturn.text = "Extra SP: N/A";
		}

		player.drag = desa;

		// Forward force itself is applied in FixedUpdate; this branch handles only the effects and
		// sound and clears isKinematic so physics takes over.
		if (Input.GetKey(ad) && canMove)
		{
			// canFor stops the engine clip from restarting every frame; delaySound restores it
			// after 0.8 s, and releasing a movement key restores it at once.
			if(canFor)
			{
				canFor = false;
				GetComponent<AudioSource>().pitch = 0.5f;
				StartCoroutine(delaySound());
			}

			avan.SetActive(true);
			avanb.SetActive(true);
			avanc.SetActive(true);

			if(gameObject.GetComponent<Rigidbody>().isKinematic) gameObject.GetComponent<Rigidbody>().isKinematic = false;
		}
		else
		{
			avan.SetActive(false);
			avanb.SetActive(false);
			avanc.SetActive(false);
		}
		if (Input.GetKey(at) && canMove)
		{
			if(canFor)
			{
				canFor = false;
				GetComponent<AudioSource>().pitch = 1f;
				StartCoroutine(delaySound());
			}

			reve.SetActive(true);

			if(gameObject.GetComponent<Rigidbody>().isKinematic) gameObject.GetComponent<Rigidbody>().isKinematic = false;
		}
		else reve.SetActive(false);
		if (Input.GetKey(iz) && canMove)
		{
			if(canFor)
			{
				canFor = false;
				GetComponent<AudioSource>().pitch = 1f;
				StartCoroutine(delaySound());
			}

			// Turning torque is scaled by deltaTime and applied here in Update, not in
			// FixedUpdate.
			player.AddTorque(Vector3.up * -velGiro * Time.deltaTime);
			girIz.SetActive(true);

			if(gameObject.GetComponent<Rigidbody>().isKinematic) gameObject.GetComponent<Rigidbody>().isKinematic = false;
		}
		else girIz.SetActive(false);

		if(Input.GetKeyUp(der) || Input.GetKeyUp(iz) || Input.GetKeyUp(ad) || Input.GetKeyUp(at))
		{
			GetComponent<AudioSource>().Stop();
			canFor = true;
		}

		if (Input.GetKey(der) && canMove)
		{
			if(canFor)
			{
				canFor = false;
				GetComponent<AudioSource>().pitch = 1f;
				StartCoroutine(delaySound());
			}

			player.AddTorque(Vector3.up * velGiro * Time.deltaTime);
			girDer.SetActive(true);

			if(gameObject.GetComponent<Rigidbody>().isKinematic) gameObject.GetComponent<Rigidbody>().isKinematic = false;
		}
		else girDer.SetActive(false);

		// Damping torque proportional to the current spin slows rotation once the turn keys are
		// released.
		player.AddTorque(player.angularVelocity * -desaGiro * Time.deltaTime, ForceMode.Acceleration);

		if (Input.GetKey(disp) && can && !GameObject.Find("Camara B").GetComponent<Bases>().enBase)
		{
			can = false;
			StartCoroutine(disparo());
		}
	}

	private IEnumerator delaySound()
	{
		GetComponent<AudioSource>().PlayOneShot(forw);
		yield return new WaitForSeconds(0.8f);
		canFor = true;
	}

	/// <summary>
	/// Picks a random pitch, spawns a bullet at canon with a random force between spm and spt,
	/// gives it this ship's damage and marks it as the player's, then waits espera before allowing
	/// the next shot.
	/// </summary>
	private IEnumerator disparo()
	{
		GetComponent<AudioSource>().pitch = Random.Range(0.5f, 1);
		GetComponent<AudioSource>().PlayOneShot(disparos[random]);

		clone = Instantiate(bala, canon.transform.position, canon.transform.rotation);
		clone.AddForce(clone.transform.forward * Random.Range(spm, spt));
		clone.GetComponent<Bala>().dano = dano;
		clone.GetComponent<Bala>().player = true;

		yield return new WaitForSeconds(espera);

		can = true;
	}

	private void FixedUpdate()
	{
		if (player.velocity.magnitude > maxSpeed) player.velocity = player.velocity.normalized * maxSpeed;

		// On the first boosted step y is still true, so the normal values are saved; boosting
		// pushes with acel times boostForce, raises the cap to boostSpd, halves turning and blocks
		// firing.
		if(Input.GetKey(bst) && canMove && canBoost && Input.GetKey(ad))
		{
			if(y)
			{
				spdNoBoost = maxSpeed;
				velGiroNoBoost = velGiro;

				y = false;
			}

			player.AddRelativeForce(Vector3.forward * (acel * boostForce));
			maxSpeed = boostSpd;

			velGiro = velGiroBoost;

			can = false;
		}
		else if(!Input.GetKey(bst) && !y && canBoost)
		{
			// Releasing the boost key restores the saved values and sets boostSpd to 1.5 times
			// normal speed.
			maxSpeed = spdNoBoost;

			velGiro = velGiroNoBoost;

			boostSpd = maxSpeed * 1.5f;

			velGiroBoost = velGiro / 2;

			can = true;
			y = true;
		}

		if (Input.GetKey(ad) && canMove)
		{
			// While boosting, the forward key adds boostForce on top of the boost push.
			if(y) player.AddRelativeForce(Vector3.forward * acel);
			else player.AddRelativeForce(Vector3.forward * boostForce);
		}

		// Reverse pushes at one third of the forward acceleration.
		if (Input.GetKey(at) && canMove)
			player.AddRelativeForce(Vector3.forward * -acel / 3f);
	}
}
