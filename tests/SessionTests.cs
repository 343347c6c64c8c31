/*
 * Drives the game through scripted input to check pausing, settings, saving, scene changes and the
 * sector-zero gate and compass. Each test starts from Launch, ToMenu or ToHangar and then feeds
 * Run steps in order. The "wait" steps let timed effects such as scene loads, quitting and travel
 * finish before the asserts read state. Pause, Manager, Player and Station are shared lookups, so
 * a value read before a scene change may need fetching again, as the continue test does with
 * Player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SessionTests : Game
{
    /// <summary>
    /// Fetched anew on every access, so it follows whichever "Camara B" object the current scene
    /// holds.
    /// </summary>
    static pasuMenu Pause => Get<pasuMenu>("Camara B");

    void ToSectorZero()
    {
        Launch();
        FlyTo("Portal");
        // The 1.2 second wait after E covers the travel delay, so the next scene is active before
        // anything reads it.
        Run("key E", "wait 1.2");
    }

    [Fact]
    public void PauseStopsTimeAndClosesPanels()
    {
        Launch();
        FlyTo("Estacion");
        // E docks at the station first, so the test can check that pausing hides the station panel
        // as well as the game UI.
        Run("key E", "key Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Pause.pause.activeSelf);
        Assert.False(Station.bas.activeSelf);
        Assert.False(Manager.UI.activeSelf);
        var at = Player.transform.position;
        // With timeScale at 0, holding W for a second must leave the position exactly unchanged.
        Run("hold W 1");
        Assert.Equal(at, Player.transform.position);
        // Opening options and then the Exs panel is expected to swap them, leaving only ex
        // visible; the later Escape must close that panel too.
        Run("click Camara B Opt", "click Camara B Exs");
        Assert.False(Pause.opt.activeSelf);
        Assert.True(Pause.ex.activeSelf);
        Run("key Escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Pause.pause.activeSelf || Pause.ex.activeSelf);
        Assert.True(Manager.UI.activeSelf);
    }

    [Fact]
    public void PauseMenuSettingsTakeEffect()
    {
        Launch();
        Run("key Escape", "click Camara B Opt");
        // Five resolution entries are expected, with index 3 preselected; choosing index 0 then
        // gives a screen 1280 wide.
        Assert.Equal(5, Pause.res.options.Count);
        Assert.Equal(3, Pause.res.value);
        Run("set res 0", "set star 0", "set Pantalla 0", "set Calidad 1", "set mus 0.4");
        Assert.Equal(1280, Screen.currentResolution.width);
        Assert.Same(Manager.nostar, RenderSettings.skybox);
        Assert.False(Screen.fullScreen);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        // A music setting of 0.4 is expected to put the player's audio source at 0.2, half the
        // slider value, to three decimals.
        Assert.Equal(0.2f, Get<AudioSource>("Player").volume, 3);
    }

    [Fact]
    public void SaveAndQuitWritesTheSaveAndStops()
    {
        Launch();
        Player.dinero = 777;
        // Saving writes dinero and the guarda flag at once, but the quit request comes later: it
        // is false right after the click and true half a second on.
        Run("click Camara B salte");
        Assert.Equal(777, PlayerPrefs.GetInt("dinero"));
        Assert.Equal(1, PlayerPrefs.GetInt("guarda"));
        Assert.False(Application.quitRequested);
        Run("wait 0.5");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void BackToTheMenuSavesExceptFromTheHangar()
    {
        ToHangar();
        // Leaving from the hangar must not save, so guarda stays 0; the same action from the
        // station pause menu below sets it to 1 before the scene change.
        Run("click Player gobacko", "wait 1.1");
        Assert.Equal("Menu", Engine.activeScene);
        Assert.Equal(0, PlayerPrefs.GetInt("guarda"));
        Run("click Menu NG", "wait 1", "click Hangar jugar", "wait 1.8");
        FlyTo("Estacion");
        Run("key Escape", "click Player gobacko");
        Assert.Equal(1, PlayerPrefs.GetInt("guarda"));
        Run("wait 1.1");
        Assert.Equal("Menu", Engine.activeScene);
        // After the return to the menu, the player and camera are inactive and time runs again,
        // even though the pause menu was open.
        Assert.False(Player.gameObject.activeSelf || Obj("Camara B").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Run("click Menu CN", "wait 1.5");
        // Continuing must start unpaused and outside a base, whatever state was saved.
        Assert.False(Pause.es || Station.enBase);
    }

    [Fact]
    public void ContinueRestoresTheSavedGameInTheNextRun()
    {
        ToMenu();
        // With no save yet, the continue button is disabled.
        Assert.False(Get<mainMenu>("Menu").cargar.interactable);
        Run("click Menu NG", "wait 1", "click Hangar jugar", "wait 1.8", "click Camara B moreRad", "click Camara B moreDMG");
        var j = Player;
        j.GetComponent<Inventario>().cantidad[6] = 9;
        j.dinero = 1234; j.nivel = 3; j.exp = 40; j.expMax = 400;
        var build = new[] { Manager.vidr, Manager.al, Manager.cano, Manager.thru, Manager.deta, Manager.mainCol };
        int home = Manager.home;
        // Saves, then Host.Boot starts a fresh run, so only what was stored survives into the
        // checks below.
        Run("click Camara B salte", "wait 0.5");

        Host.Boot();
        ToMenu();
        Assert.True(Get<mainMenu>("Menu").cargar.interactable);
        Run("click Menu CN", "wait 1.5");
        Assert.Equal("sectores", Engine.activeScene);
        j = Player;
        Assert.Equal(home, Manager.sectorActual);
        Assert.Equal(9, j.GetComponent<Inventario>().cantidad[6]);
        // The tuple compares expEnd with the 40 assigned to exp, so the saved exp comes back as
        // expEnd.
        Assert.Equal((1234, 3f, 400f, 40f), (j.dinero, j.nivel, j.expMax, j.expEnd));
        Assert.Equal((1, 1), (Get<Character>("Camara B").radar, Get<Character>("Camara B").dano));
        // One radar upgrade is expected to turn radar on with distRad 20.
        Assert.Equal(20f, j.distRad);
        Assert.True(j.radar);
        Assert.Equal(build, new[] { Manager.vidr, Manager.al, Manager.cano, Manager.thru, Manager.deta, Manager.mainCol });
        Assert.True(Get<Nave2>("Hangar").piezasVid[build[0]].activeSelf);
        Assert.True(j.enabled && j.canMove);
    }

    [Fact]
    public void GateShowsTheSectorAndTravelsToSectorZero()
    {
        Launch();
        int from = Manager.sectorActual;
        FlyTo("Portal");
        Assert.True(Manager.textoNivel.activeSelf);
        Assert.StartsWith("Presiona E para viajar a Tierra de Nadie", Manager.textoNivelDisplay.text);
        Assert.Equal("Riqueza: Alta\nAgentes activos: 10\nNivel Promedio: " + Manager.niveles[0], Manager.textoNivelDetail.text);
        Run("key E", "wait 1.2");
        Assert.Equal("tierradenadie", Engine.activeScene);
        Assert.Equal((0, from), (Manager.sectorActual, Manager.last));
        // The arrival spawn depends on the sector left, at index (from - 1) * 4; leaving sector 2,
        // for example, puts the player within one unit of tdnSpawns[4].
        Assert.True(Vector3.Distance(Manager.tdnSpawns[(from - 1) * 4].transform.position, Player.transform.position) < 1);
        FlyTo("Portal 3");
        Run("key E", "wait 1.2");
        Assert.Equal("sectores", Engine.activeScene);
        Assert.Equal(3, Manager.sectorActual);
    }

    [Fact]
    public void NoTravelFromInsideABase()
    {
        Launch();
        FlyTo("Portal");
        // Being inside a base must block E at a portal, so the scene stays "sectores".
        Station.enBase = true;
        Run("key E", "wait 1.2");
        Assert.Equal("sectores", Engine.activeScene);
    }

    [Fact]
    public void CompassPointsHomeInSectorZeroOnly()
    {
        Launch();
        var arrow = Manager.flecha;
        Run("wait 0.1");
        // The short wait lets the compass update; outside sector zero its arrow stays hidden.
        Assert.False(arrow.flecha.activeSelf);
        FlyTo("Portal");
        Run("key E", "wait 1.2");
        Assert.True(arrow.flecha.activeSelf);
        var home = Obj("Portal " + Manager.home);
        Assert.Same(home, arrow.target);
        // The arrow's yaw must point at the home portal to within one degree; only the y angle is
        // compared.
        Assert.Equal(Quaternion.LookRotation(home.transform.position - arrow.transform.position).eulerAngles.y, arrow.transform.rotation.eulerAngles.y, 1);
        var sectorArrow = Obj("Flecha Sector").transform;
        Assert.Equal(Quaternion.LookRotation(Player.transform.position - sectorArrow.position).eulerAngles.y, sectorArrow.rotation.eulerAngles.y, 1);
        FlyTo("Portal 3");
        Run("key E", "wait 1.2");
        Assert.False(arrow.flecha.activeSelf);
        // Back in a numbered sector the arrow hides again, and its target falls back to the
        // player.
        Assert.Same(Player.gameObject, arrow.target);
    }

    [Fact]
    public void FindChildByRecursiveFindsAtAnyDepthOrNull()
    {
        var root = Obj("Player").transform;
        // Flecha lies somewhere below Player, not only as a direct child; a name with no match
        // anywhere under the root returns null.
        Assert.Same(Obj("Flecha"), root.FindChildByRecursive("Flecha").gameObject);
        Assert.Same(Obj("Jugador").transform, root.FindChildByRecursive("Jugador"));
        Assert.Null(root.FindChildByRecursive("nada"));
    }
}
