/*
 * Fills four groups of spawn points with objects when the scene starts, choosing by the current
 * sector's riqueza value. Start finds the Player's manager, then walks sectA, sectB, sectC and
 * sectD in turn. For each point it picks a tier, an object index and a material from 0 to 6, and
 * it instantiates only while that material's running count in cants is within the tier's cap.
 * cants is zeroed between groups, so the caps apply per group, while tope keeps one count per
 * material across all four.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class objSpawner : MonoBehaviour {
    public manager manager;

    public Transform[] sectA;
    public Transform[] sectB;
    public Transform[] sectC;
    public Transform[] sectD;
    /// <summary>
    /// Object prefabs by index. Index 0 is spawned without a material; higher indices get mat set
    /// on their multAst and add their index to cants.
    /// </summary>
    public GameObject[] objetos;
    /// <summary>
    /// Running weight per material for the current group, indexed by mat, so it needs at least
    /// seven entries. It holds the sum of the object indices spawned with that material.
    /// </summary>
    public int[] cants;
    /// <summary>
    /// Spawn count per material. It goes up once for each instantiated object and is not reset
    /// here.
    /// </summary>
    public int[] tope;
    /// <summary>
    /// Per-material caps checked against cants: topesB for riqueza below 5, topesM for 5 and 6, and
    /// topesA for 7 to 10.
    /// </summary>
    public int[] topesB;
    public int[] topesM;
    public int[] topesA;
    public int[] topesTDN;
    /// <summary>
    /// Last object index picked. Because it is a field, after Start it holds the final point's
    /// pick.
    /// </summary>
    public int random;
    /// <summary>
    /// Last material drawn, from 0 to 6.
    /// </summary>
    public int mat;

    void Start()
    {
        // Replaces any manager set in the Inspector with the one on the object named Player.
        // GetComponent fails with a null reference if no such object exists.
        manager = GameObject.Find("Player").GetComponent<manager>();

        // The tier tests below are separate ifs, but their ranges do not overlap, so at most one
        // runs per point. A riqueza above 10 spawns nothing.
        for (int i = 0; i < sectA.Length; i++)
        {
            //Sector Bajas
            if (manager.riqueza[manager.sectorActual] < 5)
            {
                // Low-tier object choice is weighted, and z runs from 0 to 99. About 50% of picks
                // give index 0, 20% give 1 or 2, 20% give 2 or 3, and 10% give 4, because integer
                // Random.Range excludes its upper bound. This branch needs objetos to hold at
                // least five entries.
                int z = Random.Range(0, 100);
                if(z < 50) random = 0;
                if(z >= 50 && z < 70) random = Random.Range(1,3);
                if(z >= 70 && z < 90) random = Random.Range(2,4);
                if(z >= 90) random = Random.Range(4,5);
                // The material is drawn after the object and independently of it, from 0 to 6.
                mat = Random.Range (0, 7);
                // The check allows a spawn while the count equals the cap, so the count can end
                // above it. For example, with topesB[2] at 3 and cants[2] at 3, a pick of index 4
                // still spawns and leaves cants[2] at 7.
                if(cants[mat] <= topesB[mat])
                {    
                    // GetComponent<Transform>() returns the point's own transform, so the object
                    // takes the point's position and rotation.
                    GameObject act = Instantiate(objetos[random], sectA[i].GetComponent<Transform>().position, sectA[i].GetComponent<Transform>().rotation);
                    // Index 0 objects are not given a material. Any other prefab needs a multAst
                    // component, or this line throws a null reference.
                    if(random != 0) act.GetComponent<multAst>().mat = mat;
                    // Adding the index rather than 1 makes higher indices use more of the cap.
                    // Index 0 adds nothing, so those objects never fill it.
                    cants[mat] += random;
                    // tope counts objects, including index 0 ones that add nothing to cants.
                    tope[mat] += 1;
                }
            }
            //Sector Medias
            if(manager.riqueza[manager.sectorActual] >= 5 && manager.riqueza[manager.sectorActual] <= 6)
            {
                // The medium tier draws the object uniformly over all of objetos and caps with
                // topesM.
                random = Random.Range (0, objetos.Length);
                mat = Random.Range (0, 7);
                if(cants[mat] <= topesM[mat])
                {
                GameObject act = Instantiate(objetos[random], sectA[i].GetComponent<Transform>().position, sectA[i].GetComponent<Transform>().rotation);
                if(random != 0) act.GetComponent<multAst>().mat = mat;
                cants[mat] += random;
                tope[mat] += 1;
                }
            }
            //Sector Altas
            if(manager.riqueza[manager.sectorActual] > 6 && manager.riqueza[manager.sectorActual] < 10)
            {
                // The high tier, riqueza 7 to 9, also draws uniformly but caps with topesA.
                random = Random.Range (0, objetos.Length);
                mat = Random.Range (0, 7);
                if(cants[mat] <= topesA[mat])
                {
                GameObject act = Instantiate(objetos[random], sectA[i].GetComponent<Transform>().position, sectA[i].GetComponent<Transform>().rotation);
                if(random != 0) act.GetComponent<multAst>().mat = mat;
                cants[mat] += random;
                tope[mat] += 1;
                }
            }
            //Sector TDN
            if(manager.riqueza[manager.sectorActual] == 10)
            {
                // A riqueza of exactly 10 follows the high tier's rules, including its topesA
                // caps.
                random = Random.Range (0, objetos.Length);
                mat = Random.Range (0, 7);
                if(cants[mat] <= topesA[mat])
                {
                GameObject act = Instantiate(objetos[random], sectA[i].GetComponent<Transform>().position, sectA[i].GetComponent<Transform>().rotation);
                if(random != 0) act.GetComponent<multAst>().mat = mat;
                cants[mat] += random;
                tope[mat] += 1;
                }
            }
        }
        // Zeroing cants here lets each group's caps start fresh. tope is left untouched.
        for(int i = 0; i < cants.Length; i++) cants[i] = 0;

        // The sectB pass repeats the sectA pass point by point, with cants starting at zero.
        for (int j = 0; j < sectB.Length; j++)
        {
            //Sector Bajas
            if (manager.riqueza[manager.sectorActual] < 5)
            {
                int z = Random.Range(0, 100);
                if(z < 50) random = 0;
                if(z >= 50 && z < 70) random = Random.Range(1,3);
                if(z >= 70 && z < 90) random = Random.Range(2,4);
                if(z >= 90) random = Random.Range(4,5);
                mat = Random.Range (0, 7);
                if(cants[mat] <= topesB[mat])
                {    
                GameObject act = Instantiate(objetos[random], sectB[j].GetComponent<Transform>().position, sectB[j].GetComponent<Transform>().rotation);
                    if(random != 0) act.GetComponent<multAst>().mat = mat;
                    cants[mat] += random;
                    tope[mat] += 1;
                }
            }
            //Sector Medias
            if(manager.riqueza[manager.sectorActual] >= 5 && manager.riqueza[manager.sectorActual] <= 6)
            {
                random = Random.Range (0, objetos.Length);
                mat = Random.Range (0, 7);
                if(cants[mat] <= topesM[mat])
                {
                GameObject act = Instantiate(objetos[random], sectB[j].GetComponent<Transform>().position, sectB[j].GetComponent<Transform>().rotation);
                if(random != 0) act.GetComponent<multAst>().mat = mat;
                cants[mat] += random;
                tope[mat] += 1;
                }
            }
            //Sector Altas
            if(manager.riqueza[manager.sectorActual] > 6 && manager.riqueza[manager.sectorActual] < 10)
            {
                random = Random.Range (0, objetos.Length);
                mat = Random.Range (0, 7);
                if(cants[mat] <= topesA[mat])
                {
                GameObject act = Instantiate(objetos[random], sectB[j].GetComponent<Transform>().position, sectB[j].GetComponent<Transform>().rotation);
                if(random != 0) act.GetComponent<multAst>().mat = mat;
                cants[mat] += random;
                tope[mat] += 1;
                }
            }
            //Sector Tdn
            if(manager.riqueza[manager.sectorActual] == 10)
            {
                random = Random.Range (0, objetos.Length);
                mat = Random.Range (0, 7);
                if(cants[mat] <= topesA[mat])
                {
                GameObject act = Instantiate(objetos[random], sectB[j].GetComponent<Transform>().position, sectB[j].GetComponent<Transform>().rotation);
                if(random != 0) act.GetComponent<multAst>().mat = mat;
                cants[mat] += random;
                tope[mat] += 1;
                }
            }
        }
        // Reset again so that sectC is capped on its own counts.
        for(int i = 0; i < cants.Length; i++) cants[i] = 0;

        // The sectC pass uses the same rules as the sectA and sectB passes.
        for (int k = 0; k < sectC.Length; k++)
        {
            //Sector Bajas
            if (manager.riqueza[manager.sectorActual] < 5)
            {
                int z = Random.Range(0, 100);
                if(z < 50) random = 0;
                if(z >= 50 && z < 70) random = Random.Range(1,3);
                if(z >= 70 && z < 90) random = Random.Range(2,4);
                if(z >= 90) random = Random.Range(4,5);
                mat = Random.Range (0, 7);
                if(cants[mat] <= topesB[mat])
                {    
                GameObject act = Instantiate(objetos[random], sectC[k].GetComponent<Transform>().position, sectC[k].GetComponent<Transform>().rotation);
                if(random != 0) act.GetComponent<multAst>().mat = mat;
                cants[mat] += random;
                tope[mat] += 1;
                }
            }
            //Sector Medias
            if(manager.riqueza[manager.sectorActual] >= 5 && manager.riqueza[manager.sectorActual] <= 6)
            {
                random = Random.Range (0, objetos.Length);
                mat = Random.Range (0, 7);
                if(cants[mat] <= topesM[mat])
                {
                GameObject act = Instantiate(objetos[random], sectC[k].GetComponent<Transform>().position, sectC[k].GetComponent<Transform>().rotation);
                if(random != 0) act.GetComponent<multAst>().mat = mat;
                cants[mat] += random;
                tope[mat] += 1;

                }
            }
            //Sector Altas
            if(manager.riqueza[manager.sectorActual] > 6 && manager.riqueza[manager.sectorActual] < 10)
            {
                random = Random.Range (0, objetos.Length);
                mat = Random.Range (0, 7);
                if(cants[mat] <= topesA[mat])
                {
                GameObject act = Instantiate(objetos[random], sectC[k].GetComponent<Transform>().position, sectC[k].GetComponent<Transform>().rotation);
                if(random != 0) act.GetComponent<multAst>().mat = mat;
                cants[mat] += random;
                tope[mat] += 1;
                }
            }
            //Sector Tdn
            if(manager.riqueza[manager.sectorActual] == 10)
            {
                random = Random.Range (0, objetos.Length);
                mat = Random.Range (0, 7);
                if(cants[mat] <= topesA[mat])
                {
                GameObject act = Instantiate(objetos[random], sectC[k].GetComponent<Transform>().position, sectC[k].GetComponent<Transform>().rotation);
                if(random != 0) act.GetComponent<multAst>().mat = mat;
                cants[mat] += random;
                tope[mat] += 1;
                }
            }
        }
        // Reset before the last group.
        for(int i = 0; i < cants.Length; i++) cants[i] = 0;
        
        // The sectD pass: its low, medium and riqueza-10 branches match those of the earlier
        // groups.
        for (int l = 0; l < sectD.Length; l++)
        {
            //Sector Bajas
            if (manager.riqueza[manager.sectorActual] < 5)
            {
                int z = Random.Range(0, 100);
                if(z < 50) random = 0;
                if(z >= 50 && z < 70) random = Random.Range(1,3);
                if(z >= 70 && z < 90) random = Random.Range(2,4);
                if(z >= 90) random = Random.Range(4,5);
                mat = Random.Range (0, 7);
                // Because cants was just zeroed, the first pick of each material in this group
                // spawns whenever its cap is zero or more.
                if(cants[mat] <= topesB[mat])
                {    
                GameObject act = Instantiate(objetos[random], sectD[l].GetComponent<Transform>().position, sectD[l].GetComponent<Transform>().rotation);
                if(random != 0) act.GetComponent<multAst>().mat = mat;
                cants[mat] += random;
                tope[mat] += 1;
                }
            }
            //Sector Medias
            if(manager.riqueza[manager.sectorActual] >= 5 && manager.riqueza[manager.sectorActual] <= 6)
            {
                random = Random.Range (0, objetos.Length);
                mat = Random.Range (0, 7);
                if(cants[mat] <= topesM[mat])
                {
                GameObject act = Instantiate(objetos[random], sectD[l].GetComponent<Transform>().position, sectD[l].GetComponent<Transform>().rotation);
                if(random != 0) act.GetComponent<multAst>().mat = mat;
                cants[mat] += random;
                tope[mat] += 1;
                }
            }
            //Sector Altas
            if(manager.riqueza[manager.sectorActual] > 6 && manager.riqueza[manager.sectorActual] < 10)
            {
            }
            //Sector Tdn
            if(manager.riqueza[manager.sectorActual] == 10)
            {
                random = Random.Range (0, objetos.Length);
                mat = Random.Range (0, 7);
                if(cants[mat] <= topesA[mat])
                {
                GameObject act = Instantiate(objetos[random], sectD[l].GetComponent<Transform>().position, sectD[l].GetComponent<Transform>().rotation);
                if(random != 0) act.GetComponent<multAst>().mat = mat;
                cants[mat] += random;
                tope[mat] += 1;
                }
            }
        }
    }
}
