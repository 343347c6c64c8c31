/*
 * Checks the program's start and main menu: splash timing and skip, panel switching, resolution,
 * quality, skybox and volume settings, quitting, music per scene, and the free menu camera. Tests
 * boot only as far as the menu or stay on the splash, then drive it with clicks, "set" lines for
 * UI values, and key, hold and axis lines for input.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrontEndTests : Game
{
    [Fact]
    public void SplashLoadsTheMenuAfterItsTime()
    {
        // The splash lasts between 2.9 and 3.1 seconds, and reaching the menu sets visto.
        Run("wait 2.9");
        Assert.Equal("splash", Engine.activeScene);
        Run("wait 0.2");
        Assert.Equal("Menu", Engine.activeScene);
        Assert.True(Manager.visto);
    }

    [Fact]
    public void OnceSeenTheSkipKeyLoadsTheMenuAtOnce()
    {
        // With vist saved as 1 the game is booted again. Saltar shows, and Space loads the menu at
        // once.
        PlayerPrefs.SetInt("vist", 1);
        Host.Boot();
        Run("wait 0.1");
        Assert.True(Obj("Saltar").activeSelf);
        Run("key Space");
        Assert.Equal("Menu", Engine.activeScene);
    }

    [Fact]
    public void MenuPanelsOpenOneAtATime()
    {
        ToMenu();
        var menu = Get<mainMenu>("Menu");
        Run("click Menu Jugar");
        // Opening a panel plays the previous panel's Out animation with the new panel's In.
        Assert.Equal("playIn", Get<Animation>("Jugar Panel").playing);
        Run("click Menu Opciones");
        Assert.Equal("playOut", Get<Animation>("Jugar Panel").playing);
        Assert.Equal("optIn", Get<Animation>("Opciones Panel").playing);
        Run("click Menu Creds", "click Menu exit");
        // Creds followed by exit leaves only e set, and a second exit closes it.
        Assert.Equal(new[] { false, false, false, true }, new[] { menu.p, menu.o, menu.c, menu.e });
        Assert.Equal("credOut", Get<Animation>("Creditos Panel").playing);
        Run("click Menu exit");
        Assert.Equal("exOut", Get<Animation>("Salir Panel").playing);
        Assert.False(menu.e);
    }

    [Fact]
    public void ResolutionListDropsOnlyNeighbouringRepeats()
    {
        ToMenu();
        // Only adjacent repeats are dropped, so the second "1280 x 720", not next to the first,
        // stays. Index 1 is selected.
        Assert.Equal(new[] { "1280 x 720", "1920 x 1080", "1280 x 720" }, Get<Dropdown>("res").options);
        Assert.Equal(1, Get<Dropdown>("res").value);
        // Option 0 sets the screen width to 1280.
        Run("set res 0");
        Assert.Equal(1280, Screen.width);
    }

    [Fact]
    public void MenuSettingsTakeEffect()
    {
        ToMenu();
        Run("set Calidad 2", "set fs 0", "set Estrellas 0", "set mus 0.5", "set gen 0.3");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.False(Screen.fullScreen);
        // Estrellas 0 swaps the skybox for the manager's nostar material.
        Assert.Same(Manager.nostar, RenderSettings.skybox);
        // mus 0.5 is expected to give a music volume of 0.25, while gen sets the listener volume
        // as given.
        Assert.Equal(0.25f, Get<AudioSource>("Player").volume, 3);
        Assert.Equal(0.3f, AudioListener.volume, 3);
    }

    [Fact]
    public void ByeQuits()
    {
        ToMenu();
        // Run returns false for Bye, and a quit is requested.
        Assert.False(Host.Run("click Menu Bye"));
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void MusicPlaysMenuClipsInTheMenuAndBackgroundInGame()
    {
        ToMenu();
        var audio = Get<AudioSource>("Player");
        var music = Get<musica>("Player");
        Assert.Contains(audio.playing, music.menu);
        audio.Stop();
        // After a stop, waiting the longest menuTimes entry is enough for another menu clip to
        // start.
        Run("wait " + music.menuTimes.Max());
        Assert.Contains(audio.playing, music.menu);
        Run("click Menu NG", "wait 1", "click Hangar jugar", "wait 1.2");
        Assert.Contains(audio.playing, music.background);
        Run("wait 80", "key Escape", "click Player gobacko", "wait 1.1");
        Assert.Equal("Menu", Engine.activeScene);
        audio.Stop();
        // Back on the menu after 80 seconds of play, a stopped source stays silent for 90 seconds.
        Run("wait 90");
        Assert.Null(audio.playing);
    }

    [Fact]
    public void FreeCameraMovesTurnsAndBrakes()
    {
        ToMenu();
        var cam = Get<CameraScroll>("Camara Menu");
        Run("hold w 1");
        Assert.True(cam.transform.position.z > 1);
        Run("axis Mouse ScrollWheel 0.1", "wait 0.02", "axis Mouse ScrollWheel 0");
        // A scroll of 0.1 for one 0.02 step sets speed to about 60.5.
        Assert.Equal(60.5f, cam.speed, 1);
        Run("key t", "key t", "key t");
        // Three presses of t raise acceleration to 8, r brings it to 4, and b zeroes velocity.
        Assert.Equal(8f, cam.acceleration);
        Run("key r");
        Assert.Equal(4f, cam.acceleration);
        Run("key b");
        Assert.Equal(Vector3.zero, cam.velocity);
        Run("axis Mouse X 1", "hold Mouse1 0.1", "axis Mouse X 0");
        // Mouse X with Mouse1 held turns the camera by more than 10 degrees.
        Assert.True(cam.transform.rotation.eulerAngles.y > 10);
    }
}
