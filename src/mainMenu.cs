/*
 * Runs the main menu: fills a resolution dropdown, copies the two volume scrollbars into manager
 * and the audio sources every frame, and shows or hides four panels. Each panel has a flag (p
 * play, o options, e exit, c credits) that says whether it is open. Each panel button closes
 * whichever others are open and then toggles its own panel. Starting a new or loaded game plays a
 * fade and calls manager after half a second.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class mainMenu : MonoBehaviour
{
    public manager manager;
    public Dropdown res;
    Resolution[] reses;
    /// <summary>
    /// Screen.resolutions with neighbouring same-size entries removed; the dropdown index maps
    /// directly into this array.
    /// </summary>
    Resolution[] resesEnd;
    /// <summary>
    /// Dropdown index of the current screen size; it keeps its earlier value if that size is not
    /// listed.
    /// </summary>
    public int act;
    public GameObject fade;
    public GameObject play;
    public GameObject opt;
    public GameObject ex;
    public GameObject cre;
    public bool p;
    public bool o;
    public bool e;
    public bool c;
    public AudioSource musica;
    public Scrollbar mus;
    public Scrollbar gen;
    public Button cargar;
    public Toggle fs;
    // Start is called before the first frame update
    void Start()
    {
        manager = GameObject.Find("Player").GetComponent<manager>();
        musica = GameObject.Find("Player").GetComponent<AudioSource>();
        reses = Screen.resolutions;
        res.ClearOptions();
        // Continue is only usable when manager reports a save.
        cargar.interactable = manager.save;
        List<Resolution> unicos = new List<Resolution>();
        if (reses.Length > 0) unicos.Add(reses[0]);
        for (int i = 1; i < reses.Length; i++)
        {
            // Removes only adjacent duplicates: 1920x1080 at 60 Hz followed by 1920x1080 at 144 Hz
            // gives one entry.
            if (reses[i].width != reses[i-1].width || reses[i].height != reses[i-1].height) unicos.Add(reses[i]);
        }
        resesEnd = unicos.ToArray();

        List<string> options = new List<string>();
        for (int i = 0; i < resesEnd.Length; i++)
        {
            string op = resesEnd[i].width + " x " + resesEnd[i].height;
            options.Add(op);
            if (resesEnd[i].width == Screen.width && resesEnd[i].height == Screen.height)
                act = i;
        }
        fs.isOn = Screen.fullScreen;
        res.AddOptions(options);
        res.value = act;
    }

    private void Update()
    {
        // Music volume is the slider scaled by manager.volMus, so 0.5 with volMus 0.8 gives 0.4.
        musica.volume = mus.value*manager.volMus;
        manager.volumen = mus.value;
        manager.volumenGen = gen.value;
        AudioListener.volume = gen.value;
    }

    public void resolution(int indice)
    {
        // indice is a dropdown index, valid only because the options were built from resesEnd in
        // the same order.
        Screen.SetResolution(resesEnd[indice].width, resesEnd[indice].height, Screen.fullScreen);
    }

    public void calidad(int nivel)
    {
        QualitySettings.SetQualityLevel(nivel);
    }
    public void pantComp(bool valor)
    {
        Screen.fullScreen = valor;
    }
    public void starNest(bool valor)
    {
        manager.starnest = valor;
        manager.cambio();
    }
    public void Jugar()
    {
        // Closes the other open panels first, so only one panel is on screen at once.
        if (o)
        {
            opt.GetComponent<Animation>().Play("optOut");
            o = !o;
        }
        if (c)
        {
            cre.GetComponent<Animation>().Play("credOut");
            c = !c;
        }
        if (e)
        {
            ex.GetComponent<Animation>().Play("exOut");
            e = !e;
        }
        if (p)
            play.GetComponent<Animation>().Play("playOut");
        else play.GetComponent<Animation>().Play("playIn");
        // Clicking Jugar while the play panel is open plays playOut and closes it.
        p = !p;
    }
    public void Opciones()
    {
        if (p)
        {
            play.GetComponent<Animation>().Play("playOut");
            p = !p;
        }
        if (c)
        {
            cre.GetComponent<Animation>().Play("credOut");
            c = !c;
        }
        if (e)
        {
            ex.GetComponent<Animation>().Play("exOut");
            e = !e;
        }
        if (o)
            opt.GetComponent<Animation>().Play("optOut");
        else opt.GetComponent<Animation>().Play("optIn");
        o = !o;
    }
    public void Creds()
    {
        if (p)
        {
            play.GetComponent<Animation>().Play("playOut");
            p = !p;
        }
        if (o)
        {
            opt.GetComponent<Animation>().Play("optOut");
            o = !o;
        }
        if (e)
        {
            ex.GetComponent<Animation>().Play("exOut");
            e = !e;
        }
        if (c)
            cre.GetComponent<Animation>().Play("credOut");
        else cre.GetComponent<Animation>().Play("credIn");
        c = !c;
    }

    public void exit()
    {
        if (p)
        {
            play.GetComponent<Animation>().Play("playOut");
            p = !p;
        }
        if (o)
        {
            opt.GetComponent<Animation>().Play("optOut");
            o = !o;
        }
        if (c)
        {
            cre.GetComponent<Animation>().Play("credOut");
            c = !c;
        }
        if (e)
            ex.GetComponent<Animation>().Play("exOut");
        else ex.GetComponent<Animation>().Play("exIn");
        e = !e;
    }
    public void NG()
    {
        fade.GetComponent<Animation>().Play("fullFade");
        // Hides the player's smoke and spark effects and the game UI before the new game starts.
        manager.player.GetComponent<Jugador>().humoObjA.SetActive(false);
        manager.player.GetComponent<Jugador>().sparksObjA.SetActive(false);
        manager.player.GetComponent<Jugador>().humoObjB.SetActive(false);
        manager.player.GetComponent<Jugador>().sparksObjB.SetActive(false);
        manager.UI.SetActive(false);
        StartCoroutine(newGame());
    }
    public void CN()
    {
        fade.GetComponent<Animation>().Play("fullFade");
        StartCoroutine(cargarJuego());
    }
    IEnumerator newGame()
    {
        // The half-second delay lets the fade cover the screen before manager resets the game.
        yield return new WaitForSeconds(0.5f);
        manager.stato();
    }
    IEnumerator cargarJuego()
    {
        yield return new WaitForSeconds(0.5f);
        manager.carga();
    }
    public void Bye()
    {
        Application.Quit();
    }
}
