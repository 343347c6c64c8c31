using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
	
public class musica : MonoBehaviour{

	public AudioClip[] menu;
	public AudioClip[] background;

	public AudioSource repr;

	public bool inMenu;

	public int[] menuTimes;
	public int[] backgroundTimes;

	public bool can;

	/// <summary>
	/// Menu music always restarts. In game scenes, can stops music from restarting when moving
	/// between tierradenadie and sectores; it clears only when the menu loads again. A restart
	/// stops the loop that was playing.
	/// </summary>
	void OnLevelWasLoaded(){
		Debug.Log ("New Level");
		Scene scene;
		scene = SceneManager.GetActiveScene ();
		string name;
		name = scene.name;
			switch (name) {
			case "Menu":
				can = false;
				inMenu = true;
				StopAllCoroutines ();
				StartCoroutine (playMe ());
				break;
			case "tierradenadie":

				if (can == false) {
					inMenu = false;
					StopAllCoroutines ();
					StartCoroutine (playMe ());
					can = true;
				}
				break;
			case "sectores":

				if (can == false) {
					inMenu = false;
					StopAllCoroutines ();
					StartCoroutine (playMe ());
					can = true;
				}
				break;
			}
	}

	/// <summary>
	/// Loops by starting a new coroutine after the clip's listed length in whole seconds. menuTimes
	/// and backgroundTimes must line up with their clip arrays by index.
	/// </summary>
	IEnumerator playMe(){
		repr.Stop ();
		if (inMenu == true) {
			int mus = Random.Range (0,menu.Length);
			repr.PlayOneShot (menu [mus]);
			yield return new WaitForSeconds (menuTimes[mus]);
			StartCoroutine (playMe ());
		}else{
			int secuencia = Random.Range (0,background.Length);
			repr.PlayOneShot (background[secuencia]);
			yield return new WaitForSeconds (backgroundTimes[secuencia]);
			StartCoroutine (playMe ());

		}
	}
}
