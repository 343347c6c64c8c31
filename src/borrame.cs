/*
 * Destroys its own object when it touches a collider tagged "Spawn".
 */
using UnityEngine;

public class borrame : MonoBehaviour
{
    public bool dentro;

    void OnTriggerEnter(Collider col){
        if(col.CompareTag("Spawn")){
            dentro = true;
            Destroy(gameObject);
        }
    }
}
