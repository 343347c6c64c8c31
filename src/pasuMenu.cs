/*
 * Runs the pause menu: the pausa key flips between paused and running, and while paused the
 * options and exit panels open one at a time. Pausing closes PlayerMenus through Salir and Bases
 * through cierra, hides manager.UI and sets timeScale to 0. Resuming, by key or through exitMe,
 * closes both sub-panels, restores the UI and sets timeScale back to 1. Start loads the saved
 * volumes and builds the resolution list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class pasuMenu : MonoBehaviour {
	public manager manager;

    public Dropdown res;
    public Toggle star;
    Resolution[] reses;
    public int act;

    public GameObject pause, opt, ex;

    public KeyCode pausa;

    /// <summary>
    /// es is the paused state, which PlayerMenus also reads; o and e track whether the options and
    /// exit panels are shown.
    /// </summary>
    public bool es, o, e;

    public AudioSource musica;
    public Scrollbar mus, gen;

    public void Opt()
    {
        // Opening options closes the exit panel first, and Exs does the reverse, so at most one
        // sub-panel is visible.
        if(e) { ex.SetActive(false); e = false; }
        if(o)
            opt.SetActive(false);
        else
            opt.SetActive(true);

        o = !o;
    }

    public void Exs()
    {
        if(o) { opt.SetActive(false); o = false; }
        if(e)
            ex.SetActive(false);
        else
            ex.SetActive(true);

        e = !e;
    }

    
	void Start () {
		manager = GameObject.Find("Player").GetComponent<manager> ();
		mus.value = manager.volumen;
        gen.value = manager.volumenGen;

        reses = Screen.resolutions;
        res.ClearOptions();
        List<string> opciones = new List<string>();
        for (int i = 0; i < reses.Length; i++)
        {
            string opcion = reses[i].width + " x " + reses[i].height;
            opciones.Add(opcion);
            // If several entries share the current size, as with different refresh rates, the last
            // one wins. If none match, act keeps its earlier value.
            if(reses[i].width == Screen.currentResolution.width)
                if(reses[i].height == Screen.currentResolution.height)
                    act = i;
    
        }
        res.AddOptions(opciones);
        res.value = act;

        if(manager.starnest)
            star.isOn = true;
        else
            star.isOn = false;
	}

    public void resolution(int indice)
    {
        // indice is the dropdown index, which lines up with reses because both are filled in the
        // same order in Start.
        Screen.SetResolution(reses[indice].width, reses[indice].height, Screen.fullScreen);
    }

    public void calidad(int nivel)
    {
        QualitySettings.SetQualityLevel(nivel);
    }

    public void pantComp(bool valor)
    {
        Screen.fullScreen = valor;
    }
    
    public void starNest (bool valor)
	{
		manager.starnest = valor;
		manager.cambio();
	}

    void Update()
    {
        // Update still runs while timeScale is 0, so volume changes apply while paused and the
        // same key can unpause.
        musica.volume = mus.value * manager.volMus;
        AudioListener.volume = gen.value;
        if (Input.GetKeyUp(pausa))
        {
        if(!es)
        {

                manager.camaraB.GetComponent<PlayerMenus>().Salir();
                manager.camaraB.GetComponent<Bases>().cierra();
                manager.UI.SetActive(false);
                pause.SetActive(true);
                Time.timeScale = 0f;
                es = true;
        }
        else
        {
            if(e) { ex.SetActive(false); e = false; }
            if(o) { opt.SetActive(false); o = false; }
            manager.UI.SetActive(true);
            pause.SetActive(false);
            Time.timeScale = 1f;
            es = false;
        }
        }
    }

    public void exitMe()
    {
        if(e) { ex.SetActive(false); e = false; }
        if(o) { opt.SetActive(false); o = false; }
        manager.UI.SetActive(true);
        pause.SetActive(false);
        Time.timeScale = 1f;
        es = false;
    }

    public void salte()
    {
        manager.guarda();
        // exitMe runs before the coroutine so timeScale is back to 1; WaitForSeconds uses scaled
        // time and would not finish while paused.
        exitMe();
        StartCoroutine(exit());
    }

    IEnumerator exit()
    {
        manager.fade.GetComponent<Animation>().Play("fullFade");
        yield return new WaitForSeconds(0.5f);
        Application.Quit();
    }
}
