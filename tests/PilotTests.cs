/*
 * Checks the pilot's skill screen, the player menu tabs and the radar on a launched game. Skills
 * are bought by clicking the "more" buttons on Camara B, one point each from the five a new pilot
 * has. Results are read back from the player, the inventory's tope and the Character labels.
 */
using UnityEngine;
using Xunit;

public class PilotTests : Game
{
    static Character Skills => Get<Character>("Camara B");

    [Fact]
    public void SkillPointsBuyStatsWithinCapsAndRedoRefundsThem()
    {
        Launch();
        var j = Player;
        var c = Skills;
        Run("key C");
        Assert.True(c.personaje.activeSelf);
        float damage = j.dano, tope = Get<Inventario>("Jugador").tope, vidaMax = j.vidaMax;
        // Five buys use all five points: dano +1, tope +5, vidaMax +10, tenacidad 2 and carisma 1.
        Run("click Camara B moreDMG", "click Camara B moreInv", "click Camara B moreHP", "click Camara B moreTen", "click Camara B moreCar");
        Assert.Equal(0, j.puntos);
        Assert.Equal((damage + 1, tope + 5, vidaMax + 10, 2f, 1f), (j.dano, Get<Inventario>("Jugador").tope, j.vidaMax, j.tenacidad, j.carisma));
        // With no points left, moreMov changes nothing and the label reads 0.
        Run("click Camara B moreMov");
        Assert.Equal(0, c.movimiento);
        Assert.Equal("0", c.points.text);
        // redo refunds all five points and restores every stat.
        Run("click Camara B redo");
        Assert.Equal(5, j.puntos);
        Assert.Equal((damage, tope, vidaMax, 0f, 0f), (j.dano, Get<Inventario>("Jugador").tope, j.vidaMax, j.tenacidad, j.carisma));
        j.puntos = 9;
        // From 9 points, radar stops at 3 and boost at 1, so only 4 are spent, and radar 3 reads
        // 20 m.
        for (int i = 0; i < 5; i++) Run("click Camara B moreRad", "click Camara B moreBoost");
        Assert.Equal((3, 1, 5), (c.radar, c.boost, j.puntos));
        Assert.Contains("Rango radar: 20 m", c.der.text);
        Run("key C");
        Assert.False(c.personaje.activeSelf);
    }

    [Fact]
    public void PlayerMenuOpensOnTheHoldAndSwitchesTabs()
    {
        Launch();
        FlyTo("Estacion");
        Run("key E");
        var m = Get<PlayerMenus>("Camara B");
        Run("key Tab");
        // Tab opens the inventory tab, hides the main UI and base panel, and disables i, the
        // button of the open tab.
        Assert.True(m.todo.activeSelf && m.inv.activeSelf);
        Assert.False(Manager.UI.activeSelf);
        Assert.False(Station.bas.activeSelf);
        Assert.False(m.i.interactable);
        Run("click Camara B Skills");
        Assert.True(m.skills.activeSelf);
        Assert.False(m.inv.activeSelf);
        // Quests shows the stats panel; a second Tab closes the menu and brings the UI back.
        Run("click Camara B Quests");
        Assert.True(m.stats.activeSelf);
        Assert.False(m.skills.activeSelf);
        Run("key Tab");
        Assert.False(m.todo.activeSelf);
        Assert.True(Manager.UI.activeSelf);
    }

    [Fact]
    public void RadarShowsOnceBoughtAndItsCameraRisesWithRange()
    {
        Launch();
        var j = Player;
        Assert.False(j.rad.activeSelf);
        Run("click Camara B moreRad", "click Camara B moreRad");
        Assert.True(j.rad.activeSelf);
        // Two radar points show the radar, with its camera at height 30 above the ship's x.
        Assert.Equal(30f, Manager.camRad.transform.position.y);
        Assert.Equal(j.transform.position.x, Manager.camRad.transform.position.x);
    }
}
