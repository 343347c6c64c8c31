/*
 * Bullet that destroys itself after tiempo seconds and, on trigger contact, spawns an explosion
 * unless the collider is tagged Spawn, then applies dano and impulses according to the other
 * object's tag; player bullets also update the manager's counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bala : MonoBehaviour {
	public bool player;
	public int tiempo;
	public int dano;
	public GameObject explo;
	// Use this for initialization
	void Start () {
		if (player) GameObject.Find("Player").GetComponent<manager>().disp++;
		StartCoroutine(bai());
	}

	/// <summary>
	/// Spawn-tagged colliders and tags not listed here leave the bullet alive; each listed tag
	/// destroys it after its effects.
	/// </summary>
	void OnTriggerEnter(Collider otro){
		if(!otro.CompareTag("Spawn"))
		{
			Instantiate(explo, transform.position, transform.rotation);
		}
		if(otro.CompareTag("Enemigo"))
		{
			otro.GetComponent<Enemigo>().vida-=dano;
			if (player) 
			{
				GameObject.Find("Player").GetComponent<manager>().acu++;
				// Player hits also lower the enemy's amistad by 20.
				otro.GetComponent<Enemigo>().amistad-=20;
			}
			Destroy(this.gameObject);
		}
		if(otro.CompareTag("Jugador"))
		{ 
			otro.GetComponent<Jugador>().vida-=dano;
			Destroy(this.gameObject);
		}
		if(otro.CompareTag("Asteroide"))
		{
			// The force magnitude is 30 to 44 divided by 50, about 0.6 to 0.88.
			otro.GetComponent<Rigidbody>().AddForce(transform.forward * Random.Range(30,45)/50);
            otro.GetComponent<Rigidbody>().AddTorque(transform.up * Random.Range(-50,50) * Time.deltaTime);
			otro.GetComponent<Asteroide>().vida-=dano;
			if (player) GameObject.Find("Player").GetComponent<manager>().acu++;
			Destroy(this.gameObject);
		}
		if(otro.CompareTag("Loot"))
		{
			otro.GetComponent<Rigidbody>().AddForce(transform.forward * Random.Range(10,15));
            otro.GetComponent<Rigidbody>().AddTorque(transform.up * Random.Range(-500,500) * Time.deltaTime);
			Destroy(this.gameObject);
		}
		if(otro.CompareTag("Untagged"))
		{
			Destroy(this.gameObject);
		}
	}

	IEnumerator bai()
	{
		yield return new WaitForSeconds(tiempo);
		Destroy(this.gameObject);
	}
}
