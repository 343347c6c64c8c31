/*
 * Toggles the player menu with the abrir key, except while the pause menu's es flag is set.
 * Opening calls cierra on Bases, hides manager.UI and always starts on the inventory tab; closing
 * restores manager.UI. The three tab methods keep one of inv, skills and stats shown, disable that
 * tab's button and clear the other tabs' flags and panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMenus : MonoBehaviour {
	public manager manager;

    public KeyCode abrir;

    public bool sk, st, iv;
    public bool open;
    public GameObject skills, stats, inv, todo;
    public Button s, q, i;

    void Update()
    {
        if(Input.GetKeyUp(abrir) && !manager.camaraB.GetComponent<pasuMenu>().es)
        {
            if(!open)
            {
                manager.camaraB.GetComponent<Bases>().cierra();
                manager.UI.SetActive(false);
                s.interactable = true;
                q.interactable = true;
                // The inventory button starts disabled because inventory is the tab shown on open.
                i.interactable = false;
                skills.SetActive(false);
                stats.SetActive(false);
                sk = false;
                st = false;
                todo.SetActive(true);
                inv.SetActive(true);
                open = true;
                iv = true;
            }
            else
            {
                manager.UI.SetActive(true);
                todo.SetActive(false);
                open = false;
            }
        }
    }

    /// <summary>
    /// Does the same as the key's close branch, and pasuMenu calls it when pausing. The tab flags
    /// stay as they are until the next open resets them.
    /// </summary>
    public void Salir()
    {
        manager.UI.SetActive(true);
        todo.SetActive(false);
        open = false;
    }

    public void Inventario()
    {
        if(sk)
        {
            skills.SetActive(false);
            sk = false;
            s.interactable = true;
        }
        if(st)
        {
            stats.SetActive(false);
            st = false;
            q.interactable = true;
        }
        inv.SetActive(true);
        iv = true;
        i.interactable = false;

    }

    public void Skills()
    {
        if(iv)
        {
            inv.SetActive(false);
            iv = false;
            i.interactable = true;
        }
        if(st)
        {
            stats.SetActive(false);
            st = false;
            q.interactable = true;
        }
        skills.SetActive(true);
        sk = true;
        s.interactable = false;
    }

    /// <summary>
    /// This tab shows the stats panel, using the q button and the st flag.
    /// </summary>
    public void Quests()
    {
        if(sk)
        {
            skills.SetActive(false);
            sk = false;
            s.interactable = true;
        }
        if(iv)
        {
            inv.SetActive(false);
            iv = false;
            i.interactable = true;
        }
        stats.SetActive(true);
        st = true;
        q.interactable = false;
    }

}
