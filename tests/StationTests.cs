/*
 * Checks station trading, pricing, repair, upgrades and missions by docking through scripted input
 * and then setting fields directly for each case. Hold is the player's inventory and Desk the
 * station object's own component, while Station is the panel the player works with. Several tests
 * compare Desk and Station, since the panel is expected to show Desk's stored prices plus the
 * player's bonus. Amounts are stepped with cantMore and cantLess, and the tests expect them kept
 * within what money, stock and hold space allow.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StationTests : Game
{
    static Inventario Hold => Get<Inventario>("Jugador");
    static BasesMain Desk => Get<BasesMain>("Estacion");

    void Dock()
    {
        Launch();
        FlyTo("Estacion");
        Run("key E");
    }

    [Fact]
    public void TradingBuysAndSellsAtTheStationsPrices()
    {
        Dock();
        Assert.True(Station.bas.activeSelf);
        var b = Station;
        var j = Player;
        // buyMe opens buying, nextMat moves to material 1, and two cantMore steps set the amount
        // to 2.
        Run("click Camara B buyMe", "click Camara B nextMat", "click Camara B cantMore", "click Camara B cantMore");
        Assert.Equal(2, b.cantidad);
        int price = b.precio[1];
        Run("click Camara B buy");
        Assert.Equal(2, Hold.cantidad[1]);
        // Starting dinero is 500, so two items at price p leave 500 - 2p; the same 2p goes to
        // monGas, and the purchase adds 10 to expEnd.
        Assert.Equal(500 - 2 * price, j.dinero);
        Assert.Equal(2 * price, Manager.monGas);
        Assert.Equal(10, j.expEnd);
        // Switching to selling on material 1 and stepping down once is expected to land on 2, all
        // that is held; selling them adds another 20 to expEnd, 30 in all.
        Run("click Camara B buyMe", "click Camara B sellMe", "click Camara B nextMat", "click Camara B cantLess");
        Assert.Equal(2, b.cantidad);
        Run("click Camara B sell");
        Assert.Equal(0, Hold.cantidad[1]);
        Assert.Equal(500 - 2 * price + 2 * b.precioV[1], j.dinero);
        Assert.Equal(30, j.expEnd);
    }

    [Fact]
    public void PricesFollowCarismaAndAmountsStayWithinMoneyStockAndHold()
    {
        Launch();
        var j = Player;
        j.carisma = 50; j.compra = 5; j.venta = 2.5f; j.bonus = 10;
        // A second station is created after carisma, compra, venta and bonus are set, so its
        // prices are rolled with those values.
        var desk = Object.Instantiate(Obj("Estacion"), new Vector3(0, 0, -200), Quaternion.identity).GetComponent<BasesMain>();
        Run("wait 0.05");
        for (int i = 0; i < 12; i++)
        {
            // precio2 is the inventory base price plus the bonus of 10; the selling price then
            // falls between 50% and 70% of it and the buying price between 70% and 120%, each
            // truncated to int.
            Assert.Equal(Hold.precio[i] + 10, desk.precio2[i]);
            Assert.InRange(desk.precioV[i], (int)(desk.precio2[i] * .5f), (int)(desk.precio2[i] * .7f));
            Assert.InRange(desk.precioC[i], (int)(desk.precio2[i] * .7f), (int)(desk.precio2[i] * 1.2f));
        }
        FlyTo("Estacion");
        Run("key E", "click Camara B buyMe");
        var b = Station;
        // Money for three items plus one: stepping down gives 3, and stepping up stays at 3.
        j.dinero = b.precio[0] * 3 + 1;
        Run("click Camara B cantLess");
        Assert.Equal(3, b.cantidad);
        Run("click Camara B cantMore");
        Assert.Equal(3, b.cantidad);
        j.dinero = 100000;
        // With 98 already held, the amount is expected to top out at 2, the room left below 100.
        Hold.cantidad[5] = 98;
        Run("wait 0.05", "click Camara B buyMe", "click Camara B buyMe", "click Camara B cantLess");
        Assert.Equal(2, b.cantidad);
        Run("click Camara B cantMore");
        Assert.Equal(2, b.cantidad);
        Run("click Camara B buyMe", "click Camara B sellMe", "click Camara B cantMore");
        Assert.Equal(0, b.cantidad);
    }

    [Fact]
    public void StoredPricesStayTheBaseOnesHoweverThePanelCloses()
    {
        Launch();
        Player.bonus = 1;
        FlyTo("Estacion");
        int stored = Desk.precioC[0];
        // Tab twice and then E close and reopen the panel by different routes; the desk's stored
        // price must stay the base one, while the panel shows it plus bonus 1.
        Run("key E", "key Tab", "key Tab", "key E");
        Assert.Equal(stored, Desk.precioC[0]);
        Assert.Equal(stored + 1, Station.precio[0]);
    }

    [Fact]
    public void RepairCostsAShareOfMoneyAndRestoresHealthInSteps()
    {
        Launch();
        var j = Player;
        j.dinero = 1000;
        j.vida = j.vidaMax * 0.75f;
        FlyTo("Estacion");
        Run("key E");
        // With dinero 1000 at three quarters health, the repair costs 100, a tenth of the money,
        // and that sum goes to monGas.
        Assert.Equal(100, Station.precioFix);
        Run("click Camara B fixMe", "wait 1");
        Assert.Equal((900, 100f), (j.dinero, Manager.monGas));
        // Health comes back in steps: one second in it is partway up and the panel is closed, and
        // seven seconds later it reaches vidaMax.
        Assert.InRange(j.vida, j.vidaMax * 0.76f, j.vidaMax * 0.99f);
        Assert.False(Station.bas.activeSelf);
        Run("wait 7");
        Assert.Equal(j.vidaMax, j.vida);
    }

    [Fact]
    public void UpgradesPayMaterialsForABonusAndRollAnew()
    {
        Dock();
        var b = Station;
        var j = Player;
        // The offer costs 6 of material 2 for damage +1; with only 5 held the first click changes
        // nothing, and with 8 it takes 6, leaving 2.
        b.upgA[0] = 6; b.upgA[1] = 2; b.upgA[2] = 1; b.upgA[3] = 2;
        Hold.cantidad[2] = 5;
        Run("click Camara B upgrA");
        Assert.Equal(5, Hold.cantidad[2]);
        Hold.cantidad[2] = 8;
        int damage = j.dano;
        Run("click Camara B upgrA");
        Assert.Equal(damage + 1, j.dano);
        Assert.Equal(2, Hold.cantidad[2]);
        // After paying, the offer is rolled anew from Desk.A, with a cost from 5 to 19.
        Assert.Equal(Desk.A, b.upgA);
        Assert.InRange(b.upgA[0], 5, 19);
        // Two offers costing 5 each are paid from the 10 held; B is expected to add 20 to vidaMax
        // and C to add 2 to tope.
        b.upgB = new[] { 5, 2, 2, 0 }; b.upgC = new[] { 5, 2, 2, 3 };
        Hold.cantidad[2] = 10;
        float vidaMax = j.vidaMax, tope = Hold.tope;
        Run("click Camara B upgrB", "click Camara B upgrC");
        Assert.Equal((vidaMax + 20, tope + 2), (j.vidaMax, Hold.tope));
    }

    [Fact]
    public void MissionsProgressOnTheAcceptedMissionAndPayOut()
    {
        Dock();
        var b = Station;
        var desk = Desk;
        desk.accion = 1; desk.objeto = 4; desk.cantidadAccion = 3; desk.reward = 7; desk.cantidadReward = 2;
        // Claiming before any mission is accepted pays nothing: qCom stays 0 and dinero stays 500.
        Run("key E", "key E", "click Camara B Reclama");
        Assert.Equal((0, 500), (Manager.qCom, Player.dinero));
        int left = desk.cantidadMisiones;
        Run("click Camara B getMe");
        Assert.Equal(1, Manager.qAcc);
        Assert.Equal(left - 1, desk.cantidadMisiones);
        // The desk fields are rewritten after acceptance, yet the accepted mission keeps its own
        // terms and still needs 3 of material 4.
        desk.accion = 0; desk.objeto = 12;
        Run("key E");
        Assert.Equal(0, b.accionN);
        // DropLoot puts three of material 4 beside the player; picking them up counts as progress
        // 3 of 3, which makes the mission ready.
        DropLoot(Player.transform.position, 4);
        Run("wait 0.1");
        Assert.Equal(3, b.avance);
        Assert.True(b.redy);
        int money = Player.dinero;
        Run("click Camara B Reclama");
        Assert.Equal(1, Manager.qCom);
        // Claiming removes the 3 collected items and pays 2 of material 7 plus money.
        Assert.Equal(0, Hold.cantidad[4]);
        Assert.Equal(2, Hold.cantidad[7]);
        Assert.True(Player.dinero > money);
    }

    [Fact]
    public void KillMissionsCountKillsAndTakeNoMaterials()
    {
        Dock();
        var b = Station;
        var desk = Desk;
        // This mission needs one kill; the desk is rewritten afterwards, so only the accepted
        // terms apply.
        desk.accion = 0; desk.objeto = 12; desk.cantidadAccion = 1; desk.reward = 3; desk.cantidadReward = 1;
        Run("key E", "key E", "click Camara B getMe");
        desk.accion = 1; desk.objeto = 5;
        Run("key E");
        Hold.cantidad[5] = 4;
        // Setting an enemy's vida to 0 is expected to count as a kill within the next frames.
        GameObject.FindGameObjectsWithTag("Enemigo").First().GetComponent<Enemigo>().vida = 0;
        Run("wait 0.05");
        Assert.Equal(1, b.avance);
        Run("click Camara B Reclama");
        // A kill mission leaves material 5 alone; the reward adds one of material 3.
        Assert.Equal(4, Hold.cantidad[5]);
        Assert.Equal(1, Hold.cantidad[3]);
    }

    [Fact]
    public void TheStationsMissionsRunOut()
    {
        Dock();
        var desk = Desk;
        // Twelve rounds of accept and reopen use up every mission, leaving cantidadMisiones at -1
        // and the fixed panel text; a further accept changes nothing.
        for (int i = 0; i < 12; i++) Run("click Camara B getMe", "key E");
        Assert.Equal(-1, desk.cantidadMisiones);
        Assert.Equal("Ya no hay mas misiones disponibles!", Station.quest.text);
        int accepted = (int)Manager.qAcc;
        Run("click Camara B getMe");
        Assert.Equal(accepted, Manager.qAcc);
    }
}
