/*
 * Builds the first scene in code. The scene holds the "Player" root with its music, the manager
 * component, the player's ship, the follow camera that carries every in-game panel, and the
 * hangar. Prefabs runs first, so the bullets and colours exist before Ship and Hangar read them.
 * Splash stores the manager in the shared static field that the other three builders read. The
 * order of the builders matters: Ship comes before PlayerCamera, which reads the ship's
 * Inventario, and PlayerCamera comes before Hangar, which copies manager.camaraB and manager.UI.
 * Fill creates the UI children for fields that are still empty, and Wire registers the controls
 * that Host's set command drives.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The first scene: the splash and the root "Player", which manager keeps across loads.</summary>
    static void Splash()
    {
        // Must come first: Ship takes the bala prefab and Hangar takes colores from what this
        // creates.
        Prefabs();
        var root = Obj("Player");
        var audio = root.AddComponent<AudioSource>();
        // Goes into the static field as well, because Ship, PlayerCamera and Hangar all read the
        // manager from there.
        manager = root.AddComponent<manager>();
        var musica = root.AddComponent<musica>();
        musica.repr = audio;
        // Clips gives "menu0" and "menu1". Each times array has one number per clip, so there are
        // two menu entries and three background entries.
        musica.menu = Clips("menu", 2);
        musica.menuTimes = new[] { 95, 120 };
        musica.background = Clips("fondo", 3);
        musica.backgroundTimes = new[] { 150, 130, 170 };

        // The two names are the keys that Register uses for the two sector scenes.
        manager.nombres = new[] { "tierradenadie", "sectores" };
        // Nine display names with index 0 for sector 0 and 1 to 8 for the sectors, which matches
        // the nine-slot arrays below and the gate numbers 0 to 8.
        manager.nombresDisplay = new[] { "Tierra de Nadie", "Alfa", "Beta", "Gamma", "Delta", "Épsilon", "Zeta", "Eta", "Theta" };
        manager.dificultades = new int[9]; manager.riqueza = new int[9]; manager.amistad = new int[9];
        manager.niveles = new int[9]; manager.solarium = new int[9]; manager.solariumTop = new int[9];
        // Thirty-two slots, the same count as the arrival points TierraDeNadie makes (eight gates
        // with four points each).
        manager.tdnSpawns = new GameObject[32];
        manager.star = Mat("star", 0, 0, 0.1f);
        manager.nostar = Mat("nostar", 0, 0, 0);
        manager.volMus = 0.5f;
        manager.volumen = 1;
        manager.volumenGen = 1;
        manager.fade = Obj("Fade", root);
        manager.fade.AddComponent<Animation>();
        manager.main = Obj("Main", root);
        manager.camRad = Obj("Camara Radar", root);

        // Ship must come before PlayerCamera, and PlayerCamera before Hangar, because each reads
        // what the one before it set.
        var jugador = Ship(root);
        var camaraB = PlayerCamera(root, jugador, audio);
        Hangar(root, jugador);

        var splashObj = Obj("Splash");
        var splash = splashObj.AddComponent<splash>();
        // The skip object starts inactive as a child of the splash object.
        splash.skip = Obj("Saltar", splashObj, active: false);
        splash.manager = manager;
        splash.boton = KeyCode.Space;
        splash.tiempo = 3;
        splash.escena = "Menu";
    }

    /// <summary>The player's ship, hidden and its Jugador off until a game starts.</summary>
    static Jugador Ship(GameObject root)
    {
        var go = Obj("Jugador", root, tag: "Jugador");
        var body = go.AddComponent<Rigidbody>();
        // With the Rigidbody here, drag 1 scales the velocity by 1 minus the frame time each step.
        body.drag = 1;
        Box(go, 2, true);
        go.AddComponent<AudioSource>();
        var inv = go.AddComponent<Inventario>();
        // Twelve slots, one per entry of materiales. ToArray gives the inventory its own copies of
        // the shared price and name tables.
        inv.cantidad = new int[12];
        inv.precio = preciosBase.ToArray();
        inv.nombre = materiales.ToArray();
        inv.tope = 100;
        // These arrays start full of nulls. Fill(inv, menus.inv) in PlayerCamera later puts a Text
        // child such as "cant0" to "cant11" in each slot, which works only because the arrays
        // already exist.
        inv.cant = new Text[12];
        inv.namae = new Text[12];

        var j = go.AddComponent<Jugador>();
        // The ship's control script stays off, and the whole object is deactivated at the end,
        // once every child is in place.
        j.enabled = false;
        j.manager = manager;
        j.can = j.canFor = j.y = true;
        j.player = body;
        j.bala = bala.GetComponent<Rigidbody>();
        j.acel = 30; j.velGiro = 60; j.desaGiro = 50; j.desa = 1; j.maxSpeed = 20;
        j.spm = 1500; j.spt = 2000; j.espera = 0.3f; j.dano = 10; j.boostForce = 2;
        j.vida = j.vidaMax = 150; j.expMax = 100; j.left = 3;
        j.distRad = 10; j.distIm = 10;
        j.ad = KeyCode.W; j.at = KeyCode.S; j.iz = KeyCode.A; j.der = KeyCode.D; j.disp = KeyCode.Space; j.bst = KeyCode.LeftShift;
        j.avan = Obj("avan", go, active: false); j.avanb = Obj("avanb", go, active: false); j.avanc = Obj("avanc", go, active: false);
        j.reve = Obj("reve", go, active: false); j.girIz = Obj("girIz", go, active: false); j.girDer = Obj("girDer", go, active: false);
        // The cannon point sits at local (0, 0, 2), in front of the ship's centre.
        j.canon = Obj("canon", go, 0, 2);
        j.humoObjA = Obj("humoA", go); j.humoObjB = Obj("humoB", go); j.sparksObjA = Obj("sparksA", go); j.sparksObjB = Obj("sparksB", go);
        // Each smoke and spark point gets a particle system.
        foreach (var p in new[] { j.humoObjA, j.humoObjB, j.sparksObjA, j.sparksObjB }) p.AddComponent<ParticleSystem>();
        j.forw = new AudioClip("motor");
        j.fix = Clips("arreglo", 3);
        j.disparos = Clips("disparo", 3);
        j.spawns = new GameObject[4];
        j.camRad = manager.camRad;
        manager.player = go;
        go.SetActive(false);
        return j;
    }

    /// <summary>"Camara B" follows the ship and holds the HUD and every panel of a game.</summary>
    static GameObject PlayerCamera(GameObject root, Jugador j, AudioSource musica)
    {
        // The camera starts inactive and holds the HUD and all the panels below.
        var cam = Obj("Camara B", root, active: false);
        var inv = j.GetComponent<Inventario>();
        var camara = cam.AddComponent<camara>();
        camara.player = j.transform;
        camara.tiempo = 0.1f;

        // HUD
        var hud = Obj("UI", cam);
        // With names given, Fill creates only those Jugador fields, as Text children under UI; the
        // rest stay empty for the later Fill calls.
        Fill(j, hud, "HP", "XP", "lvl", "money");
        j.spNone = Obj("spNone", hud, active: false);
        j.spAlm = Obj("spAlm", hud, active: false);
        j.rad = Obj("Radar", hud, active: false);
        Fill(inv, hud, "load");
        var brujula = Obj("Brujula", hud);
        var compass = brujula.AddComponent<compass>();
        compass.flecha = Obj("Flecha", brujula);
        manager.flecha = compass;
        var info = hud.AddComponent<Info>();
        info.inventario = KeyCode.I;
        info.inventory = inv;
        info.inv = Obj("Carga", hud);
        info.burn = Obj("Quemar", info.inv, active: false);
        Fill(info, info.inv);

        // Death
        j.death = Obj("Muerte", cam);
        j.death.AddComponent<Animation>();
        j.ded = Obj("Muerto", j.death, active: false);
        // With no names, Fill covers every Jugador UI field that is still empty, so the HUD fields
        // filled above stay under UI and the rest go under "Muerto".
        Fill(j, j.ded);
        // Wire must follow that Fill, because the toggles it registers are created there; a null
        // control cannot be a dictionary key.
        Wire(j.allTog, j, "allMoney");
        Wire(j.lvlTog, j, "lvlTimesK");
        Wire(j.SPTog, j, "halfSP");

        // Gate text
        manager.textoNivel = Obj("Texto Nivel", cam, active: false);
        Fill(manager, manager.textoNivel);

        // Stations, bases and solarium
        var b = cam.AddComponent<Bases>();
        b.inventory = inv;
        b.player = j;
        // The chained assignment makes the station panel the same object for Bases and the
        // manager.
        b.bas = manager.bases = Obj("Estacion Panel", cam);
        b.aVer = manager.click = Obj("Click", cam, active: false);
        b.vende = Obj("Vender", b.bas, active: false);
        b.compra = Obj("Comprar", b.bas, active: false);
        b.error = Obj("Error", b.bas, active: false);
        b.accion = new[] { "Elimina", "Recolecta" };
        // Thirteen entries: the twelve materials plus "Enemigos".
        b.objeto = materiales.Append("Enemigos").ToArray();
        b.reward = materiales.ToArray();
        b.prices = materiales.ToArray();
        b.upg = new[] { "Vida", "Aceleración", "Daño", "Inventario", "Giro" };
        b.precio = new int[12]; b.precioV = new int[12];
        b.precios = new Text[12]; b.preciosV = new Text[12];
        b.upgA = new int[4]; b.upgB = new int[4]; b.upgC = new int[4];
        b.Upgs = new Text[3]; b.Prcs = new Text[3];
        // The named fields for selling and buying go under their own panels before anything else
        // is filled.
        Fill(b, b.vende, "objetoS", "quantityS", "precioSell");
        Fill(b, b.compra, "objetoB", "quantityB", "precioBuy");
        b.enemiga = Obj("Base Enemiga Panel", cam, active: false);
        b.welp = Obj("Resultado", cam, active: false);
        Fill(b, b.enemiga, "chance");
        Fill(b, b.welp, "welpText");
        b.sol = Obj("Solarium Panel", cam, active: false);
        b.solBase = Obj("Solarium Casa", cam, active: false);
        b.mensaje = Obj("Mensaje", cam, active: false);
        b.buySun = Obj("Comprar Sol", cam, active: false);
        b.raidSun = Obj("Atacar Sol", cam, active: false);
        b.depositSun = Obj("Depositar Sol", cam, active: false);
        Fill(b, b.sol, "solarium", "priceSun", "probSun", "sector", "dineroSun", "comprameSol");
        Fill(b, b.solBase, "solariumBase", "sectorBase");
        Fill(b, b.mensaje, "mensajeText");
        Fill(b, b.buySun, "textoBuy");
        Fill(b, b.raidSun, "textoRaid");
        Fill(b, b.depositSun, "textoDeposit");

        // Player menu
        var menus = cam.AddComponent<PlayerMenus>();
        menus.manager = manager;
        menus.abrir = KeyCode.Tab;
        menus.todo = Obj("Menu Jugador", cam, active: false);
        menus.inv = Obj("Inventario", menus.todo);
        menus.skills = Obj("Habilidades", menus.todo, active: false);
        menus.stats = Obj("Misiones", menus.todo, active: false);
        Fill(menus, menus.todo);
        Fill(inv, menus.inv);
        // The quest texts go under "Misiones" and not under the station panel.
        Fill(b, menus.stats, "questP", "recom");
        // Comes last among the Bases fills, so only the fields still empty land under the station
        // panel.
        Fill(b, b.bas);

        // Skills
        var ch = cam.AddComponent<Character>();
        ch.player = j;
        ch.inventory = inv;
        ch.character = KeyCode.C;
        ch.limVid = ch.limMov = ch.limDan = ch.limInv = ch.limCar = ch.limTen = 10;
        ch.limRad = ch.limIm = 3;
        ch.personaje = Obj("Personaje", cam);
        ch.A = Obj("Personaje A", ch.personaje);
        ch.B = Obj("Personaje B", ch.personaje, active: false);
        Fill(ch, ch.personaje);

        // Pause
        var pausa = cam.AddComponent<pasuMenu>();
        pausa.manager = manager;
        pausa.pausa = KeyCode.Escape;
        pausa.musica = musica;
        pausa.pause = manager.pausa = Obj("Pausa", cam, active: false);
        pausa.opt = Obj("Opciones Pausa", pausa.pause, active: false);
        pausa.ex = Obj("Salir Pausa", pausa.pause, active: false);
        Fill(pausa, pausa.opt);
        // pausa.res and pausa.star already exist here, because the Fill just above created them.
        Wire(pausa.res, pausa, "resolution");
        Wire(pausa.star, pausa, "starNest");
        // The quality dropdown and the screen toggle are made here as new children and are not
        // Fill fields.
        Wire(Obj("Calidad", pausa.opt).AddComponent<Dropdown>(), pausa, "calidad");
        Wire(Obj("Pantalla", pausa.opt).AddComponent<Toggle>(), pausa, "pantComp");

        // Hangar copies both of these values, so they must be set before it runs.
        manager.camaraB = cam;
        manager.UI = hud;
        return cam;
    }

    /// <summary>The hangar camera with the ship builder; the parts it shows are the ship's own.</summary>
    static void Hangar(GameObject root, Jugador j)
    {
        // The hangar camera is manager.camara and starts inactive.
        var camA = manager.camara = Obj("Camara", root, active: false);
        var go = manager.menuNave = Obj("Hangar", camA);
        var n = go.AddComponent<Nave2>();
        n.manager = manager;
        n.camA = camA;
        n.camB = manager.camaraB;
        n.UI = manager.UI;
        n.fade = manager.fadeNave = Obj("Fade Nave", camA);
        n.fade.AddComponent<Animation>();
        // "modelo" is created under the ship itself, so the parts shown in the hangar are the
        // ship's own children.
        n.nave = Obj("modelo", j.gameObject);
        n.categorias = new[] { Mat("Cuerpo", 1, 1, 1), Mat("Vidrio", 1, 1, 1), Mat("Propulsor", 1, 1, 1), Mat("Detalle", 1, 1, 1) };
        n.colores = colores;
        // The colours that azar's mapping names: cuerps 0/1/2 -> 8/7/3, vids -> 4/0/2, thrus -> 8/6/1.
        n.cuerps = new[] { colores[8], colores[7], colores[3] };
        n.vids = new[] { colores[4], colores[0], colores[2] };
        n.thrus = new[] { colores[8], colores[6], colores[1] };
        n.dets = colores;
        n.cats = new[] { "Vidrio", "Alas", "Cañón", "Propulsor", "Detalles" };
        n.nombres = new[] { "Cuerpo", "Vidrio", "Propulsor", "Detalle" };
        n.vidrio = new[] { "Burbuja", "Visor", "Blindado" };
        n.alas = new[] { "Delta", "Flecha", "Ancha" };
        n.canones = new[] { "Láser", "Doble", "Pesado" };
        n.thrusts = new[] { "Iónico", "Plasma", "Fusión" };
        n.detalles = new[] { "Aletas", "Antenas", "Franjas" };
        // For "vid", Parts gives vid0 to vid2 with hp 30, 40 and 50 and rof 0.06, 0.07 and 0.08.
        n.piezasVid = Parts(n.nave, j, "vid", 30, 0, 4, 4, 0.06f);
        n.piezasAla = Parts(n.nave, j, "ala", 40, 1, 6, 6, 0.06f);
        n.piezasCanon = Parts(n.nave, j, "canon", 20, 4, 2, 2, 0.1f);
        n.piezasThr = Parts(n.nave, j, "thr", 30, 0, 10, 4, 0.06f);
        n.piezasDet = Parts(n.nave, j, "det", 30, 1, 4, 4, 0.06f);
        // Fill has to create the cat and nombre Text fields before their text can be set on the
        // next lines.
        Fill(n, go);
        n.cat.text = n.cats[0];
        n.nombre.text = n.nombres[0];
    }

    /// <summary>Three parts of a category, each a little stronger than the last.</summary>
    static GameObject[] Parts(GameObject model, Jugador j, string name, int hp, int dmg, int spd, int trn, float rof) =>
        Enumerable.Range(0, 3).Select(i =>
        {
            // Each part starts inactive under the model.
            var part = Obj(name + i, model, active: false);
            var p = part.AddComponent<Pieza>();
            p.player = j;
            // For "canon" (20, 4, 2, 2, 0.1) the three parts get hp 20, 30 and 40, dmg 4, 5 and 6,
            // spd and trn 2, 3 and 4, and rof 0.1, 0.11 and 0.12.
            p.hp = hp + 10 * i; p.dmg = dmg + i; p.spd = spd + i; p.trn = trn + i; p.rof = rof + 0.01f * i;
            return part;
        }).ToArray();
}
