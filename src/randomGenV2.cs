/*
 * Places random objects on a scene's spawn points at Start, with density set by cuant, which is
 * the sector's riqueza in game or 2 to 9 in the menu. It marks a share of the points as taken,
 * raises each material limit, and then fills the remaining slots under those limits.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class randomGenV2 : MonoBehaviour
{
    public bool menu;

    public Transform[] spawns;
    public bool[] spawnCheck;
    public GameObject[] objetos;
    public manager manager;
    public int[] limites, cants;

    void Start()
    {
        int op = 0, cuant;
        if(!menu)
        {
            manager = GameObject.Find("Player").GetComponent<manager>();
            cuant = manager.riqueza[manager.sectorActual];
        }
        else
            cuant = Random.Range(2, 10);
        if(cuant < 4)
            op = Random.Range((int)(spawnCheck.Length * 0.3f), (int)(spawnCheck.Length * 0.6f));
        if(cuant >= 4 && cuant < 8)
            op = Random.Range((int)(spawnCheck.Length * 0.2f), (int)(spawnCheck.Length * 0.5f));
        if(cuant >= 8)
            op = Random.Range((int)(spawnCheck.Length * 0.2f), (int)(spawnCheck.Length * 0.3f));

        for(int i = 0; i < op; i++)
        {
            int randy = Random.Range(0, spawnCheck.Length);
            // spawns and spawnCheck must be the same length, because the retry draws from
            // spawns.Length.
            while(spawnCheck[randy])
                randy = Random.Range(0, spawns.Length);
            spawnCheck[randy] = true;
        }
        for(int i = 0; i < limites.Length; i++)
            limites[i] += Random.Range(0, 2) * cuant;

        for (int i = op; i < spawns.Length; i++)
        {
            int rand = Random.Range(0, spawns.Length);
            // Looks for a free point again; the loop starts at op, so one is always left.
            while (spawnCheck[rand])
                rand = Random.Range(0, spawns.Length);
            // op is reused here as the object index. The loop has already read its start value, so
            // this does not change the number of passes.
            op = Random.Range(0, objetos.Length);
            int mat = Random.Range(0, 7);
            if (cants[mat] < limites[mat])
            {
                spawnCheck[rand] = true;
                GameObject act = Instantiate(objetos[op], spawns[rand].GetComponent<Transform>().position, spawns[rand].GetComponent<Transform>().rotation);
                if(op != 0) act.GetComponent<multAst>().mat = mat;
                cants[mat] += op;
            }
        }
    }
}
