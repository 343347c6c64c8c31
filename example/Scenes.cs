/*
 * Holds the shared state and helpers of the scene builders. Register maps each scene name to its
 * builder in Engine.scenes. Prefabs and Splash set the static fields, and the later builders read
 * them. Every object is made through Obj, and Fill together with UI creates the missing UI
 * children by reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// What the scenes and prefabs would hold, created in code with the values their inspector would set.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// These two arrays run in parallel: entry i of preciosBase is the price of material i, so Oro
    /// costs 45.
    /// </summary>
    static readonly string[] materiales = { "Hierro", "Cobre", "Níquel", "Plata", "Oro", "Platino", "Titanio", "Cobalto", "Litio", "Cristal", "Hielo", "Uranio" };
    static readonly int[] preciosBase = { 10, 15, 20, 30, 45, 60, 40, 35, 25, 50, 12, 80 };

    static Material[] mineral, colores;
    static GameObject bala, balaEnemiga, explosion, botin, asteroide, nave;
    static GameObject[] campo;
    static manager manager;

    public static void Register()
    {
        Engine.scenes["splash"] = Splash;
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["jugador"] = Hangar;
        Engine.scenes["sectores"] = Sectores;
        Engine.scenes["tierradenadie"] = TierraDeNadie;
    }

    // ---- helpers ----

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float z = 0, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        // The parent is set before the position, so the position given is local to the parent.
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, 0, z);
        if (tag != null) go.tag = tag;
        // The object is deactivated only after it has been named, placed and tagged.
        if (!active) go.SetActive(false);
        return go;
    }

    static GameObject[] Objs(string name, int count, GameObject parent = null, bool active = true, string tag = null) =>
        Enumerable.Range(0, count).Select(i => Obj(name + i, parent, 0, 0, tag, active)).ToArray();

    static BoxCollider Box(GameObject go, float size, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(size, size, size);
        box.isTrigger = trigger;
        return box;
    }

    static Material Mat(string name, float r, float g, float b) => new Material(name, new Color(r, g, b));
    static AudioClip[] Clips(string name, int count) => Enumerable.Range(0, count).Select(i => new AudioClip(name + i)).ToArray();

    /// <summary>Points in a ring, tagged, for spawns, roaming and the like.</summary>
    static GameObject[] Ring(string name, int count, float radius, float cx, float cz, string tag = null) =>
        Enumerable.Range(0, count).Select(i => Obj(name + i, null,
            cx + radius * (float)Math.Cos(2 * Math.PI * i / count), cz + radius * (float)Math.Sin(2 * Math.PI * i / count), tag)).ToArray();

    /// <summary>Gives each empty UI field (or the named ones) a child of that name holding that component.</summary>
    static void Fill(object script, GameObject parent, params string[] names)
    {
        foreach (var f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (names.Length > 0 && !names.Contains(f.Name)) continue;
            // The cast makes the comparison use UnityEngine.Object's equality, so only empty
            // fields get a new child and a filled field is kept.
            if (IsUI(f.FieldType) && (Object)f.GetValue(script) == null) f.SetValue(script, UI(f.FieldType, f.Name, parent));
            // An array is filled only if it already exists, one element at a time, with children
            // named after the field plus the index, such as cant0.
            if (f.FieldType.IsArray && IsUI(f.FieldType.GetElementType()) && f.GetValue(script) is Array a)
                for (int i = 0; i < a.Length; i++)
                    if ((Object)a.GetValue(i) == null) a.SetValue(UI(f.FieldType.GetElementType(), f.Name + i, parent), i);
        }
    }

    static bool IsUI(Type t) => typeof(Graphic).IsAssignableFrom(t) || typeof(Selectable).IsAssignableFrom(t);

    /// <summary>
    /// AddComponent is called through reflection because the component type is known only at run
    /// time.
    /// </summary>
    static Component UI(Type t, string name, GameObject parent) =>
        (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(Obj(name, parent), null);

    /// <summary>
    /// Wiring the same control again replaces the earlier target.
    /// </summary>
    static void Wire(Selectable control, MonoBehaviour target, string method) => Host.wired[control] = (target, method);
}
