/*
 * Builds the shared prefabs and the scenes for the menu, the hangar, sectors 1 to 8 and sector 0.
 * Prefabs creates objects in dependency order: materials first, then the explosion that bullets
 * reference, then the loot that asteroids and enemies drop, then the asteroid that clusters copy.
 * Each one is registered with Engine.MakePrefab. The field array (a single asteroid, then clusters
 * of 1 to 4) is shared by the menu background and every Field spawner. The sector builders place
 * tagged marker points with Ring, trigger-box zones with Zone, and gates with Gate.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.AI;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Kept outside the scenes, for Instantiate.</summary>
    static void Prefabs()
    {
        // The colour comes from the index: for i = 5 (Platino), r = (5 % 3) / 2 = 1, g = (5 % 4) /
        // 3 ≈ 0.33 and b = (5 % 5) / 4 = 0.
        mineral = materiales.Select((m, i) => Mat(m, (i % 3) / 2f, (i % 4) / 3f, (i % 5) / 4f)).ToArray();
        // Ten colours, c0 to c9; Hangar and Enemy pick from them by index.
        colores = new[] { Mat("c0", 1, 0, 0), Mat("c1", 0, 1, 0), Mat("c2", 0, 0, 1), Mat("c3", 1, 1, 0), Mat("c4", 0, 1, 1),
            Mat("c5", 1, 0, 1), Mat("c6", 1, .5f, 0), Mat("c7", 1, 1, 1), Mat("c8", .5f, .5f, .5f), Mat("c9", 0, 0, 0) };

        // Created before the bullets, because Bullet stores it in each bullet's explo field.
        explosion = Obj("Explosion");
        explosion.AddComponent<Delete>().tiempo = 1;
        Engine.MakePrefab(explosion);
        bala = Bullet("Bala");
        balaEnemiga = Bullet("Bala Enemiga");

        // Created before the asteroid and the enemy, because both list it as their loot.
        botin = Obj("Botin", tag: "Loot");
        botin.AddComponent<Rigidbody>().drag = 1;
        Box(botin, 1, false);
        var loot = botin.AddComponent<Loot>();
        loot.material = true;
        loot.cantidad = 3;
        loot.materiales = mineral;
        loot.partes = new[] { Obj("pieza", botin) };
        loot.partes[0].AddComponent<MeshRenderer>();
        loot.partes[0].AddComponent<Outline>();
        loot.radar = new[] { Obj("punto", botin) };
        loot.radar[0].AddComponent<MeshRenderer>();
        Engine.MakePrefab(botin);

        asteroide = Obj("Asteroide", tag: "Asteroide");
        var body = asteroide.AddComponent<Rigidbody>();
        body.drag = body.angularDrag = 1;
        Box(asteroide, 3, false);
        asteroide.AddComponent<borrame>();
        var a = asteroide.AddComponent<Asteroide>();
        a.materiales = mineral;
        a.loot = new[] { botin };
        a.partes = new[] { Obj("roca", asteroide) };
        a.partes[0].AddComponent<MeshRenderer>();
        Engine.MakePrefab(asteroide);

        // Five entries: index 0 is a single asteroid and index k, for k from 1 to 4, is a cluster
        // of k asteroids.
        campo = new[] { asteroide }.Concat(Enumerable.Range(1, 4).Select(Cluster)).ToArray();
        // Built last, because the enemy uses balaEnemiga, botin and colores.
        nave = Enemy();
    }

    static GameObject Bullet(string name)
    {
        var go = Obj(name);
        go.AddComponent<Rigidbody>();
        // The bullet's collider is a small trigger box, 0.4 on each side.
        Box(go, 0.4f, true);
        var b = go.AddComponent<Bala>();
        b.tiempo = 3;
        b.explo = explosion;
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>A cluster of k asteroids: the prefab index of the field is its size.</summary>
    static GameObject Cluster(int k)
    {
        var go = Obj("Cumulo" + k);
        var m = go.AddComponent<multAst>();
        m.asteroides = new[] { asteroide };
        // Points lie at radius 5, 1.6 radians apart: for k = 2, (5, 0) and about (-0.15, 5.0).
        m.pos = Enumerable.Range(0, k).Select(i => Obj("pos" + i, go, 5 * (float)Math.Cos(i * 1.6), 5 * (float)Math.Sin(i * 1.6)).transform).ToArray();
        // One empty slot for each point.
        m.asts = new Asteroide[k];
        Engine.MakePrefab(go);
        return go;
    }

    static GameObject Enemy()
    {
        var go = Obj("Nave Enemiga", tag: "Enemigo");
        go.AddComponent<Rigidbody>().drag = 1;
        Box(go, 2, false);
        go.AddComponent<AudioSource>();
        var e = go.AddComponent<Enemigo>();
        e.agent = go.AddComponent<NavMeshAgent>();
        // Two inactive parts per kind, named for example vid0 and vid1.
        e.piezasVid = Objs("vid", 2, go, false);
        e.piezasAla = Objs("ala", 2, go, false);
        e.piezasCanon = Objs("canon", 2, go, false);
        e.piezasThr = Objs("thr", 2, go, false);
        e.piezasDet = Objs("det", 2, go, false);
        for (int i = 0; i < 2; i++)
        {
            // Only the cannons get a Pieza, which points back at the enemy; they get disparo
            // values of 1.5 and 2.5.
            var p = e.piezasCanon[i].AddComponent<Pieza>();
            p.nave = e;
            p.disparo = 1.5f + i;
        }
        e.vidrio = new[] { Obj("cabina", go) };
        e.cuerpo = new[] { Obj("casco", go) };
        e.thrust = new[] { Obj("tobera", go) };
        e.detail = new[] { Obj("adorno", go) };
        foreach (var m in e.vidrio.Concat(e.cuerpo).Concat(e.thrust).Concat(e.detail)) m.AddComponent<MeshRenderer>();
        // Consecutive pairs of colours: glass c0–c1, hull c2–c3, thrusters c4–c5 and details
        // c6–c7.
        e.vidrios = colores.Take(2).ToArray();
        e.cuerpos = colores.Skip(2).Take(2).ToArray();
        e.thrusts = colores.Skip(4).Take(2).ToArray();
        e.details = colores.Skip(6).Take(2).ToArray();
        e.loot = new[] { botin };
        e.canon = Obj("canon", go, 0, 2).transform;
        e.bullet = balaEnemiga;
        e.humoObjA = Obj("humoA", go); e.humoObjB = Obj("humoB", go); e.sparksObjA = Obj("sparksA", go); e.sparksObjB = Obj("sparksB", go);
        foreach (var p in new[] { e.humoObjA, e.humoObjB, e.sparksObjA, e.sparksObjB }) p.AddComponent<ParticleSystem>();
        e.disparos = Clips("laser", 2);
        e.detailDisplay = Obj("Detalle", go, active: false);
        Fill(e, e.detailDisplay);
        Engine.MakePrefab(go);
        return go;
    }

    static void Menu()
    {
        var go = Obj("Menu");
        var m = go.AddComponent<mainMenu>();
        m.play = Obj("Jugar Panel", go);
        m.opt = Obj("Opciones Panel", go);
        m.cre = Obj("Creditos Panel", go);
        m.ex = Obj("Salir Panel", go);
        m.fade = Obj("Fade Menu", go);
        foreach (var p in new[] { m.play, m.opt, m.cre, m.ex, m.fade }) p.AddComponent<Animation>();
        Fill(m, m.play, "cargar");
        Fill(m, m.opt);
        // mus and gen exist only after the Fill just above, so this line must follow it.
        m.mus.value = m.gen.value = 1;
        Wire(m.res, m, "resolution");
        Wire(m.fs, m, "pantComp");
        Wire(Obj("Calidad", m.opt).AddComponent<Dropdown>(), m, "calidad");
        var estrellas = Obj("Estrellas", m.opt).AddComponent<Toggle>();
        // The stars toggle starts on before it is wired.
        estrellas.isOn = true;
        Wire(estrellas, m, "starNest");

        Obj("Camara Menu").AddComponent<CameraScroll>();

        var fondo = Obj("Fondo").AddComponent<randomGenV2>();
        fondo.menu = true;
        // Twenty spawn points on a circle of radius 150 around the origin; spawnCheck holds one
        // flag per point.
        fondo.spawns = Ring("punto", 20, 150, 0, 0).Select(p => p.transform).ToArray();
        fondo.spawnCheck = new bool[20];
        fondo.objetos = campo;
        fondo.limites = new[] { 3, 3, 3, 3, 3, 3, 3 };
        fondo.cants = new int[7];

        // Four points tagged "Nada" at radius 60.
        Ring("Nada", 4, 60, 0, 0, "Nada");
        for (int i = 0; i < 2; i++)
        {
            // Two copies of the enemy prefab at x 0 and 20, marked as menu ships.
            var ship = Object.Instantiate(nave, new Vector3(20 * i, 0, 0), Quaternion.identity);
            ship.name = "Nave Menu" + i;
            ship.GetComponent<Enemigo>().menu = true;
        }
    }

    static void Hangar()
    {
        Obj("Hangar Escena");
        Obj("Inicio", tag: "Inicio");
    }

    /// <summary>Sectors 1 to 8: a station, an enemy base, a solarium base, a gate to sector 0 and a field.</summary>
    static void Sectores()
    {
        Obj("Viaja");
        Obj("Sol");
        // Three start points on a circle of radius 5 centred at (0, -60).
        foreach (var p in Ring("Inicio", 3, 5, 0, -60, "Inicio")) p.transform.rotation = Quaternion.identity;
        Ring("Nada", 6, 80, 0, 0, "Nada");
        Ring("run", 3, 130, 0, 0, "run");

        // The station, the enemy base and the solarium base stand in a row at z 40, at x 0, 60 and
        // -60.
        var st = Zone("Estacion", 0, 40);
        var bm = st.AddComponent<BasesMain>();
        bm.bases = KeyCode.E;
        bm.precio2 = new int[12]; bm.precioC = new int[12]; bm.precioV = new int[12];
        bm.A = new int[4]; bm.B = new int[4]; bm.C = new int[4];

        var eb = Zone("Base Enemiga", 60, 40);
        var be = eb.AddComponent<baseEnemiga>();
        be.inter = KeyCode.E;
        // The spawn exit is at local (0, 12) under the base.
        be.enemigoSpawn = Obj("Salida", eb, 0, 12);
        be.enemigoInsantiate = nave;
        be.canSpawn = true;

        Zone("Base Solarium", -60, 40).AddComponent<baseSol>().inter = KeyCode.E;
        // The only gate in a sector leads to sector 0 and has tdn false.
        Gate("Portal", 0, -100, 0, false).which = 0;
        Field(120);
    }

    /// <summary>Sector 0: a gate to each sector with the four spawn points beside it, and a field.</summary>
    static void TierraDeNadie()
    {
        Obj("Inicio", tag: "Inicio");
        Ring("Nada", 6, 60, 0, 0, "Nada");
        Ring("run", 3, 130, 0, 0, "run");
        for (int k = 1; k <= 8; k++)
        {
            // The gates go around a circle of radius 100: k = 2 gives an angle of π/2, so about
            // (0, 100), and k = 8 gives (100, 0).
            double angle = 2 * Math.PI * k / 8;
            float x = 100 * (float)Math.Cos(angle), z = 100 * (float)Math.Sin(angle);
            var gate = Gate("Portal " + k, x, z, k, true);
            // The arrival points sit at 80% of the gate's position and step 3 along x, so for k =
            // 2 they are about (0, 80), (3, 80), (6, 80) and (9, 80).
            gate.TDNS = Enumerable.Range(0, 4).Select(i => Obj("Llegada " + k + "-" + i, null, x * 0.8f + 3 * i, z * 0.8f)).ToArray();
            // Each arrival point is turned to face the origin.
            foreach (var p in gate.TDNS) p.transform.rotation = Quaternion.LookRotation(Vector3.zero - p.transform.position);
        }
        Obj("Flecha Sector").AddComponent<compass>().sector = true;
        Field(160);
    }

    static GameObject Zone(string name, float x, float z)
    {
        var go = Obj(name, null, x, z);
        Box(go, 10, true);
        // A separate, unparented object at the same spot carries a larger trigger box of 24 and
        // the "Spawn" tag.
        Box(Obj("Zona " + name, null, x, z, "Spawn"), 24, true);
        return go;
    }

    static cambioNivel Gate(string name, float x, float z, int nivel, bool tdn)
    {
        var go = Obj(name, null, x, z);
        Box(go, 10, true);
        var c = go.AddComponent<cambioNivel>();
        c.inter = KeyCode.E;
        c.nivel = nivel;
        c.tdn = tdn;
        return c;
    }

    /// <summary>The asteroid field: four groups of points, one in each corner.</summary>
    static void Field(float distance)
    {
        var s = Obj("Campo").AddComponent<objSpawner>();
        // Each group is three points on a circle of radius 15 around its corner.
        Transform[] Group(float x, float z) => Ring("roca", 3, 15, x, z).Select(p => p.transform).ToArray();
        // With a distance of 120, the corners are (120, 120), (-120, 120), (120, -120) and (-120,
        // -120).
        s.sectA = Group(distance, distance);
        s.sectB = Group(-distance, distance);
        s.sectC = Group(distance, -distance);
        s.sectD = Group(-distance, -distance);
        s.objetos = campo;
        s.cants = new int[7]; s.tope = new int[7];
        // Seven entries in each array; the limits are 3, 4, 6 and 8 for the B, M, A and TDN arrays
        // in turn.
        s.topesB = Enumerable.Repeat(3, 7).ToArray();
        s.topesM = Enumerable.Repeat(4, 7).ToArray();
        s.topesA = Enumerable.Repeat(6, 7).ToArray();
        s.topesTDN = Enumerable.Repeat(8, 7).ToArray();
    }
}
