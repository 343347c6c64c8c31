using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the program does, on a save file of the test's own; the engine is static, so
/// the tests run one at a time.</summary>
public abstract class Game : IDisposable
{
    protected readonly List<string> output = new List<string>();
    readonly string prefs = Path.Combine(Path.GetTempPath(), "test-" + Guid.NewGuid() + ".prefs");

    protected Game()
    {
        PlayerPrefs.path = prefs;
        Engine.output = output.Add;
        UnityEngine.Random.InitState(7);
        Host.Boot();
    }

    public void Dispose() => File.Delete(prefs);

    protected void Run(params string[] lines)
    {
        foreach (var line in lines) Host.Run(line);
    }

    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    protected static GameObject Obj(string name) => Host.Find(name);
    protected static Jugador Player => Get<Jugador>("Jugador");
    protected static manager Manager => Get<manager>("Player");
    protected static Bases Station => Get<Bases>("Camara B");

    protected void ToMenu() => Run("wait 3.2");
    protected void ToHangar() { ToMenu(); Run("click Menu NG", "wait 1"); }
    /// <summary>A new game, launched into "sectores".</summary>
    protected void Launch() { ToHangar(); Run("click Hangar jugar", "wait 1.8"); }

    /// <summary>Loot of a material, as a shot-down asteroid drops it.</summary>
    protected static Loot DropLoot(Vector3 at, int material)
    {
        var loot = Object.Instantiate(GameObject.FindGameObjectsWithTag("Asteroide")[0].GetComponent<Asteroide>().loot[0], at, Quaternion.identity);
        loot.GetComponent<Loot>().valor = material;
        return loot.GetComponent<Loot>();
    }

    /// <summary>Puts the ship at a place, as flying there would.</summary>
    protected void FlyTo(string name)
    {
        var target = Obj(name).transform.position;
        Player.transform.position = target - new Vector3(0, 0, 10);
        Player.transform.rotation = Quaternion.identity;
        Run("hold W 0.5", "wait 0.5");
    }
}
