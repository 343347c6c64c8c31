/*
 * Sets up an asteroid with health scaled from the Jugador's dano, a random size and a material,
 * then, once vida reaches zero or below, scatters loot carrying that material index and destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Asteroide : MonoBehaviour {
	public int vida;
	public int mat;
	public int cant;
	public GameObject[] partes;
	public Material[] materiales;
	public GameObject[] loot;

	GameObject clone;
	float tam;
	// Use this for initialization
	void Start () {
		Scene escena=SceneManager.GetActiveScene();
		
        string nom= escena.name;

        // Integer Range gives -5 to 4, so the health factor tam+6 runs 1 to 10; e.g. dano 2 and
        // tam -2 give vida 8.
        tam = Random.Range(-5, 5);
		if(nom != "Menu")
		{
			vida=GameObject.Find("Jugador").GetComponent<Jugador>().dano*(int)(tam+6);
			if(GameObject.Find("Jugador").GetComponent<Jugador>().espera == 0.5)
				vida=(int)(vida*.5f);
		}
		else
			vida =1;
		transform.rotation=Random.rotation;
		transform.localScale += new Vector3(tam/10,tam/10,tam/10);
		for (int i = 0; i < partes.Length; i++)
			partes[i].GetComponent<MeshRenderer>().material=materiales[mat];
	}
	

	void Update () {
		if(vida<=0)
		{
			if(tam<=0) tam=1;
			for (int i = 0; i < tam; i++)
			{
				clone = Instantiate(loot[Random.Range(0,loot.Length)], transform.position, transform.rotation);
				clone.GetComponent<Rigidbody>().AddForce(clone.transform.forward * Random.Range(5,10));
				clone.GetComponent<Loot>().valor = mat;
			}
			Destroy(gameObject);
		}
	}
}
