/*
 * Shows a splash scene for tiempo seconds, then sets manager.visto and loads escena. Once visto is
 * true, Update shows the skip prompt, and pressing boton loads escena at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class splash : MonoBehaviour {
    public GameObject skip;
    public manager manager;
    public KeyCode boton;

    public float tiempo;

    public string escena;

	// Use this for initialization
	void Start () {
        StartCoroutine(cambio());
	}


    void Update()
    {
        if(manager.visto)
            skip.SetActive(true);

        if(manager.visto && Input.GetKeyUp(boton))
            SceneManager.LoadScene(escena);
    }

    
    IEnumerator cambio()
    {
        yield return new WaitForSeconds(tiempo);
        manager.visto = true;
        SceneManager.LoadScene(escena);
    }
}
