/*
 * Saves and restores the player's progress through PlayerPrefs, and moves the game between the
 * menu, the ship screen and the sector scenes. loadMe copies stored integers into the player's
 * Jugador and Inventario components and into the Character stats on camaraB. guarda reads those
 * same components back and writes them under the same keys, along with "vist" and "guarda". carga
 * loads the save and enters "sectores" at the home sector, while gobacko fades out, saves unless
 * the scene is "jugador", and returns to "Menu". Start keeps this object alive across scene loads
 * and rolls random per-sector tables.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class manager : MonoBehaviour {

	public GameObject textoNivel, bases, click, fade, fadeNave;
	public GameObject player, camara, camaraB, UI, pausa, main, inv, menuNave;
	public Material star, nostar;
	public bool starnest = true;
	public bool yes = false;
	public bool fuckedUp = false;
	public Text textoNivelDisplay, textoNivelDetail;

	/// <summary>
	/// Picks the skybox from starnest; the change applies to every later scene because
	/// RenderSettings is global.
	/// </summary>
	public void cambio(){

		if (starnest) {
			RenderSettings.skybox=star;
		}else{
			RenderSettings.skybox=nostar;
		}
	}

	public int sectorActual, last, eneAct, home, which;
	public compass flecha;
	/// <summary>
	/// Start indexes dificultades, riqueza, amistad, niveles and solariumTop with solarium's
	/// indices, so each must be at least as long as solarium.
	/// </summary>
	public int[] dificultades, riqueza, amistad, niveles, solarium, solariumTop;
	public string[]nombres, nombresDisplay;
	public GameObject[]tdnSpawns;
	public float[]colores,piezas,objs;

	public void loadMe(){
		
		// Exactly 12 inventory slots are read, so cantidad needs at least 12 entries; a key that
		// was never saved reads as 0.
		for (int i = 0; i < 12; i++) {
			inve = PlayerPrefs.GetInt ("inv"+i);
			player.GetComponent<Inventario>().cantidad[i]=inve;
		}
		vida = PlayerPrefs.GetInt ("vida");
		player.GetComponent<Jugador>().vida = vida;

		vidaMax = PlayerPrefs.GetInt ("vidaMax");
		player.GetComponent<Jugador>().vidaMax = vidaMax;

		dinero = PlayerPrefs.GetInt ("dinero");
		player.GetComponent<Jugador>().dinero = (int)dinero;

		exp = PlayerPrefs.GetInt ("exp");
		player.GetComponent<Jugador>().exp = exp;
		player.GetComponent<Jugador>().expEnd = exp;

		expMax = PlayerPrefs.GetInt ("expMax");
		player.GetComponent<Jugador>().expMax = expMax;

		niv = PlayerPrefs.GetInt ("nivel");
		player.GetComponent<Jugador>().nivel = niv;

		puntos = PlayerPrefs.GetInt ("puntos");
		player.GetComponent<Jugador>().puntos = (int)puntos;

		sol = PlayerPrefs.GetInt ("sol");
		player.GetComponent<Jugador>().solarium = (int)sol;
		home = PlayerPrefs.GetInt ("home");

		HP = PlayerPrefs.GetInt ("HP");
		MOV = PlayerPrefs.GetInt ("MOV");
		DMG = PlayerPrefs.GetInt ("DMG");
		INV = PlayerPrefs.GetInt ("INV");
		TEN = PlayerPrefs.GetInt ("TEN");
		CAR = PlayerPrefs.GetInt ("CAR");
		RAD = PlayerPrefs.GetInt ("RAD");
		IM = PlayerPrefs.GetInt ("IM");
		BST = PlayerPrefs.GetInt ("BST");
		// Radar range grows by 10 per level, so RAD 3 gives 3 * 10 + 10 = 40.
		player.GetComponent<Jugador> ().distRad = RAD * 10 + 10;
		camaraB.GetComponent<Character> ().vida = (int)HP;
		camaraB.GetComponent<Character> ().movimiento = (int)MOV;
		camaraB.GetComponent<Character> ().dano = (int)DMG;
		camaraB.GetComponent<Character> ().inventario = (int)INV;
		camaraB.GetComponent<Character> ().tenacidad = (int)TEN;
		camaraB.GetComponent<Character> ().carisma = (int)CAR;
		camaraB.GetComponent<Character> ().radar = (int)RAD;
		camaraB.GetComponent<Character> ().iman = (int)IM;
		camaraB.GetComponent<Character> ().boost = (int)BST;

		// letsGo runs after the stats above are set but before the part and colour fields below
		// are refreshed from PlayerPrefs.
		menuNave.GetComponent<Nave2> ().letsGo ();

		mainCol = PlayerPrefs.GetInt ("mainCol");
		vidrCol = PlayerPrefs.GetInt ("vidrCol");
		detaCol = PlayerPrefs.GetInt ("detaCol");
		thrCol = PlayerPrefs.GetInt ("thrCol");

		deta = PlayerPrefs.GetInt ("deta");
		thru = PlayerPrefs.GetInt ("thru");
		cano = PlayerPrefs.GetInt ("cano");
		vidr = PlayerPrefs.GetInt ("vidr");
		al = PlayerPrefs.GetInt ("al");

		enem = PlayerPrefs.GetInt ("enem");
		deds = PlayerPrefs.GetInt ("deds");
		qCom = PlayerPrefs.GetInt ("qCom");
		qAcc = PlayerPrefs.GetInt ("qAcc");
		monGas = PlayerPrefs.GetInt ("monGas");
		monGan = PlayerPrefs.GetInt ("monGan");
		disp = PlayerPrefs.GetInt ("disp");
		acu = PlayerPrefs.GetInt ("acu");
		rec = PlayerPrefs.GetInt ("rec");
		expGet = PlayerPrefs.GetInt ("expGet");
		cantFixes = PlayerPrefs.GetInt ("cantFixes");
	}

	/// <summary>
	/// Undoes stopMe's freeze by restoring normal drag and re-enabling Jugador, then starts play at
	/// the saved home sector. LoadScene finishes on the next frame, so go() and UI.SetActive run
	/// while the old scene is still active.
	/// </summary>
	public void carga(){
	
		loadMe ();

		player.GetComponent<Rigidbody> ().drag = 1f;
		player.GetComponent<Rigidbody> ().angularDrag = 0.05f;
		player.GetComponent<Jugador> ().enabled = true;
		camara.SetActive (false);
		player.SetActive(true);
		camaraB.SetActive (true);
		menuNave.GetComponent<Nave2> ().UI.SetActive (true);
		player.GetComponent<Transform> ().rotation = Quaternion.Euler(0,0,0);
		sectorActual = home;
		SceneManager.LoadScene ("sectores");
		player.GetComponent<Jugador> ().go ();
		UI.SetActive (true);
	}
	/// <summary>
	/// Statistic counters that are loaded and saved here but never changed in this class; guarda
	/// stores them truncated to int.
	/// </summary>
	public float enem,deds,qCom,qAcc,monGas,monGan,disp,acu,rec,expGet,cantFixes;

	public int vidr,cano,al,thru,wing,deta;
	public int vidrCol,mainCol,detaCol,thrCol;

	public AudioClip[] hits,shoot, fix;

	public int saveMe;
	public bool save;

	/// <summary>
	/// Marks that a save exists (saveMe = 1), so the next Start sets save to true. It copies live
	/// component values into the float mirror fields before writing each one as an int.
	/// </summary>
	public void guarda(){
	
		saveMe = 1;
		save = true;

		for (int i = 0; i < 12; i++) {
			PlayerPrefs.SetInt ("inv"+i,player.GetComponent<Inventario>().cantidad[i]);
		}

		// vist is set to 1 in Start after being read, so any save made in this session stores 1
		// and the next launch sees visto as true.
		PlayerPrefs.SetInt ("vist", (int)vist);
		PlayerPrefs.SetInt ("guarda", saveMe);

		vida = player.GetComponent<Jugador> ().vida;
		PlayerPrefs.SetInt ("vida", (int)vida);

		vidaMax = player.GetComponent<Jugador> ().vidaMax;
		PlayerPrefs.SetInt ("vidaMax", (int)vidaMax);

		dinero = player.GetComponent<Jugador> ().dinero;
		PlayerPrefs.SetInt ("dinero", (int)dinero);

		exp = player.GetComponent<Jugador> ().exp;
		PlayerPrefs.SetInt ("exp", (int)exp);

		expMax = player.GetComponent<Jugador> ().expMax;
		PlayerPrefs.SetInt ("expMax", (int)expMax);

		niv = player.GetComponent<Jugador> ().nivel;
		PlayerPrefs.SetInt ("nivel", (int)niv);

		puntos = player.GetComponent<Jugador> ().puntos;
		PlayerPrefs.SetInt ("puntos", (int)puntos);

		sol = player.GetComponent<Jugador> ().solarium;
		PlayerPrefs.SetInt ("sol", (int)sol);
		PlayerPrefs.SetInt ("home", home);

		HP = camaraB.GetComponent<Character> ().vida;
		PlayerPrefs.SetInt ("HP", (int)HP);

		MOV = camaraB.GetComponent<Character> ().movimiento;
		PlayerPrefs.SetInt ("MOV", (int)MOV);

		DMG = camaraB.GetComponent<Character> ().dano;
		PlayerPrefs.SetInt ("DMG", (int)DMG);

		INV = camaraB.GetComponent<Character> ().inventario;
		PlayerPrefs.SetInt ("INV", (int)INV);

		TEN = camaraB.GetComponent<Character> ().tenacidad;
		PlayerPrefs.SetInt ("TEN", (int)TEN);

		CAR = camaraB.GetComponent<Character> ().carisma;
		PlayerPrefs.SetInt ("CAR", (int)CAR);

		RAD = camaraB.GetComponent<Character> ().radar;
		PlayerPrefs.SetInt ("RAD", (int)RAD);

		IM = camaraB.GetComponent<Character> ().iman;
		PlayerPrefs.SetInt ("IM", (int)IM);

		BST = camaraB.GetComponent<Character> ().boost;
		PlayerPrefs.SetInt ("BST", (int)BST);

		PlayerPrefs.SetInt ("vidr", vidr);
		PlayerPrefs.SetInt ("cano", cano);
		PlayerPrefs.SetInt ("al", al);
		PlayerPrefs.SetInt ("thru", thru);
		PlayerPrefs.SetInt ("deta", deta);

		PlayerPrefs.SetInt ("vidrCol", vidrCol);
		PlayerPrefs.SetInt ("mainCol", mainCol);
		PlayerPrefs.SetInt ("detaCol", detaCol);
		PlayerPrefs.SetInt ("thrCol", thrCol);

		PlayerPrefs.SetInt ("enem", (int)enem);
		PlayerPrefs.SetInt ("deds", (int)deds);
		PlayerPrefs.SetInt ("qCom", (int)qCom);
		PlayerPrefs.SetInt ("qAcc", (int)qAcc);
		PlayerPrefs.SetInt ("monGas", (int)monGas);
		PlayerPrefs.SetInt ("monGan", (int)monGan);
		PlayerPrefs.SetInt ("disp", (int)disp);
		PlayerPrefs.SetInt ("acu", (int)acu);
		PlayerPrefs.SetInt ("rec", (int)rec);
		PlayerPrefs.SetInt ("expGet", (int)expGet);
		PlayerPrefs.SetInt ("cantFixes", (int)cantFixes);
	}

	public void stato(){

		player.SetActive (true);
		camara.SetActive (true);
		SceneManager.LoadScene ("jugador");
	}

	public void Niu(){
		StartCoroutine (niuShip ());
	}

	public int inve;
	/// <summary>
	/// After half a second, parks the ship, restores full health, hides the smoke and spark
	/// effects, rerolls the ship through azar, sets restart, and opens the "jugador" scene.
	/// </summary>
	IEnumerator niuShip(){
		yield return new WaitForSeconds(0.5f);
		stopMe ();
		pausa.SetActive (false);
		camaraB.SetActive (false);
		player.SetActive (true);
		camara.SetActive (true);
		UI.SetActive (false);
		player.GetComponent<Jugador> ().vida = player.GetComponent<Jugador> ().vidaMax;
		player.GetComponent<Jugador> ().humoObjA.SetActive (false);
		player.GetComponent<Jugador> ().sparksObjA.SetActive (false);
		player.GetComponent<Jugador> ().humoObjB.SetActive (false);
		player.GetComponent<Jugador> ().sparksObjB.SetActive (false);
		player.GetComponent<Jugador>().canMove=true;
		menuNave.GetComponent<Nave2> ().azar ();
		restart = true;
		SceneManager.LoadScene ("jugador");
	}

	/// <summary>
	/// A drag of 100000 stops the rigidbody almost at once, and the ship is moved to main's
	/// position; carga later sets drag back to 1 and 0.05.
	/// </summary>
	public void stopMe(){

		player.GetComponent<Rigidbody> ().drag = 100000f;
		player.GetComponent<Rigidbody> ().angularDrag = 100000f;
		player.transform.position = main.transform.position;
		player.transform.rotation = Quaternion.Euler(0,0,0);
		player.GetComponent<Jugador> ().enabled = false;
	}



	public int extraSP, precioSP, moneyLeft;
	public bool extra, restart;

	/// <summary>
	/// The game is saved only when leaving a scene other than "jugador".
	/// </summary>
	IEnumerator fadeame(){
		Scene escena;
		string scene;
		escena = SceneManager.GetActiveScene ();
		scene = escena.name;
		if(scene!="jugador"){
			guarda ();
		}
		fade.GetComponent<Animation> ().Play ("fullFade");
		fadeNave.GetComponent<Animation> ().Play ("fullFade");
		// WaitForSeconds counts scaled time, so if the pause menu had set timeScale to 0 the
		// one-second wait below would never end.
		Time.timeScale = 1;
		yield return new WaitForSeconds (1);
		stopMe ();
		pausa.SetActive (false);
		camaraB.GetComponent<pasuMenu> ().exitMe ();
		player.SetActive (false);
		camara.SetActive (false);
		camaraB.SetActive (false);
		SceneManager.LoadScene ("Menu");
	}

	public void gobacko(){
		StartCoroutine(fadeame());
	}

	public bool guardado;
	public bool visto;
	/// <summary>
	/// Float mirrors of the saved integers, filled by loadMe and guarda.
	/// </summary>
	public float vida, vidaMax, dinero, exp, expMax, niv, HP, MOV, DMG, INV, TEN, CAR, RAD, IM, BST, sol, vist, puntos;

	public float volumen, volumenGen, volMus;

	public GameObject camRad;

	void Start () {
		
		// Keeps this manager and its fields alive across the LoadScene calls above.
		DontDestroyOnLoad (this.gameObject);

		loadMe ();


		vist = PlayerPrefs.GetInt ("vist");

		// Any nonzero "guarda" value means a save exists; a missing key reads as 0 and leaves save
		// false.
		saveMe = PlayerPrefs.GetInt ("guarda");
		if (saveMe == 0) {
			save = false;
		}else{
			save = true;
		}
		if (vist == 0) {
			visto = false;
		}else{
			visto = true;
		}
		vist = 1;

		// Integer Random.Range excludes its maximum, so solariumTop falls in 50–99 and solarium
		// falls in 10 to top − 11. For example, a top of 60 gives a solarium between 10 and 49.
		// niveles for index 2 falls in 10–19.
		for (int i = 0; i < solarium.Length; i++) {
			solariumTop[i] = Random.Range (50, 100);
			solarium [i] = Random.Range (10, solariumTop [i]-10);
			dificultades [i] = Random.Range (2, 4);
			riqueza [i] = Random.Range (2, 10);
			amistad [i] = Random.Range (45, 100);
			niveles [i] = Random.Range (i*5, i*10);

		}

		// Sector 0 gets fixed difficulty and wealth values and a wider level roll, replacing what
		// the loop produced for index 0.
		dificultades [0] = 10;
		riqueza [0] = 10;
		niveles [0] = Random.Range (20, 70);
	}
}
