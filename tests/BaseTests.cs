/*
 * Drives the enemy and solarium bases through scripted input on a freshly launched game and checks
 * spawning, raid odds, payouts and penalties. Each test sets fields on the player and on the
 * manager held by "Player" directly to force a case, such as high or low tenacidad to make a raid
 * succeed or fail. It then flies to a base and presses E to open that base's panel on "Camara B".
 * Buttons are pressed through Run as "click object button" lines, and results are read back from
 * the panel texts and the manager's counters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BaseTests : Game
{
    /// <summary>
    /// The player's inventory; tots is read after a raid to check that items reached the hold.
    /// </summary>
    static Inventario Hold => Get<Inventario>("Jugador");

    [Fact]
    public void EnemyBaseSpawnsUpToTheSectorsDifficulty()
    {
        Launch();
        // With difficulty 1 in the current sector, exactly two ships are expected after 40
        // seconds, and the manager's eneAct count must match the Enemigo-tagged objects in the
        // scene.
        Manager.dificultades[Manager.sectorActual] = 1;
        Run("wait 40");
        Assert.Equal(2, Manager.eneAct);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemigo").Length);
    }

    [Fact]
    public void EnemyBaseRaidShowsItsChanceAndPaysOnSuccess()
    {
        Launch();
        // Tenacidad 200 makes the raid succeed; the failing test below uses -100.
        Player.tenacidad = 200;
        FlyTo("Base Enemiga");
        // Being in range of the base already hides the main UI, before E opens the panel.
        Assert.False(Manager.UI.activeSelf);
        Run("key E");
        var b = Station;
        Assert.True(b.enemiga.activeSelf);
        var raid = Get<baseEnemiga>("Base Enemiga");
        // The label is prob followed directly by "%", with no space, unlike the solarium label's "
        // %".
        Assert.Equal(raid.prob + "%", b.chance.text);
        int money = Player.dinero;
        float exp = Player.expEnd;
        Run("click Camara B raidEnemigo");
        Assert.True(b.welp.activeSelf);
        Assert.StartsWith("Conseguiste", b.welpText.text);
        // The fourth space-separated word of the message is the experience gained. If it is 25,
        // expEnd must go from exp to exp + 25.
        Assert.Equal(exp + int.Parse(b.welpText.text.Split(' ')[3]), Player.expEnd);
        // A successful raid pays 100 to 999 credits and puts 1 to 8 items in the hold.
        Assert.InRange(Player.dinero - money, 100, 999);
        Assert.InRange(Hold.tots, 1, 8);
        Run("click Camara B exitEnemiga");
        Assert.False(b.enemiga.activeSelf);
    }

    [Fact]
    public void FailedRaidHurtsAndCallsAnEnemy()
    {
        Launch();
        Player.tenacidad = -100;
        FlyTo("Base Enemiga");
        Run("key E");
        float health = Player.vida, carisma = Player.carisma;
        Run("click Camara B raidEnemigo");
        Assert.Equal("corre.", Station.welpText.text);
        // Failure costs health but must leave at least 10, and it costs exactly one point of
        // carisma.
        Assert.True(Player.vida < health && Player.vida >= 10);
        Assert.Equal(carisma - 1, Player.carisma);
        int active = Manager.eneAct;
        // 5.1 seconds after the failed raid, one more enemy must be active.
        Run("wait 5.1");
        Assert.Equal(active + 1, Manager.eneAct);
        // With health already below the floor of 10, another failed raid must leave it at 5.
        Player.vida = 5;
        Run("click Camara B raidEnemigo");
        Assert.Equal(5f, Player.vida);
    }

    [Fact]
    public void RaidChanceFallsWithDifficulty()
    {
        Launch();
        var raid = Get<baseEnemiga>("Base Enemiga");
        Player.tenacidad = 50;
        // sec is fixed at 10 and tenacidad at 50, so only the difficulty changes between cases.
        raid.sec = 10;
        // Expected chances are 40 at difficulty 4, 32 at both 5 and 6, and 40 / 1.5 ≈ 26.667 at 7,
        // compared to three decimals.
        foreach (var (difficulty, chance) in new[] { (4, 40f), (5, 32f), (6, 32f), (7, 40 / 1.5f) })
        {
            Manager.dificultades[raid.nivel] = difficulty;
            // A short wait gives the base a frame to recompute prob for the new difficulty.
            Run("wait 0.02");
            Assert.Equal(chance, raid.prob, 3);
        }
    }

    [Fact]
    public void HomeSolariumBaseOpensItsOwnPanel()
    {
        Launch();
        FlyTo("Base Solarium");
        Run("key E");
        // With the default home, this base opens solBase rather than sol, titled with the home
        // sector's display name.
        Assert.True(Station.solBase.activeSelf);
        Assert.False(Station.sol.activeSelf);
        Assert.Equal("Sector " + Manager.nombresDisplay[Manager.home], Station.sectorBase.text);
    }

    [Fact]
    public void SolariumBaseDepositsSellsAndIsRaided()
    {
        Launch();
        var j = Player;
        // Home 0 makes the current sector foreign, so the ordinary sol panel opens instead.
        Manager.home = 0;
        int sector = Manager.sectorActual;
        // Stock 40 of 50 puts the price in the 5000 to 9999 band checked below.
        Manager.solarium[sector] = 40; Manager.solariumTop[sector] = 50;
        j.solarium = 1;
        j.tenacidad = 500;
        j.dinero = 30000;
        FlyTo("Base Solarium");
        Run("key E");
        var b = Station;
        Assert.True(b.sol.activeSelf);
        Assert.Equal("Solarium: \n40/50", b.solarium.text);
        Assert.InRange(Get<baseSol>("Base Solarium").precio, 5000, 9999);
        Assert.Equal((int)Get<baseSol>("Base Solarium").prob + " %", b.probSun.text);
        float exp = j.expEnd;
        // Depositing moves the one carried unit into the sector (player 1 to 0, sector 40 to 41),
        // adds experience and raises money from 30000 into 31000 to 35000.
        Run("click Camara B depositSol", "click Camara B depositar");
        Assert.Equal((0, 41), (j.solarium, Manager.solarium[sector]));
        Assert.True(j.expEnd > exp);
        Assert.StartsWith("Has conseguido", b.mensajeText.text);
        Assert.InRange(j.dinero, 31000, 35000);
        Run("click Camara B OkBye", "key E", "key E", "click Camara B comprarSol", "click Camara B BuySun");
        Assert.Equal(1, j.solarium);
        Assert.StartsWith("Compraste", b.mensajeText.text);
        // The price paid is recorded in the manager's monGas.
        Assert.Equal(Get<baseSol>("Base Solarium").precio, Manager.monGas);
        Run("key E", "key E", "click Camara B raidSolPre");
        Assert.Equal("¿Deseas intentar atacar el sol del sector " + sector + "?", b.textoRaid.text);
        exp = j.expEnd;
        Run("click Camara B raidSol");
        // With tenacidad 500 the raid succeeds and takes a unit back: player 1 to 2, sector 41 to
        // 40.
        Assert.Equal((2, 40), (j.solarium, Manager.solarium[sector]));
        Assert.True(j.expEnd > exp);
    }

    [Fact]
    public void CaughtRaidingSolariumSetsABounty()
    {
        Launch();
        Manager.home = 0;
        Player.tenacidad = -500;
        FlyTo("Base Solarium");
        int friends = Manager.amistad[Manager.sectorActual];
        Run("key E", "click Camara B raidSolPre", "click Camara B raidSol");
        // Being caught sets the manager's fuckedUp flag and lowers that sector's amistad by 10.
        Assert.True(Manager.fuckedUp);
        Assert.Equal(friends - 10, Manager.amistad[Manager.sectorActual]);
        Assert.StartsWith("Te han encontrado", Station.mensajeText.text);
    }

    [Fact]
    public void SolariumPriceBandFollowsTheStock()
    {
        Launch();
        Manager.home = 0;
        var sol = Get<baseSol>("Base Solarium");
        FlyTo("Base Solarium");
        // Price bands by stock out of 50: 40 gives 5000 to 10000, 30 gives 10000 to 15000, 15
        // gives 15000 to 20000, and 5 gives a price of 0 with buying disabled. The buy button is
        // interactable exactly when max is above 0.
        foreach (var (stock, min, max) in new[] { (40, 5000, 10000), (30, 10000, 15000), (15, 15000, 20000), (5, 0, 0) })
        {
            Manager.solarium[Manager.sectorActual] = stock;
            Manager.solariumTop[Manager.sectorActual] = 50;
            Run("key E");
            Assert.InRange(sol.precio, min, max);
            Assert.Equal(max > 0, Station.comprameSol.interactable);
        }
    }
}
