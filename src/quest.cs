using UnityEngine;

/// <summary>
/// Quest data: an amount and an object index, read elsewhere.
/// </summary>
public class quest : MonoBehaviour {
    public int cantidad;
    public int objeto;
}
