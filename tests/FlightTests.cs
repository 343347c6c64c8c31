/*
 * Covers the way from the menu into flight: the new-game fade, the hangar ship builder, launching
 * into "sectores", then flying, boosting and shooting. The builder tests click the Hangar buttons
 * and compare Nave2's indexes and labels with its part arrays and colores table. The flight tests
 * hold keys for set times, then check position, velocity and the manager's shot counters disp and
 * acu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlightTests : Game
{
    static Nave2 Builder => Get<Nave2>("Hangar");

    /// <summary>
    /// Puts the player distance units south of the target, facing +z with velocity cleared, so the
    /// next shot travels straight at it.
    /// </summary>
    void Aim(GameObject target, float distance)
    {
        var from = target.transform.position - new Vector3(0, 0, distance);
        Player.transform.position = from;
        Player.transform.rotation = Quaternion.identity;
        Player.player.velocity = Vector3.zero;
    }

    [Fact]
    public void NewGameFadesIntoTheHangar()
    {
        ToMenu();
        Run("click Menu NG");
        // NG starts fullFade at once. One second later the jugador scene is active with the camera
        // on and UI off.
        Assert.Equal("fullFade", Get<Animation>("Fade Menu").playing);
        Assert.False(Player.humoObjA.activeSelf);
        Run("wait 1");
        Assert.Equal("jugador", Engine.activeScene);
        Assert.True(Obj("Camara").activeInHierarchy);
        Assert.False(Obj("UI").activeSelf);
    }

    [Fact]
    public void ShipBuilderBrowsesPartsColoursAndHomes()
    {
        ToHangar();
        var n = Builder;
        // The first three category swatches show the colores entries indexed by cuerpC, vidC and
        // thrustC.
        Assert.Equal(new[] { n.cuerpC, n.vidC, n.thrustC }.Select(c => n.colores[c].color), n.categorias.Take(3).Select(m => m.color));
        int vid = n.vid;
        Run("click Hangar NextPieza");
        // Parts cycle modulo 3, so with vid 2 the next is 0. Only the chosen part is active, and
        // lif shows its hp.
        Assert.Equal((vid + 1) % 3, n.vid);
        Assert.True(n.piezasVid[n.vid].activeSelf);
        Assert.Single(n.piezasVid, p => p.activeSelf);
        Assert.Equal(n.piezasVid[n.vid].GetComponent<Pieza>().hp.ToString(), n.lif.text);
        // Two steps back from vid + 1 is vid - 1, written (vid + 2) % 3 so it stays non-negative.
        Run("click Hangar LastPieza", "click Hangar LastPieza");
        Assert.Equal((vid + 2) % 3, n.vid);
        // lifT shows the summed hp of the five chosen parts.
        int total = new[] { n.piezasVid[n.vid], n.piezasAla[n.ala], n.piezasCanon[n.canon], n.piezasThr[n.thr], n.piezasDet[n.det] }.Sum(p => p.GetComponent<Pieza>().hp);
        Assert.Equal(total.ToString(), n.lifT.text);
        Run("click Hangar LastCategoria");
        Assert.Equal("Detalles", n.cat.text);
        Run("click Hangar NextSkin");
        Assert.Equal("Vidrio", n.nombre.text);
        int colour = n.vidC;
        Run("click Hangar NextColor");
        // Colours wrap over colores, and the new colour shows both in the preview and on swatch 1.
        Assert.Equal((colour + 1) % n.colores.Length, n.vidC);
        Assert.Equal(n.colores[n.vidC].color, n.colors.color);
        Assert.Equal(n.colores[n.vidC].color, n.categorias[1].color);
        Run("click Hangar NextSect");
        // The first NextSect lands on the manager's home sector and shows its display name.
        Assert.Equal(n.sectAct, Manager.home);
        Assert.Equal(Manager.nombresDisplay[n.sectAct], n.sectSelect.text);
        // A giro of 0.25 turns the preview to 90 degrees, a quarter turn.
        Run("set giro 0.25");
        Assert.Equal(90f, n.nave.transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void WealthLabelFollowsTheBands()
    {
        ToHangar();
        var n = Builder;
        // Bands: 3 is Baja, 4 through 7 Media, and 8 Alta.
        foreach (var (wealth, label) in new[] { (3, "Baja"), (4, "Media"), (7, "Media"), (8, "Alta") })
        {
            // Sectors run 1 to 8, so sectAct % 8 + 1 is the one NextSect selects; for example, 8
            // wraps to 1.
            Manager.riqueza[n.sectAct % 8 + 1] = wealth;
            Run("click Hangar NextSect");
            Assert.Equal("Riqueza Territorial: " + label, n.sectRiq.text);
        }
        n.sectAct = 8;
        Run("click Hangar NextSect");
        Assert.Equal(1, n.sectAct);
        Run("click Hangar LastSect");
        Assert.Equal(8, n.sectAct);
    }

    [Fact]
    public void LaunchStoresTheBuildAndStartsThePilot()
    {
        ToHangar();
        var n = Builder;
        var parts = new[] { n.piezasVid[n.vid], n.piezasAla[n.ala], n.piezasCanon[n.canon], n.piezasThr[n.thr], n.piezasDet[n.det] }.Select(p => p.GetComponent<Pieza>()).ToList();
        Run("click Hangar jugar", "wait 1.8");
        Assert.Equal("sectores", Engine.activeScene);
        // Launching copies the five part indexes into the manager and starts in the chosen sector.
        Assert.Equal(new[] { n.vid, n.ala, n.canon, n.thr, n.det }, new[] { Manager.vidr, Manager.al, Manager.cano, Manager.thru, Manager.deta });
        Assert.Equal(n.sectAct, Manager.sectorActual);
        var j = Player;
        // A new pilot has 500 credits, 5 points, level 0 and full health equal to the hp sum.
        // Damage is the dmg sum, and turn speed is twice the trn sum.
        Assert.Equal((500, 5, 0f), (j.dinero, j.puntos, j.nivel));
        Assert.Equal(parts.Sum(p => p.hp), j.vidaMax);
        Assert.Equal(j.vidaMax, j.vida);
        Assert.Equal(parts.Sum(p => p.dmg), j.dano);
        Assert.Equal(parts.Sum(p => p.trn * 2), j.velGiro);
        // The ship starts on an Inicio-tagged point.
        Assert.Contains(GameObject.FindGameObjectsWithTag("Inicio"), p => Vector3.Distance(p.transform.position, j.transform.position) < 0.01f);
        Assert.False(Obj("Viaja").activeSelf);
    }

    [Fact]
    public void FlyingThrustsTurnsAndKeepsToThePlane()
    {
        Launch();
        var j = Player;
        float z = j.transform.position.z;
        // Holding W for 3 seconds covers over 20 units and settles near 20, the maxSpeed checked
        // in the boost test.
        Run("hold W 3");
        Assert.True(j.transform.position.z > z + 20);
        Assert.InRange(j.player.velocity.magnitude, 19f, 20.5f);
        Assert.False(Obj("avan").activeSelf);
        Run("hold D 1");
        // D turns to a yaw between 5 and 180 while the ship stays on the y = 0 plane.
        Assert.InRange(j.transform.rotation.eulerAngles.y, 5, 180);
        Assert.Equal(0f, j.transform.position.y);
        Run("hold S 3");
        // S drives backwards, with velocity against the facing, and Camara B follows within 5
        // units.
        Assert.True(Vector3.Dot(j.player.velocity, j.transform.forward) < 0);
        Assert.True(Vector3.Distance(Obj("Camara B").transform.position, j.transform.position) < 5);
    }

    [Fact]
    public void BoostNeedsTheSkillAndLiftsTheCapWhileHeld()
    {
        Launch();
        var j = Player;
        // Without the boost skill, Shift leaves maxSpeed at 20.
        Run("hold W+LeftShift 2");
        Assert.Equal(20f, j.maxSpeed);
        // Once boost is bought, Shift lifts speed past 21. A tenth of a second after release,
        // maxSpeed is back to 20, boostSpd is 30 and can is true.
        Run("click Camara B moreBoost", "hold W+LeftShift 2");
        Assert.True(j.player.velocity.magnitude > 21);
        Run("wait 0.1");
        Assert.Equal(20f, j.maxSpeed);
        Assert.Equal(30f, j.boostSpd);
        Assert.True(j.can);
    }

    [Fact]
    public void BulletsCountHitAndExpire()
    {
        Launch();
        var rock = GameObject.FindGameObjectsWithTag("Asteroide").First();
        // Kinematic, so the hit cannot move the rock out of line.
        rock.GetComponent<Rigidbody>().isKinematic = true;
        Aim(rock, 12);
        int health = rock.GetComponent<Asteroide>().vida;
        Run("key Space", "wait 0.1");
        // disp counts shots fired and acu hits. One shot gives 1 and 1 and takes exactly dano from
        // the rock.
        Assert.Equal(1, Manager.disp);
        Assert.NotNull(GameObject.Find("Bala(Clone)"));
        Run("wait 0.5");
        Assert.Equal(1, Manager.acu);
        Assert.Equal(health - Player.dano, rock.GetComponent<Asteroide>().vida);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        // The explosion must be gone a second later.
        Run("wait 1");
        Assert.Null(GameObject.Find("Explosion(Clone)"));
        // Facing away, the second shot hits nothing. It still exists at 2.5 seconds and is gone by
        // 3.1, so it counts as fired but not as a hit.
        Player.transform.rotation = Quaternion.Euler(0, 180, 0);
        Run("key Space", "wait 2.5");
        Assert.NotNull(GameObject.Find("Bala(Clone)"));
        Run("wait 0.6");
        Assert.Null(GameObject.Find("Bala(Clone)"));
        Assert.Equal(2, Manager.disp);
        Assert.Equal(1, Manager.acu);
    }
}
