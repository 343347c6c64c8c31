/*
 * Runs the inventory screen. A key toggles the inv panel, and buttons step through materials and
 * pick an amount that quemame then removes from Inventario. current indexes Inventario's arrays,
 * and cantidad is the chosen amount, shown every frame as chosen/owned.
 */
using UnityEngine;
using UnityEngine.UI;

public class Info : MonoBehaviour
{
    public KeyCode inventario;
    public GameObject inv;
    public GameObject burn;
    public bool abierto;
    public bool burnAbierto;
    public int current;
    public int cantidad;
    public Inventario inventory;
    public Text objeto;
    public Text quantity;


    // Start is called before the first frame update
    void Start()
    {
        inv.SetActive(false);
        abierto = false;
    }

    // Update is called once per frame
    void Update()
    {
        objeto.text = inventory.nombre[current];
        quantity.text = cantidad.ToString() + "/" + inventory.cantidad[current].ToString();
        // Closing with the key resets the chosen amount to 0, but cierra closes the panel without
        // resetting it.
        if (Input.GetKeyUp(inventario))
        {
            if (abierto)
            {
                cantidad = 0;
                inv.SetActive(false);
                abierto = false;
            } else 
            {
                inv.SetActive(true);
                abierto = true;
            }
        }
    }

    public void cierra()
    {
        inv.SetActive(false);
        abierto = false;
    }

    /// <summary>
    /// The amount counts up to what is owned, then wraps; with 3 owned it goes 0, 1, 2, 3, 0.
    /// </summary>
    public void cantMore ()
    {
        if (cantidad >= inventory.cantidad[current]) 
            cantidad = 0;
        else cantidad++;
    }
    
    /// <summary>
    /// Counts down the same way; from 0 it wraps to the full amount owned.
    /// </summary>
    public void cantLess ()
    {
        if (cantidad <= 0) 
            cantidad = inventory.cantidad[current];
        else cantidad--;
    }

    public void nextMat ()
    {
        // Cycles through materials in both directions, wrapping at either end, and starts the
        // amount at 0 for the new material.
        if (current >= inventory.cantidad.Length-1) 
            current = 0;
        else current++;
        cantidad = 0;
    }

    public void lastMat ()
    {
        if (current <= 0) 
            current = inventory.cantidad.Length-1;
        else current--;
        cantidad = 0;
    }

    public void burnMe()
    {
        if (burnAbierto)
        {
            burn.SetActive(false);
            burnAbierto = false;
        } else 
        {
            burn.SetActive(true);
            burnAbierto = true;
        }
    }

    public void quemame() 
    {
        // Inventario also recomputes tots from the counts every frame, so its own sum overwrites
        // this subtraction.
        inventory.cantidad[current] -= cantidad;
        inventory.tots -= cantidad;
        cantidad = 0;
        burn.SetActive(false);
        burnAbierto = false;
    }
}
