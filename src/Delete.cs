using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Delete : MonoBehaviour
{
    /// <summary>
    /// Lifetime in whole seconds before this object destroys itself.
    /// </summary>
    public int tiempo;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(die());
    }

    IEnumerator die(){
        // The wait uses scaled time, so a time scale of zero pauses the countdown.
        yield return new WaitForSeconds(tiempo);
        Destroy(gameObject);
    }
}
