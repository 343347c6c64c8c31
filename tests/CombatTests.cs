/*
 * Checks enemy ships and the player's combat life cycle on a launched game: roaming, turning
 * hostile when shot, fleeing to heal, dying with loot and experience, levelling, and the repair or
 * new-ship choices after death. Enemies are found by the Enemigo tag and set up by writing their
 * speed, position or health directly. Time is then advanced with wait lines, and the checks read
 * the player's fields together with manager counters such as eneAct, enem and amistad.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : Game
{
    /// <summary>
    /// Takes whichever Enemigo-tagged object comes first; First throws if there is none.
    /// </summary>
    static Enemigo FirstEnemy() => GameObject.FindGameObjectsWithTag("Enemigo").First().GetComponent<Enemigo>();

    [Fact]
    public void EnemyBaseSpawnsShipsThatRoam()
    {
        Launch();
        Assert.True(Manager.eneAct >= 1);
        var e = FirstEnemy();
        var start = e.transform.position;
        Run("wait 2");
        Assert.True(e.agent.hasPath);
        // The roaming destination must be one of the Nada-tagged points, matched within 0.01
        // units, and the ship must have covered more than 3 units in 2 seconds.
        Assert.Contains(GameObject.FindGameObjectsWithTag("Nada"), p => Vector3.Distance(p.transform.position, e.agent.destination) < 0.01f);
        Assert.True(Vector3.Distance(start, e.transform.position) > 3);
    }

    [Fact]
    public void ShotShipsTurnHostileChaseAndShoot()
    {
        Launch();
        var e = FirstEnemy();
        // Speed 0 holds the ship still so a shot from 6 units in front of it lands.
        e.agent.speed = 0;
        e.transform.position = new Vector3(30, 0, -30);
        Player.transform.position = e.transform.position + new Vector3(0, 0, -6);
        Player.transform.rotation = Quaternion.LookRotation(e.transform.position - Player.transform.position);
        int friendship = e.amistad;
        Run("key Space", "wait 0.5");
        // A hit costs 20 amistad, and the ship turns hostile exactly when the old value was under
        // 70. For example, 80 drops to 60 and the ship stays friendly.
        Assert.Equal(friendship - 20, e.amistad);
        Assert.Equal(friendship < 70, e.esEnemigo);
        // At amistad 30 and 28 units away, the ship must be hostile within 8 seconds and must have
        // damaged the player.
        e.amistad = 30;
        e.agent.speed = 5;
        Player.transform.position = e.transform.position + new Vector3(0, 0, 28);
        float health = Player.vida;
        Run("wait 8");
        Assert.True(e.esEnemigo);
        Assert.True(Player.vida < health);
    }

    [Fact]
    public void WoundedShipsFleeAndHeal()
    {
        Launch();
        var e = FirstEnemy();
        // Health 1 sends the ship to exactly one run-tagged refuge. Placed 2 units from it, the
        // ship must be back to vidaMax after 15 seconds.
        e.vida = 1;
        Run("wait 0.1");
        var refuge = GameObject.FindGameObjectsWithTag("run").Single(p => Vector3.Distance(p.transform.position, e.agent.destination) < 0.01f);
        e.transform.position = refuge.transform.position + new Vector3(0, 0, 2);
        Run("wait 15");
        Assert.Equal(e.vidaMax, e.vida);
    }

    [Fact]
    public void KilledShipsDropLootAndCount()
    {
        Launch();
        Run("wait 0.5");
        var e = FirstEnemy();
        // Friendship is read for the ship's tempSect, the sector the kill is charged to.
        int active = Manager.eneAct, friends = Manager.amistad[e.tempSect];
        float exp = Player.expEnd;
        e.vida = 0;
        Run("wait 0.05");
        // The ship must be destroyed, so it compares equal to null, while its exp is still read
        // below.
        Assert.True(e == null);
        Assert.NotNull(GameObject.Find("Botin(Clone)"));
        // The kill adds 1 to enem and the ship's exp to expEnd, and it lowers that sector's
        // amistad and eneAct by 1 each.
        Assert.Equal(1, Manager.enem);
        Assert.Equal(exp + e.exp, Player.expEnd);
        Assert.Equal(friends - 1, Manager.amistad[e.tempSect]);
        Assert.Equal(active - 1, Manager.eneAct);
        // Thirty ships spawn at sector level 17 in a line south from z -300. Each must have exp of
        // at least 10 * (1 + (nivel - player level) / 10) with integer division. For example,
        // level 17 against player level 0 needs 10 * (1 + 1) = 20.
        Manager.niveles[Manager.sectorActual] = 17;
        var prefab = Get<baseEnemiga>("Base Enemiga").enemigoInsantiate;
        var ships = Enumerable.Range(0, 30).Select(i => Object.Instantiate(prefab, new Vector3(0, 0, -300 - 10 * i), Quaternion.identity).GetComponent<Enemigo>()).ToList();
        Run("wait 0.05");
        Assert.All(ships, s => Assert.True(s.exp >= 10 * (1 + (s.nivel - (int)Player.nivel) / 10)));
    }

    [Fact]
    public void MenuShipsWander()
    {
        ToMenu();
        // A ship on the menu scene must move more than 5 units in 2 seconds.
        var ship = Get<Enemigo>("Nave Menu0");
        var start = ship.transform.position;
        Run("wait 2");
        Assert.True(Vector3.Distance(start, ship.transform.position) > 5);
    }

    [Fact]
    public void ExperienceEasesInAndLevelsUpOnce()
    {
        Launch();
        var j = Player;
        // exp eases toward the target expEnd of 150: part-way after 1 second and exactly there
        // after 5.
        j.carisma = 50;
        j.expEnd = 150;
        Run("wait 1");
        Assert.InRange(j.exp, 1, 149);
        Run("wait 4");
        Assert.Equal(150, j.exp);
        // Reaching 150 gives exactly one level: level 1, points 5 + 1 = 6, and expMax 200. With
        // carisma 50 the trade values are expected to be 5, 2.5 and 10.
        Assert.Equal((1f, 6, 200f), (j.nivel, j.puntos, j.expMax));
        Assert.Equal((5f, 2.5f, 10f), (j.compra, j.venta, j.bonus));
        // expShow must equal exp minus expLast and lie between 0 and 50.
        Assert.Equal(j.exp - j.expLast, j.expShow);
        Assert.InRange(j.expShow, 0, 50);
    }

    [Fact]
    public void DeathShowsTheRunAndRepairsAtHomeForEverything()
    {
        Launch();
        var j = Player;
        // Seven of item 3 in the hold, which the full repair must clear.
        j.GetComponent<Inventario>().cantidad[3] = 7;
        j.vida = 0;
        Run("wait 0.05");
        Assert.True(j.ded.activeSelf);
        Assert.False(j.canMove);
        Assert.StartsWith("Enemigos derrotados: 0", j.retire.text);
        // At level 0 both repairs cost 500 Cr, and the full repair shows [3]; after one repair
        // left is 2.
        Assert.Equal("500 Cr", j.precioLvl.text);
        Assert.Equal("500 Cr [3]", j.precioAll.text);
        Run("set allTog 1");
        Assert.True(j.doMePls.interactable);
        Run("click Jugador repairDead", "wait 6");
        // The repair spends all 500 starting credits, restores vidaMax and returns the ship to the
        // home sector, where eneAct matches the tagged ships.
        Assert.Equal((0, 2), (j.dinero, j.left));
        Assert.Equal(j.vidaMax, j.vida);
        Assert.Equal(0, j.GetComponent<Inventario>().cantidad[3]);
        Assert.False(j.ded.activeSelf);
        Assert.Equal(1, Manager.cantFixes);
        Assert.Equal(Manager.home, Manager.sectorActual);
        Assert.Equal(GameObject.FindGameObjectsWithTag("Enemigo").Length, Manager.eneAct);
    }

    [Fact]
    public void DeathRepairPricesFollowLevelAndMoney()
    {
        Launch();
        var j = Player;
        // Level 3 prices the level repair at 1500 Cr. Each case sets vida to 0 again so the death
        // panel is rebuilt with the new money: 1400 cannot afford it and 1500 can.
        j.nivel = 3;
        j.dinero = 1400;
        j.vida = 0;
        Run("wait 0.05");
        Assert.Equal("1500 Cr", j.precioLvl.text);
        Assert.False(j.lvlTog.interactable);
        j.dinero = 1500;
        j.vida = 0;
        Run("wait 0.05");
        Assert.True(j.lvlTog.interactable);
        j.dinero = 50;
        j.vida = 0;
        Run("wait 0.05");
        // With 50 credits the full repair reads 100 Cr [3] and stays unaffordable.
        Assert.Equal("100 Cr [3]", j.precioAll.text);
        Assert.False(j.allTog.interactable);
    }

    [Fact]
    public void NewShipCarriesMoneyAndExtraPoints()
    {
        Launch();
        var j = Player;
        j.nivel = 2;
        j.dinero = 1000;
        // Three skills are bought at level 2 with 1000 credits. After death, one returned point
        // shows as "2 x 500 Cr", and the new ship launches with 500 credits and 7 points.
        Run("click Camara B moreDMG", "click Camara B moreHP", "click Camara B moreMov");
        j.vida = 0;
        Run("wait 0.05", "set SPTog 1", "set returnSPCount 1");
        Assert.Equal("Extra SP: 2 x 500 Cr", j.SPReturn.text);
        Run("click Jugador newShip", "wait 1");
        Assert.Equal("jugador", Engine.activeScene);
        var n = Get<Nave2>("Hangar");
        // The parts are captured in the hangar so the launched ship's vidaMax and dano can be
        // compared with their hp and dmg sums.
        var parts = new[] { n.piezasVid[n.vid], n.piezasAla[n.ala], n.piezasCanon[n.canon], n.piezasThr[n.thr], n.piezasDet[n.det] }.Select(p => p.GetComponent<Pieza>()).ToList();
        Run("click Hangar jugar", "wait 1.8");
        Assert.Equal((500, 7), (j.dinero, j.puntos));
        Assert.Equal((parts.Sum(p => p.hp), parts.Sum(p => p.dmg)), (j.vidaMax, j.dano));
        Assert.False(Station.enBase);
        j.expEnd = 250;
        // A later new game from the menu is expected to start again at 500 credits, 5 points and
        // level 0.
        Run("wait 4", "key Escape", "click Player gobacko", "wait 1.1", "click Menu NG", "wait 1", "click Hangar jugar", "wait 4");
        Assert.Equal((500, 5, 0f), (j.dinero, j.puntos, j.nivel));
    }
}
