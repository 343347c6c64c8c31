/*
 * Checks spawning, loot and the cargo panel in a launched game or in the menu. Tests read spawner
 * state, count tagged objects, or build a generator by hand and let a few frames pass so its setup
 * runs. Loot tests drop items with DropLoot and move the player, so that pickup, the magnet and
 * the hold cap can be seen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Game
{
    static Inventario Hold => Get<Inventario>("Jugador");

    [Fact]
    public void FieldsFillTheirPointsWithClustersOfOneMaterial()
    {
        Launch();
        var spawner = Get<objSpawner>("Campo");
        Assert.True(spawner.tope.Sum() > 0);
        // Clusters carry no tag, so they are found among untagged objects by their multAst
        // component; each asteroid in a cluster must share its mat.
        var clusters = GameObject.FindGameObjectsWithTag("Untagged").Select(g => g.GetComponent<multAst>()).Where(m => m != null).ToList();
        Assert.NotEmpty(clusters);
        foreach (var m in clusters) Assert.All(m.asts, a => Assert.Equal(m.mat, a.mat));
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Asteroide"));
    }

    [Fact]
    public void MenuBackgroundFillsItsPoints()
    {
        ToMenu();
        var fondo = Get<randomGenV2>("Fondo");
        Assert.Contains(true, fondo.spawnCheck);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Asteroide"));
        // Every menu asteroid has vida 1.
        Assert.All(GameObject.FindGameObjectsWithTag("Asteroide"), a => Assert.Equal(1, a.GetComponent<Asteroide>().vida));
    }

    [Fact]
    public void RicherSectorsBlockFewerPoints()
    {
        Launch();
        foreach (var (wealth, min, max) in new[] { (3, 3, 5), (5, 2, 4), (9, 2, 2) })
        {
            // Wealth is set before each generator is created, so the generator's setup in the next
            // frames reads it; richer sectors fill fewer of the ten points, with wealth 3 giving 3
            // to 5 and wealth 9 exactly 2.
            Manager.riqueza[Manager.sectorActual] = wealth;
            var gen = new GameObject("gen").AddComponent<randomGenV2>();
            gen.spawns = Enumerable.Range(0, 10).Select(i => new GameObject("p" + i).transform).ToArray();
            gen.spawnCheck = new bool[10];
            gen.objetos = Get<objSpawner>("Campo").objetos;
            gen.limites = Enumerable.Repeat(-100, 7).ToArray();
            gen.cants = new int[7];
            Run("wait 0.02");
            Assert.InRange(gen.spawnCheck.Count(c => c), min, max);
        }
    }

    [Fact]
    public void WhatSpawnsOnASpawnZoneIsRemoved()
    {
        Launch();
        var cluster = Object.Instantiate(Get<objSpawner>("Campo").objetos[2], Obj("Zona Estacion").transform.position, Quaternion.identity);
        Run("wait 0.05");
        // A cluster placed on the station zone loses every asteroid; Unity's overloaded == makes
        // destroyed ones compare equal to null.
        Assert.All(cluster.GetComponent<multAst>().asts, a => Assert.True(a == null));
    }

    [Fact]
    public void ShotDownAsteroidsDropLootOfTheirMaterial()
    {
        Launch();
        var rock = GameObject.FindGameObjectsWithTag("Asteroide").First().GetComponent<Asteroide>();
        // Asteroid health is a multiple of the player's damage, from one shot's worth up to ten.
        Assert.Equal(0, rock.vida % Player.dano);
        Assert.InRange(rock.vida, Player.dano, 10 * Player.dano);
        // Kinematic keeps the rock still, and the player sits 10 units behind it on z facing +z,
        // so one shot at vida 1 destroys it.
        rock.GetComponent<Rigidbody>().isKinematic = true;
        rock.vida = 1;
        Player.transform.position = rock.transform.position - new Vector3(0, 0, 10);
        Player.transform.rotation = Quaternion.identity;
        Run("key Space", "wait 0.5");
        Assert.True(rock == null);
        var loot = GameObject.FindGameObjectsWithTag("Loot");
        Assert.NotEmpty(loot);
        // Every drop carries the rock's mat as its valor.
        Assert.All(loot, l => Assert.Equal(rock.mat, l.GetComponent<Loot>().valor));
    }

    [Fact]
    public void LootGoesIntoTheHoldUpToItsCap()
    {
        Launch();
        var at = Player.transform.position + new Vector3(0, 0, 6);
        var loot = DropLoot(at, 4);
        Run("hold W 0.8");
        Assert.True(loot == null);
        // One drop of material 4 yields 3 items, which are also counted in Manager.rec.
        Assert.Equal(3, Hold.cantidad[4]);
        Assert.Equal(3, Manager.rec);
        // 96 in slot 0 plus the 3 already held leaves room for only one more, so slot 4 reaches 4
        // and tots reaches 100.
        Hold.cantidad[0] = 96;
        Player.transform.position = at - new Vector3(0, 0, 6);
        loot = DropLoot(at, 4);
        Run("hold W 0.8", "wait 0.1");
        Assert.Equal(4, Hold.cantidad[4]);
        Assert.Equal(100, Hold.tots);
        Player.transform.position = at - new Vector3(0, 0, 6);
        loot = DropLoot(at, 4);
        Run("hold W 0.8", "wait 0.1");
        // With the hold full, the loot stays in place and is stopped.
        Assert.True(loot != null);
        Assert.True(loot.stop);
        Assert.Equal(4, Hold.cantidad[4]);
    }

    [Fact]
    public void MagnetPullsLootForItsTime()
    {
        Launch();
        // moreIman buys the magnet; the loot then moves toward the player along z for a limited
        // time and has stopped by 1.1 seconds.
        Run("click Camara B moreIman");
        var at = Player.transform.position + new Vector3(0, 0, 8);
        var loot = DropLoot(at, 2);
        Run("wait 0.5");
        Assert.False(loot.stop);
        Assert.True(loot.transform.position.z < at.z);
        Run("wait 0.6");
        Assert.True(loot.stop);
    }

    [Fact]
    public void CargoPanelBrowsesAndDiscards()
    {
        Launch();
        var info = Get<Info>("UI");
        Hold.cantidad[11] = 2;
        Run("key I");
        Assert.True(info.inv.activeSelf);
        // Browsing wraps around: back from 0 goes to 11, and forward from 11 goes to 0.
        Run("click UI lastMat");
        Assert.Equal(11, info.current);
        Run("click UI nextMat");
        Assert.Equal(0, info.current);
        // Stepping down from 0 jumps to all that is held, 2, and stepping up from there wraps to
        // 0.
        Run("click UI lastMat", "click UI cantLess");
        Assert.Equal(2, info.cantidad);
        Run("click UI cantMore");
        Assert.Equal(0, info.cantidad);
        // Discarding 1 of 2 leaves 1, sets the load bar to 0.01 and updates the slot's label.
        Run("click UI cantMore", "click UI burnMe", "click UI quemame");
        Assert.Equal(1, Hold.cantidad[11]);
        Assert.Equal(0.01f, Hold.load.fillAmount, 3);
        Assert.Equal("1", Hold.cant[11].text);
        // A second discard right away removes nothing more; stepping the amount up and then
        // changing material sets it back to 0.
        Run("click UI burnMe", "click UI quemame");
        Assert.Equal(1, Hold.cantidad[11]);
        Run("click UI cantMore", "click UI nextMat");
        Assert.Equal(0, info.cantidad);
    }
}
