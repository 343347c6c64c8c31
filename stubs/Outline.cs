// Stand-in for the outline effect that Loot tints: it keeps the colour, nothing is drawn.
using UnityEngine;

public class Outline : MonoBehaviour
{
    public Color OutlineColor;
}
