/*
 * Follows the player each physics step, easing its position and copying the player's rotation
 * exactly.
 */
using UnityEngine;

public class camara : MonoBehaviour
{
    public Transform player;
    public float tiempo;
    public float a;
    public float b;
    public Vector3 dist;

    void FixedUpdate()
    {
        // tiempo is the share of the remaining gap closed per fixed step; 0.1 closes a tenth each
        // step.
        transform.position = Vector3.Lerp(transform.position, player.position, tiempo);
        transform.rotation = Quaternion.Euler(player.rotation.eulerAngles.x, player.rotation.eulerAngles.y, player.rotation.eulerAngles.z);
    }
}
