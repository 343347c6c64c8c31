/*
 * Spawns a random asteroid prefab at each pos transform, then gives each Asteroide this object's
 * mat; asts must match pos in length.
 */
using UnityEngine;
public class multAst : MonoBehaviour {

	public int mat;
	public GameObject[] asteroides;
	public Transform[] pos;
	public Asteroide[] asts;
	public void Start(){
		for (int i = 0; i < pos.Length; i++) {
			GameObject newAst = Instantiate (asteroides[Random.Range(0,asteroides.Length)], pos [i].position, pos [i].rotation);
			asts [i] = newAst.GetComponent<Asteroide>();
		}
		for (int i = 0; i < asts.Length; i++) {
			asts [i].mat = mat;
		}
	}
}
