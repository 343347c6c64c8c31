/*
 * Runs a ship-customization screen in which five slot arrays of part objects each show one active
 * piece, chosen by the index fields vid, ala, canon, thr and det, and four colour counters tint
 * the materials in categorias. Each Next/Last button changes one index and wraps it around, then
 * calls act(), which redraws the labels for the selected category and adds up the stats of the
 * five active pieces. Start finds the shared manager on the object named "Player" and rolls a
 * random ship and sector through azar. jugar saves the choices into manager, fades the screen,
 * hands control to the "Jugador" object and loads the "sectores" scene. letsGo does the reverse
 * and rebuilds the ship from the values saved in manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Nave2 : MonoBehaviour
{
	/// <summary>
	/// doMe turns camA off and camB on when play starts.
	/// </summary>
	public GameObject camA;
	public GameObject camB;
	public GameObject UI;
	/// <summary>
	/// The colour buttons write into these materials by skin index: 0 takes cuerpC, 1 vidC, 2
	/// thrustC and 3 detailC, so at least four entries are needed.
	/// </summary>
	public Material[] categorias;
	/// <summary>
	/// The palette that cuerpC, vidC, thrustC and detailC index into; every change to those
	/// counters wraps within 0 to Length-1.
	/// </summary>
	public Material[] colores;

	/// <summary>
	/// Selects the part slot the piece buttons and labels act on: 0 piezasVid, 1 piezasAla, 2
	/// piezasCanon, 3 piezasThr, 4 piezasDet.
	/// </summary>
	public int categoria;
	public int color;
	public int pieza;
	/// <summary>
	/// Selects which categorias material and which colour counter the colour buttons change; only
	/// values 0 to 3 have a matching branch.
	/// </summary>
	public int skin;

	/// <summary>
	/// Colour positions in colores for each skin slot; doMe copies them into manager and letsGo
	/// reads them back.
	/// </summary>
	public int cuerpC;
	public int vidC;
	public int thrustC;
	public int detailC;

	/// <summary>
	/// Each entry must carry a Pieza component, because act and doMe read it from the active piece
	/// in every slot.
	/// </summary>
	public GameObject[] piezasVid;
	public GameObject[] piezasAla;
	public GameObject[] piezasCanon;
	public GameObject[] piezasThr;
	public GameObject[] piezasDet;

	public Text lifT;
	public Text danT;
	public Text velT;
	public Text rofT;
	public Text girT;

	/// <summary>
	/// act resets these to zero and rebuilds them from the five active pieces; rofTot is a float,
	/// so the fire-rate total may be fractional.
	/// </summary>
	public int hpTot;
	public int dmgTot;
	public int velTot;
	public int trnTot;
	public float rofTot;

	/// <summary>
	/// Current position in the matching piezas array and in the name array with the same position
	/// (vidrio, alas, canones, thrusts, detalles).
	/// </summary>
	public int vid;
	public int ala;
	public int canon;
	public int thr;
	public int det;

	public Text cat;
	public Text piez;
	public Text nombre;
	public Image colors;

	public Text lif;
	public Text dan;
	public Text vel;
	public Text rof;
	public Text gir;

	/// <summary>
	/// These run parallel to the piezas arrays and need at least as many entries, since the same
	/// index reads both.
	/// </summary>
	public string[] vidrio;
	public string[] alas;
	public string[] canones;
	public string[] thrusts;
	public string[] detalles;

	public string[] cats;
	public string[] nombres;

	/// <summary>
	/// Presets that azar draws the starting colours from; they are separate from the colores
	/// palette.
	/// </summary>
	public Material[] vids;
	public Material[] cuerps;
	public Material[] thrus;
	public Material[] dets;

	public GameObject nave;

	public GameObject fade;
	/// <summary>
	/// The scrollbar value, from 0 to 1, sets the preview ship's yaw in Update.
	/// </summary>
	public Scrollbar giro;
	public manager manager;

	/// <summary>
	/// Index into manager.nombresDisplay and manager.riqueza; the sector buttons keep it at 1 or
	/// above, so entry 0 is never chosen.
	/// </summary>
	public int sectAct;

	public Text sectSelect;
	public Text sectRiq;

    // Start is called before the first frame update
    void Start()
    {
        // The manager is looked up on "Player", while doMe drives a separate object found as
        // "Jugador".
        manager = GameObject.Find("Player").GetComponent<manager>();
		sectAct = 1;
		sectSelect.text = manager.nombresDisplay[sectAct];
		// The gameplay UI stays hidden while the ship is being built; doMe turns it back on.
		UI.SetActive(false);
		// azar replaces the sectAct of 1 set above with a random sector.
		azar();
    }

    // Update is called once per frame
    void Update()
    {
       // Yaw follows the scrollbar every frame, so a value of 0.5 turns the ship 180 degrees.
       nave.transform.rotation = Quaternion.Euler(0, giro.value*360f,0);
    }

	public void NextSect()
	{
		// Wraps forward past the last entry to 1, not 0; with nine names, sector 8 goes to 1.
		if(sectAct >= manager.nombresDisplay.Length-1) sectAct = 1; else sectAct++;
		sectSelect.text = manager.nombresDisplay[sectAct];
		sectRiq.text = "Riqueza Territorial: ";
			float calc = manager.riqueza[sectAct];
		// Wealth bands: below 4 is Baja, from 4 to below 8 is Media, and 8 or more is Alta, so 3.9
		// shows Baja and 4 shows Media.
		if(calc <4) sectRiq.text += "Baja";
		else if(calc <8) sectRiq.text += "Media";
		else sectRiq.text += "Alta";

		// The chosen sector becomes the manager's home as soon as the selection changes.
		manager.home = sectAct;
	}

	public void LastSect()
	{
		// Wraps backward from 1 to the last entry, which keeps entry 0 out of the cycle.
		if(sectAct <= 1) sectAct = manager.nombresDisplay.Length-1; else sectAct--;
				sectSelect.text = manager.nombresDisplay[sectAct];
		sectRiq.text = "Riqueza Territorial: ";
			float calc = manager.riqueza[sectAct];
		if(calc <4) sectRiq.text += "Baja";
		else if(calc <8) sectRiq.text += "Media";
		else sectRiq.text += "Alta";

		manager.home = sectAct;
	}

	public void NextColor()
	{
		// Only the branch for the current skin runs. Its counter steps forward and wraps to 0
		// after the last palette entry, and the material and the swatch both get the new colour.
		if(skin == 0) 
		{
			cuerpC++;
			if(cuerpC >= colores.Length) cuerpC = 0;
			categorias[skin].color = colores[cuerpC].color;
			colors.color = colores[cuerpC].color;
		}

		if(skin == 1) 
		{
			vidC++;
			if(vidC >= colores.Length) vidC = 0;
			categorias[skin].color = colores[vidC].color;
			colors.color = colores[vidC].color;
		}

		if(skin == 2) 
		{
			thrustC++;
			if(thrustC >= colores.Length) thrustC = 0;
			categorias[skin].color = colores[thrustC].color;
			colors.color = colores[thrustC].color;
		}

		if(skin == 3) 
		{
			detailC++;
			if(detailC >= colores.Length) detailC = 0;
			categorias[skin].color = colores[detailC].color;
			colors.color = colores[detailC].color;
		}
	}

		public void LastColor()
	{
		// The mirror of NextColor: the counter steps back and wraps from 0 to colores.Length-1.
		if(skin == 0) 
		{
			cuerpC--;
			if(cuerpC < 0) cuerpC = colores.Length-1;
			categorias[skin].color = colores[cuerpC].color;
			colors.color = colores[cuerpC].color;
		}

		if(skin == 1) 
		{
			vidC--;
			if(vidC < 0) vidC = colores.Length-1;
			categorias[skin].color = colores[vidC].color;
			colors.color = colores[vidC].color;
		}

		if(skin == 2) 
		{
			thrustC--;
			if(thrustC < 0) thrustC = colores.Length-1;
			categorias[skin].color = colores[thrustC].color;
			colors.color = colores[thrustC].color;
		}

		if(skin == 3) 
		{
			detailC--;
			if(detailC < 0) detailC = colores.Length-1;
			categorias[skin].color = colores[detailC].color;
			colors.color = colores[detailC].color;
		}
	}

	public void NextSkin()
	{
		// Wraps by categorias.Length; act then sets the swatch from the counter of the newly
		// chosen skin.
		skin++;
		if(skin >= categorias.Length) skin = 0;
		nombre.text = nombres[skin];
		act();
	}

		public void LastSkin()
	{
		skin--;
		if(skin < 0) skin = categorias.Length-1;
		nombre.text = nombres[skin];
		act();
	}

	public void NextPieza()
	{
		// Only the branch for the current category runs: it hides every piece in that slot, steps
		// the index with wraparound, shows the new piece and writes its name and stats.
		if(categoria == 0)
		{	
			for(int i = 0; i < piezasVid.Length; i++) piezasVid[i].SetActive(false);
			vid++;
			if(vid >= piezasVid.Length) vid = 0;
			piezasVid[vid].SetActive(true);
			piez.text = vidrio[vid];

			lif.text = piezasVid[vid].GetComponent<Pieza>().hp.ToString();
			dan.text = piezasVid[vid].GetComponent<Pieza>().dmg.ToString();
			vel.text = piezasVid[vid].GetComponent<Pieza>().spd.ToString();
			rof.text = piezasVid[vid].GetComponent<Pieza>().rof.ToString();
			gir.text = piezasVid[vid].GetComponent<Pieza>().trn.ToString();
		}

		if(categoria == 1)
		{	
			for(int i = 0; i < piezasAla.Length; i++) piezasAla[i].SetActive(false);
			ala++;
			if(ala >= piezasAla.Length) ala = 0;
			piezasAla[ala].SetActive(true);
			piez.text = alas[ala];

			lif.text = piezasAla[ala].GetComponent<Pieza>().hp.ToString();
			dan.text = piezasAla[ala].GetComponent<Pieza>().dmg.ToString();
			vel.text = piezasAla[ala].GetComponent<Pieza>().spd.ToString();
			rof.text = piezasAla[ala].GetComponent<Pieza>().rof.ToString();
			gir.text = piezasAla[ala].GetComponent<Pieza>().trn.ToString();
		}

		if(categoria == 2)
		{	
			for(int i = 0; i < piezasCanon.Length; i++) piezasCanon[i].SetActive(false);
			canon++;
			if(canon >= piezasCanon.Length) canon = 0;
			piezasCanon[canon].SetActive(true);
			piez.text = canones[canon];

			lif.text = piezasCanon[canon].GetComponent<Pieza>().hp.ToString();
			dan.text = piezasCanon[canon].GetComponent<Pieza>().dmg.ToString();
			vel.text = piezasCanon[canon].GetComponent<Pieza>().spd.ToString();
			rof.text = piezasCanon[canon].GetComponent<Pieza>().rof.ToString();
			gir.text = piezasCanon[canon].GetComponent<Pieza>().trn.ToString();
		}

		if(categoria == 3)
		{	
			for(int i = 0; i < piezasThr.Length; i++) piezasThr[i].SetActive(false);
			thr++;
			if(thr >= piezasThr.Length) thr = 0;
			piezasThr[thr].SetActive(true);
			piez.text = thrusts[thr];

			lif.text = piezasThr[thr].GetComponent<Pieza>().hp.ToString();
			dan.text = piezasThr[thr].GetComponent<Pieza>().dmg.ToString();
			vel.text = piezasThr[thr].GetComponent<Pieza>().spd.ToString();
			rof.text = piezasThr[thr].GetComponent<Pieza>().rof.ToString();
			gir.text = piezasThr[thr].GetComponent<Pieza>().trn.ToString();
		}

		if(categoria == 4)
		{	
			for(int i = 0; i < piezasDet.Length; i++) piezasDet[i].SetActive(false);
			det++;
			if(det >= piezasDet.Length) det = 0;
			piezasDet[det].SetActive(true);
			piez.text = detalles[det];
				
			lif.text = piezasDet[det].GetComponent<Pieza>().hp.ToString();
			dan.text = piezasDet[det].GetComponent<Pieza>().dmg.ToString();
			vel.text = piezasDet[det].GetComponent<Pieza>().spd.ToString();
			rof.text = piezasDet[det].GetComponent<Pieza>().rof.ToString();
			gir.text = piezasDet[det].GetComponent<Pieza>().trn.ToString();
		}
		// Recomputes the five-piece totals after the swap; it also rewrites the per-piece labels
		// that were just set.
		act();
	}

		public void LastPieza()
	{
		// The mirror of NextPieza: the slot index steps back and wraps from 0 to the last piece.
		if(categoria == 0)
		{	
			for(int i = 0; i < piezasVid.Length; i++) piezasVid[i].SetActive(false);
			vid--;
			if(vid < 0) vid = piezasVid.Length-1;
			piezasVid[vid].SetActive(true);
			piez.text = vidrio[vid];

			lif.text = piezasVid[vid].GetComponent<Pieza>().hp.ToString();
			dan.text = piezasVid[vid].GetComponent<Pieza>().dmg.ToString();
			vel.text = piezasVid[vid].GetComponent<Pieza>().spd.ToString();
			rof.text = piezasVid[vid].GetComponent<Pieza>().rof.ToString();
			gir.text = piezasVid[vid].GetComponent<Pieza>().trn.ToString();
		}

		if(categoria == 1)
		{	
			for(int i = 0; i < piezasAla.Length; i++) piezasAla[i].SetActive(false);
			ala--;
			if(ala < 0) ala = piezasAla.Length-1;
			piezasAla[ala].SetActive(true);
			piez.text = alas[ala];

			lif.text = piezasAla[ala].GetComponent<Pieza>().hp.ToString();
			dan.text = piezasAla[ala].GetComponent<Pieza>().dmg.ToString();
			vel.text = piezasAla[ala].GetComponent<Pieza>().spd.ToString();
			rof.text = piezasAla[ala].GetComponent<Pieza>().rof.ToString();
			gir.text = piezasAla[ala].GetComponent<Pieza>().trn.ToString();
		}

		if(categoria == 2)
		{	
			for(int i = 0; i < piezasCanon.Length; i++) piezasCanon[i].SetActive(false);
			canon--;
			if(canon < 0) canon = piezasCanon.Length-1;
			piezasCanon[canon].SetActive(true);
			piez.text = canones[canon];

			lif.text = piezasCanon[canon].GetComponent<Pieza>().hp.ToString();
			dan.text = piezasCanon[canon].GetComponent<Pieza>().dmg.ToString();
			vel.text = piezasCanon[canon].GetComponent<Pieza>().spd.ToString();
			rof.text = piezasCanon[canon].GetComponent<Pieza>().rof.ToString();
			gir.text = piezasCanon[canon].GetComponent<Pieza>().trn.ToString();
		}

		if(categoria == 3)
		{	
			for(int i = 0; i < piezasThr.Length; i++) piezasThr[i].SetActive(false);
			thr--;
			if(thr < 0) thr = piezasThr.Length-1;
			piezasThr[thr].SetActive(true);
			piez.text = thrusts[thr];

			lif.text = piezasThr[thr].GetComponent<Pieza>().hp.ToString();
			dan.text = piezasThr[thr].GetComponent<Pieza>().dmg.ToString();
			vel.text = piezasThr[thr].GetComponent<Pieza>().spd.ToString();
			rof.text = piezasThr[thr].GetComponent<Pieza>().rof.ToString();
			gir.text = piezasThr[thr].GetComponent<Pieza>().trn.ToString();
		}

		if(categoria == 4)
		{	
			for(int i = 0; i < piezasDet.Length; i++) piezasDet[i].SetActive(false);
			det--;
			if(det < 0) det = piezasDet.Length-1;
			piezasDet[det].SetActive(true);
			piez.text = detalles[det];
				
			lif.text = piezasDet[det].GetComponent<Pieza>().hp.ToString();
			dan.text = piezasDet[det].GetComponent<Pieza>().dmg.ToString();
			vel.text = piezasDet[det].GetComponent<Pieza>().spd.ToString();
			rof.text = piezasDet[det].GetComponent<Pieza>().rof.ToString();
			gir.text = piezasDet[det].GetComponent<Pieza>().trn.ToString();
		}
		act();
	}

	public void NextCategoria()
	{
		categoria++;

		// The count of five is fixed to the five piece arrays, so cats needs at least five
		// entries.
		if(categoria >= 5) categoria = 0;

		cat.text = cats[categoria];
		act();
	}

	public void LastCategoria()
	{
		categoria--;

		if(categoria < 0) categoria = 4;

		cat.text = cats[categoria];
		act();
	}

	public void azar()
	{
		// The integer form of Random.Range excludes its maximum, so this returns 1 to 8 and needs
		// at least nine entries in nombresDisplay.
		sectAct = Random.Range(1, 9);
		sectSelect.text = manager.nombresDisplay[sectAct];
		manager.home = sectAct;

		// Each colour slot takes a random preset; detailC keeps the raw dets index, while the
		// other three counters are set below.
		int cuerpRand = Random.Range(0, cuerps.Length);
		categorias[0].color =cuerps[cuerpRand].color;

		int vidRand = Random.Range(0, vids.Length);
		categorias[1].color = vids[vidRand].color;

		int thrRand = Random.Range(0, thrus.Length);
		categorias[2].color = thrus[thrRand].color;

		detailC = Random.Range(0, dets.Length);
		categorias[3].color = dets[detailC].color;

		// Turns preset indices 0 to 2 into positions in colores for the colour buttons and the
		// swatch; any other preset index leaves the counter as it was.
		if(vidRand == 0) vidC = 4;
		if(vidRand == 1) vidC = 0;
		if(vidRand == 2) vidC = 2;

		if(cuerpRand == 0) cuerpC = 8;
		if(cuerpRand == 1) cuerpC = 7;
		if(cuerpRand == 2) cuerpC = 3;

		if(thrRand == 0) thrustC = 8;
		if(thrRand == 1) thrustC = 6;
		if(thrRand == 2) thrustC = 1;


		// Hiding every piece before enabling the random ones leaves exactly one active piece in
		// each slot.
		for(int i = 0; i < piezasVid.Length; i++) piezasVid[i].SetActive(false);
		for(int i = 0; i < piezasAla.Length; i++) piezasAla[i].SetActive(false);
		for(int i = 0; i < piezasCanon.Length; i++) piezasCanon[i].SetActive(false);
		for(int i = 0; i < piezasThr.Length; i++) piezasThr[i].SetActive(false);
		for(int i = 0; i < piezasDet.Length; i++) piezasDet[i].SetActive(false);

		vid = Random.Range(0, piezasVid.Length);
		piezasVid[vid].SetActive(true);

		ala = Random.Range(0, piezasAla.Length);
		piezasAla[ala].SetActive(true);

		canon = Random.Range(0, piezasCanon.Length);
		piezasCanon[canon].SetActive(true);

		thr = Random.Range(0, piezasThr.Length);
		piezasThr[thr].SetActive(true);

		det = Random.Range(0, piezasDet.Length);
		piezasDet[det].SetActive(true);

		// act fills the labels, the swatch, the totals and the wealth text for the random ship.
		act();
	}

	/// <summary>
	/// Shared refresh that every selector calls. It sets the swatch from the current skin's
	/// counter, shows the name and stats of the selected category's piece, and rebuilds the totals.
	/// </summary>
	public void act()
	{
		if(skin == 0) colors.color = colores[cuerpC].color;
		if(skin == 1) colors.color = colores[vidC].color;
		if(skin == 2) colors.color = colores[thrustC].color;
		if(skin == 3) colors.color = colores[detailC].color;

		if(categoria == 0)
		{
			piez.text = vidrio[vid];

			lif.text = piezasVid[vid].GetComponent<Pieza>().hp.ToString();
			dan.text = piezasVid[vid].GetComponent<Pieza>().dmg.ToString();
			vel.text = piezasVid[vid].GetComponent<Pieza>().spd.ToString();
			rof.text = piezasVid[vid].GetComponent<Pieza>().rof.ToString();
			gir.text = piezasVid[vid].GetComponent<Pieza>().trn.ToString();
		}

		if(categoria == 1)
		{
			piez.text = alas[ala];

			lif.text = piezasAla[ala].GetComponent<Pieza>().hp.ToString();
			dan.text = piezasAla[ala].GetComponent<Pieza>().dmg.ToString();
			vel.text = piezasAla[ala].GetComponent<Pieza>().spd.ToString();
			rof.text = piezasAla[ala].GetComponent<Pieza>().rof.ToString();
			gir.text = piezasAla[ala].GetComponent<Pieza>().trn.ToString();
		}

		if(categoria == 2)
		{
			piez.text = canones[canon];

			lif.text = piezasCanon[canon].GetComponent<Pieza>().hp.ToString();
			dan.text = piezasCanon[canon].GetComponent<Pieza>().dmg.ToString();
			vel.text = piezasCanon[canon].GetComponent<Pieza>().spd.ToString();
			rof.text = piezasCanon[canon].GetComponent<Pieza>().rof.ToString();
			gir.text = piezasCanon[canon].GetComponent<Pieza>().trn.ToString();
		}
		
		if(categoria == 3)
		{
			piez.text = thrusts[thr];

			lif.text = piezasThr[thr].GetComponent<Pieza>().hp.ToString();
			dan.text = piezasThr[thr].GetComponent<Pieza>().dmg.ToString();
			vel.text = piezasThr[thr].GetComponent<Pieza>().spd.ToString();
			rof.text = piezasThr[thr].GetComponent<Pieza>().rof.ToString();
			gir.text = piezasThr[thr].GetComponent<Pieza>().trn.ToString();
		}

		if(categoria == 4)
		{
			piez.text = detalles[det];

			lif.text = piezasDet[det].GetComponent<Pieza>().hp.ToString();
			dan.text = piezasDet[det].GetComponent<Pieza>().dmg.ToString();
			vel.text = piezasDet[det].GetComponent<Pieza>().spd.ToString();
			rof.text = piezasDet[det].GetComponent<Pieza>().rof.ToString();
			gir.text = piezasDet[det].GetComponent<Pieza>().trn.ToString();
		}

		hpTot = 0;
		dmgTot = 0;
		velTot = 0;
		rofTot = 0f;
		trnTot = 0;

		// Each total is the sum over the five active pieces; for example, hp values of 10, 20, 5,
		// 0 and 15 give hpTot 50.
		hpTot += piezasVid[vid].GetComponent<Pieza>().hp + piezasAla[ala].GetComponent<Pieza>().hp + piezasCanon[canon].GetComponent<Pieza>().hp + piezasThr[thr].GetComponent<Pieza>().hp + piezasDet[det].GetComponent<Pieza>().hp;
		dmgTot += piezasVid[vid].GetComponent<Pieza>().dmg + piezasAla[ala].GetComponent<Pieza>().dmg + piezasCanon[canon].GetComponent<Pieza>().dmg + piezasThr[thr].GetComponent<Pieza>().dmg + piezasDet[det].GetComponent<Pieza>().dmg;
		velTot += piezasVid[vid].GetComponent<Pieza>().spd + piezasAla[ala].GetComponent<Pieza>().spd + piezasCanon[canon].GetComponent<Pieza>().spd + piezasThr[thr].GetComponent<Pieza>().spd + piezasDet[det].GetComponent<Pieza>().spd;
		rofTot += piezasVid[vid].GetComponent<Pieza>().rof + piezasAla[ala].GetComponent<Pieza>().rof + piezasCanon[canon].GetComponent<Pieza>().rof + piezasThr[thr].GetComponent<Pieza>().rof + piezasDet[det].GetComponent<Pieza>().rof;
		trnTot += piezasVid[vid].GetComponent<Pieza>().trn + piezasAla[ala].GetComponent<Pieza>().trn + piezasCanon[canon].GetComponent<Pieza>().trn + piezasThr[thr].GetComponent<Pieza>().trn + piezasDet[det].GetComponent<Pieza>().trn;
		
		lifT.text = hpTot.ToString();
		danT.text = dmgTot.ToString();
		velT.text = velTot.ToString();
		rofT.text = rofTot.ToString();
		girT.text = trnTot.ToString();

		// Uses the same wealth bands as NextSect and LastSect, so azar's random sector gets its
		// label here.
		sectRiq.text = "Riqueza Territorial: ";
			float calc = manager.riqueza[sectAct];
		if(calc <4) sectRiq.text += "Baja";
		else if(calc <8) sectRiq.text += "Media";
		else sectRiq.text += "Alta";
	}

	public void jugar()
	{
		// Runs as a coroutine so that doMe can wait for the fade before switching scenes.
		StartCoroutine(doMe());
	}

	public void letsGo()
	{
		// Reads back the selection that doMe stored in manager; it does not call act, so the
		// labels keep their old values.
		cuerpC = manager.mainCol;
		vidC = manager.vidrCol;
		detailC = manager.detaCol;
		thrustC = manager.thrCol;
		
		det = manager.deta;
		thr = manager.thru;
		canon = manager.cano;
		vid = manager.vidr;
		ala = manager.al;

		// Colours come from the colores palette by the restored counters, not from the preset
		// arrays.
		categorias[0].color = colores[cuerpC].color;
		categorias[1].color = colores[vidC].color;
		categorias[2].color = colores[thrustC].color;
		categorias[3].color = colores[detailC].color;

		// Every piece is hidden first so that only the restored index in each slot ends up
		// visible.
		for(int i = 0; i < piezasVid.Length; i++) piezasVid[i].SetActive(false);
		for(int i = 0; i < piezasAla.Length; i++) piezasAla[i].SetActive(false);
		for(int i = 0; i < piezasCanon.Length; i++) piezasCanon[i].SetActive(false);
		for(int i = 0; i < piezasThr.Length; i++) piezasThr[i].SetActive(false);
		for(int i = 0; i < piezasDet.Length; i++) piezasDet[i].SetActive(false);

		piezasDet[det].SetActive(true);
		piezasThr[thr].SetActive(true);
		piezasCanon[canon].SetActive(true);
		piezasVid[vid].SetActive(true);
		piezasAla[ala].SetActive(true);

	}

	IEnumerator doMe()
	{
		// The selection is saved into manager before the fade starts.
		manager.vidr = vid;
		manager.cano = canon;
		manager.al = ala;
		manager.thru = thr;
		manager.deta = det;
		manager.vidrCol = vidC;
		manager.mainCol = cuerpC;
		manager.detaCol = detailC;
		manager.thrCol = thrustC;
		fade.GetComponent<Animation>().Play("fullFade");
		// Waits one second of scaled time while the "fullFade" animation plays.
		yield return new WaitForSeconds(1f);
		// The object is found by name, so an object called "Jugador" must exist at this point.
		GameObject Player = GameObject.Find("Jugador");
		Player.GetComponent<Rigidbody>().drag = 1;
		Player.GetComponent<Rigidbody>().angularDrag = 0.05f;
		Player.GetComponent<Jugador>().enabled = true;
		camA.SetActive(false);
		camB.SetActive(true);
		GameObject.Find("Camara B").GetComponent<Character>().redo();
		Player.GetComponent<Jugador>().restart();
		// Activame2 is called on the five selected pieces only.
		piezasVid[vid].GetComponent<Pieza>().Activame2();
		piezasAla[ala].GetComponent<Pieza>().Activame2();
		piezasCanon[canon].GetComponent<Pieza>().Activame2();
		piezasThr[thr].GetComponent<Pieza>().Activame2();
		piezasDet[det].GetComponent<Pieza>().Activame2();
		// Resets the preview yaw set by Update through giro.
		nave.transform.rotation = Quaternion.Euler(0,0,0);
		UI.SetActive(true);
		manager.sectorActual = sectAct;
		// The starting sector gets the value 10 in manager.niveles.
		manager.niveles[sectAct] = 10;
		// LoadScene finishes on a later frame, so the lines below still run in this frame with the
		// same Player reference.
		SceneManager.LoadScene("sectores");
		Player.GetComponent<Jugador>().go();
		// Clears every inventory count and resets progress: 500 money, 5 points, level 0, and 100
		// experience for the next level.
		for(int i = 0; i < Player.GetComponent<Inventario>().cantidad.Length; i++) Player.GetComponent<Inventario>().cantidad[i] = 0;
		Player.GetComponent<Jugador>().exp = 0;
		Player.GetComponent<Jugador>().dinero = 500;
		Player.GetComponent<Jugador>().nivel = 0;
		Player.GetComponent<Jugador>().expMax = 100;
		Player.GetComponent<Jugador>().puntos = 5;

		// The restart and extra flags are cleared after use, so the carried-over money and points
		// apply to one start only.
		if(manager.restart)
		{
			// A restart replaces the default 500 with the money carried over in manager.
			Player.GetComponent<Jugador>().dinero = manager.moneyLeft;
			manager.restart = false;
		}

		if(manager.extra)
		{
			// Extra points are added to the base of 5, so an extraSP of 3 gives 8 points; the
			// money is taken from moneyLeft here as well.
			Player.GetComponent<Jugador>().puntos += manager.extraSP;
			manager.extra = false;
			Player.GetComponent<Jugador>().dinero = manager.moneyLeft;
		}
		// Health is filled to vidaMax after lvlRestart runs, so it uses whatever maximum
		// lvlRestart leaves.
		Player.GetComponent<Jugador>().lvlRestart();
		Player.GetComponent<Jugador>().vida = Player.GetComponent<Jugador>().vidaMax;
		manager.UI.SetActive(true);
	}
}
