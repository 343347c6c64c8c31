using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class DebugTests : Game
{
    readonly ITestOutputHelper log;
    public DebugTests(ITestOutputHelper log) { this.log = log; }
    [Fact]
    public void Dbg()
    {
        ToHangar();
        for (int i = 0; i < 9; i++) Manager.amistad[i] = 0;
        Run("click Hangar jugar", "wait 1.8");
        var e = GameObject.FindGameObjectsWithTag("Enemigo").First().GetComponent<Enemigo>();
        Player.transform.position = e.transform.position + new Vector3(0, 0, 25);
        log.WriteLine($"es={e.esEnemigo} am={e.amistad} niv={e.nivel} scene={Engine.activeScene}");
        for (int i = 0; i < 16; i++) {
            Run("wait 0.5");
            log.WriteLine($"{e.transform.position} {Player.transform.position} {Player.vida} ang={Vector3.Angle(Player.transform.position-e.transform.position, e.transform.forward)} time={e.time} bullets={GameObject.FindGameObjectsWithTag("Untagged").Count(g=>g.name.StartsWith("Bala"))}");
        }
        log.WriteLine(string.Join("\n", output.Take(30)));
    }
}
