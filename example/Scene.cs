// What Unity's scenes and prefabs would hold: the menu, the lobby, the map and the prefabs, with the
// inspector values the scripts expect. Art is blank.
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Builds in code the whole world a run needs: a menu with Create and Refresh buttons, a lobby with
/// class buttons and a wait table, a map with nine spawn platforms, and the lobby, class and mid
/// player prefabs linked to each other. Build fills the public fields that Program and Remote later
/// read, such as Manager, Host and Platforms. The helpers at the bottom create named GameObjects,
/// so the names given here are the ones Program.Click and Program.Screen match. Private serialized
/// fields are set through Inspector by reflection, and public ones are assigned directly.
/// </summary>
public class Scene
{
    public NetworkManager Manager;
    public HostGame Host;
    public GameObject LobbyPlayer, Electronico, Quimico, Mid;
    /// <summary>
    /// Nine spawn points laid out by Build; Remote.Tick enters a team-true player at index 0 and
    /// the other team at index 8.
    /// </summary>
    public Transform[] Platforms = new Transform[9];

    public static Scene Build()
    {
        Scene s = new Scene();
        // Engine.Reset is called before anything is created, and the four player prefabs and the
        // burst come next, because BuildLobby, BuildLobbyPlayer and the class builders all link to
        // them.
        Engine.Reset();
        s.LobbyPlayer = Prefab("LobbyPlayer", "PlayerLobby");
        s.Electronico = Prefab("IngenieroElectronico", "Player");
        s.Quimico = Prefab("IngenieroQuimico", "Player");
        s.Mid = Prefab("MidPlayer", "Untagged");
        GameObject burst = Burst();

        // The lobby prefab is the manager's player prefab, so the OnServerAddPlayer call in
        // Remote's constructor adds a lobby player for the joining connection.
        s.Manager = Obj("NetworkManager").AddComponent<NetworkManager>();
        s.Manager.playerPrefab = s.LobbyPlayer;
        Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
        s.BuildMenu();
        s.BuildLobby();
        GameObject objectBase = Obj("objectBase", null, "objectBase");
        // Integer division lays out a 3 by 3 grid spaced 6 apart, with rows going toward negative
        // z: i = 4 gives (6, 0, -6) and i = 8 gives (12, 0, -12).
        for (int i = 0; i < 9; i++)
            s.Platforms[i] = Obj("Platform" + i, objectBase, null, new Vector3(i % 3 * 6, 0, -i / 3 * 6)).transform;
        // The 60 by 60 floor is centred on the middle platform with its top at y = 0, so it covers
        // the whole grid; the wall goes on layer 11, which Shoot.CmdBulletServer adds to its ray
        // mask.
        Solid(Obj("Floor", null, null, new Vector3(6, -0.5f, -6)), new Vector3(60, 1, 60), 0);
        Solid(Obj("Wall", null, null, new Vector3(6, 2, 10)), new Vector3(60, 4, 1), 11);
        // The drone's patrol points sit 3 units above the left and right platforms of the middle
        // row.
        GameObject[] waypoints = { Obj("Waypoint1", null, null, new Vector3(0, 3, -6)), Obj("Waypoint2", null, null, new Vector3(12, 3, -6)) };

        // This must follow the prefab creation above, because Creates hands the lobby player the
        // mid and class prefabs.
        BuildLobbyPlayer(s);
        // Both classes share one HUD prefab; its pause menu starts inactive and goes into
        // PlayerUI's private pauseMenu field.
        GameObject ui = Prefab("PlayerUI", "Untagged");
        GameObject pause = Obj("PauseMenu", ui);
        pause.AddComponent<PauseMenu>();
        Label(pause, "Paused", "PAUSE");
        pause.SetActive(false);
        Inspector(ui.AddComponent<PlayerUI>(), "pauseMenu", pause);
        // BuildPlayer runs before each class builder because the class builders read the Objects
        // camera and the ArsenalWeapons component that BuildPlayer adds.
        BuildPlayer(s.Electronico, s.Mid, ui);
        BuildElectronico(s.Electronico, burst, waypoints);
        BuildPlayer(s.Quimico, s.Mid, ui);
        BuildQuimico(s.Quimico, burst);
        BuildMid(s);
        return s;
    }

    void BuildMenu()
    {
        GameObject menu = Obj("Menu");
        Host = Obj("HostGame", menu).AddComponent<HostGame>();
        // Program.Start sets the room name on Host and then clicks this button by its name,
        // Create.
        Clicks(Obj("Create", menu), Host.CreateRoom);
        JoinGame join = Obj("JoinGame", menu).AddComponent<JoinGame>();
        // JoinGame instantiates this item prefab once for each match it finds; the item's Join
        // button calls RoomListItem.JoinRoom.
        GameObject item = Prefab("RoomListItem", "Untagged");
        RoomListItem roomListItem = item.AddComponent<RoomListItem>();
        Inspector(roomListItem, "roomNameText", Label(item, "RoomName", ""));
        Clicks(Obj("Join", item), roomListItem.JoinRoom);
        Inspector(join, "roomListItemPrefab", item);
        Inspector(join, "roomListParent", Obj("RoomList", menu).transform);
        Clicks(Obj("Refresh", menu), join.RefreshRoomList);
        Obj("Spinner", menu).AddComponent<Spinner>().RotationPerSecond = new Vector3(0, 0, -90);
    }

    void BuildLobby()
    {
        GameObject lobby = Obj("Lobby");
        // Tagged Count; its empty text keeps it out of Program.Screen until something writes to
        // it.
        Label(lobby, "Count", "").gameObject.tag = "Count";
        AsingClass asing = Obj("AsingClass", lobby).AddComponent<AsingClass>();
        // AsingClass receives both class buttons and all four prefabs, the lobby one included,
        // through public fields.
        asing.ClassIngenieroElectronico = Obj("ClassIngenieroElectronico", lobby).AddComponent<Button>();
        asing.ClassIngenieroQuimico = Obj("ClassIngenieroQuimico", lobby).AddComponent<Button>();
        asing.IngenieroElectronico = Electronico;
        asing.IngenieroQuimico = Quimico;
        asing.LobbyPlayer = LobbyPlayer;
        asing.MidPlayer = Mid;
        WaitTable table = Obj("WaitTable", lobby).AddComponent<WaitTable>();
        // Each team gets five name rows and five ready marks, all hidden at first.
        table.PlayersTrue = Rows(lobby, "TeamTrue");
        table.PlayersFalse = Rows(lobby, "TeamFalse");
        table.IsreadyTrue = Marks(lobby, "ReadyTrue");
        table.IsreadyFalse = Marks(lobby, "ReadyFalse");
    }

    static void BuildLobbyPlayer(Scene s)
    {
        GameObject p = s.LobbyPlayer;
        p.AddComponent<NetworkIdentity>();
        // The Ready button prefab, tagged Ready, goes into the lobby player's private
        // readyUIPrefab field; its button calls Ready._checked.
        GameObject readyUI = Prefab("ReadyUI", "Ready");
        Clicks(Obj("Ready", readyUI), readyUI.AddComponent<Ready>()._checked);
        PlayerSetUpLobby setUp = p.AddComponent<PlayerSetUpLobby>();
        setUp.Version = "1.0";
        Inspector(setUp, "readyUIPrefab", readyUI);
        p.AddComponent<Wait>();
        // Remote.Tick waits for the host's copy of this BeginMatch to become enabled before it
        // enters the match, so it must start disabled.
        p.AddComponent<BeginMatch>().enabled = false;
        Creates(p.AddComponent<CreatePlayer>(), s);
        p.AddComponent<Spawn>();
    }

    static void Creates(CreatePlayer create, Scene s)
    {
        // Gives a CreatePlayer all three prefabs it can create; BuildPlayer sets only MidPlayer on
        // the class prefabs.
        create.MidPlayer = s.Mid;
        create.IngenieroElectronico = s.Electronico;
        create.IngenieroQuimico = s.Quimico;
    }

    // Lo común a las dos clases: identidad, vida, equipo, movimiento, cámara con su HUD y marcador.
    static void BuildPlayer(GameObject p, GameObject mid, GameObject ui)
    {
        p.AddComponent<NetworkIdentity>();
        // A 1 by 2 by 1 box raised by 1 spans y = 0 to 2, so the collider stands on the player's
        // origin.
        Solid(p, new Vector3(1, 2, 1), 0).center = new Vector3(0, 1, 0);
        Inspector(p.AddComponent<PlayerSetUp>(), "playerUIprefab", ui);
        p.AddComponent<AudioSource>();
        p.AddComponent<Animator>();
        p.AddComponent<State>();
        p.AddComponent<PlayerMove>();
        p.AddComponent<CreatePlayer>().MidPlayer = mid;

        // The camera sits at eye height 1.6, and the HUD parts below are its children, so they are
        // active only while it is.
        GameObject cam = Obj("Cam", p, null, new Vector3(0, 1.6f, 0));
        cam.AddComponent<Camera>();
        cam.AddComponent<XRayReplacement>().XRayShader = new Shader { name = "XRay" };
        cam.AddComponent<Crosshair>().crosshairt = new Texture2D(64, 64);
        Identifier identifier = p.AddComponent<Identifier>();
        // Identifier's layer-change list holds only the Body child.
        identifier.GameObjectsForChangeLayer = new[] { Obj("Body", p) };
        Health health = p.AddComponent<Health>();
        // Both bars start 200 wide; Program.Screen prints the private bar's width for the local
        // player and the public bar's width for the others.
        health.PublicToolHealth = Bar(p, "PublicHealth");
        health.PrivateToolHealth = Bar(cam, "PrivateHealth");
        health.RedIndicatorDamage = new[] { Image<RawImage>(cam, "RedIndicator1"), Image<RawImage>(cam, "RedIndicator2") };
        // The red damage overlays start fully transparent.
        foreach (RawImage red in health.RedIndicatorDamage) red.color = new Color(1, 0, 0, 0);
        health.Hurt = new AudioClip { name = "Hurt" };

        // Objects gathers the camera, the root and the arsenal, so Shoot and the class kits reach
        // them with one GetComponent.
        Objects objects = p.AddComponent<Objects>();
        objects.Cam = cam;
        objects.Player = p;
        objects.arsenal = p.AddComponent<ArsenalWeapons>();

        TableResults results = p.AddComponent<TableResults>();
        // The results table has five rows per team for names, kills and deaths, and team kill
        // totals that start at 0.
        results.TableResult = Obj("TableResult", cam);
        results.PlayersTrue = Rows(results.TableResult, "PlayerTrue");
        results.PlayersFalse = Rows(results.TableResult, "PlayerFalse");
        results.KillsTrue = Texts(results.TableResult, "KillsTrue");
        results.KillsFalse = Texts(results.TableResult, "KillsFalse");
        results.DeadsTrue = Texts(results.TableResult, "DeadsTrue");
        results.DeadsFalse = Texts(results.TableResult, "DeadsFalse");
        results.GlobalKillsTeamTrue = Label(results.TableResult, "KillsTeamTrue", "0");
        results.GloabalKillsTeamFalse = Label(results.TableResult, "KillsTeamFalse", "0");
        results.TableResult.SetActive(false);
        // The camera, and with it the whole HUD and results table, starts inactive in the prefab.
        cam.SetActive(false);
    }

    static void BuildElectronico(GameObject p, GameObject burst, GameObject[] waypoints)
    {
        GameObject cam = p.GetComponent<Objects>().Cam;
        // The rifle is the only weapon and is marked in use, so Shoot copies it: 20 rounds, at
        // most one shot every 0.25 s, 10 damage and a range of 100. It has no bullet prefab
        // because Shoot fires a ray.
        p.GetComponent<ArsenalWeapons>().Library = new[] { new PropertiesWeapon { Name = "Rifle", IsUsing = true,
            Cadency = 0.25f, DamageBullet = 10, RangeBullet = 100, NumberBullets = 20, Rechargeable = true } };
        Shoot shoot = p.AddComponent<Shoot>();
        // The ray starts 0.6 in front of the camera and follows its forward direction.
        shoot.SpawnBullet = Obj("SpawnBullet", cam, null, new Vector3(0, 0, 0.6f)).transform;
        // The ammo label starts at 20 to match NumberBullets until the first shot updates it.
        shoot.BulletsText = Label(cam, "Bullets", "20");

        Contador contador = Obj("Contador", cam).AddComponent<Contador>();
        contador.contadorQ = Label(cam, "ContadorQ", "");
        contador.BasketOn = Image<RawImage>(cam, "BasketOn");
        contador.BasketPanelcd = Image<Image>(cam, "BasketPanelcd");
        // The counter's time of 8 is the same value as TimeQ below.
        contador.tiempo = 8;

        // The grenade keeps gravity, unlike the drone bullet; ClassIngenieroElectronico sets its
        // owner, layers and velocity when it spawns one.
        GameObject grenadePrefab = Projectile("Grenade", 0.2f);
        Grenade grenade = grenadePrefab.AddComponent<Grenade>();
        grenade.DamagePercentage = 25;
        grenade.TimeStunQ = 2;
        grenade.Particle = burst;

        GameObject drone = Prefab("Drone", "Untagged");
        drone.AddComponent<NetworkIdentity>();
        drone.AddComponent<AudioSource>();
        Obj("Rotor", drone).AddComponent<rotateturret>().Speed = 720;
        GameObject pivot = Obj("Pivot", drone);
        pivot.AddComponent<AudioSource>();
        RotationTurret turret = drone.AddComponent<RotationTurret>();
        turret.RotatePivot = pivot;
        turret.SpawnBullet = Obj("SpawnBullet", pivot, null, new Vector3(0, 0, 0.5f)).transform;
        turret.auxiliar = Obj("Auxiliar", drone).transform;
        turret.Bullet = Projectile("DroneBullet", 0.05f);
        // Drone bullets have gravity turned off.
        turret.Bullet.GetComponent<Rigidbody>().useGravity = false;
        turret.cadency = 0.5f;
        turret.rangeBullet = 50;
        turret.damageBullet = 5;
        turret.speedBullet = 40;
        turret.speed = 4;
        turret.RadiusDetection = 15;
        turret.AudioDron = new AudioClip { name = "Dron" };
        turret.ShootDron = new AudioClip { name = "ShootDron" };

        ClassIngenieroElectronico kit = p.AddComponent<ClassIngenieroElectronico>();
        // TimeQ and TimeSI are the seconds TimeCooldown waits, and TimeDurationSI is handed to the
        // drone's StartCourutineTimeSI.
        kit.TimeQ = 8;
        kit.Grenade = grenadePrefab;
        kit.SpeedGrenade = 20;
        // Grenades appear 0.8 ahead of the player at eye height, and drones 3 units above the
        // player.
        kit.SpawnGrenade = Obj("SpawnGrenade", p, null, new Vector3(0, 1.6f, 0.8f)).transform;
        kit.TimeSI = 20;
        kit.TimeDurationSI = 10;
        kit.Drone = drone;
        kit.SpawnDrone = Obj("SpawnDrone", p, null, new Vector3(0, 3, 0)).transform;
        kit.Waypoints = waypoints;
    }

    static void BuildQuimico(GameObject p, GameObject burst)
    {
        GameObject cam = p.GetComponent<Objects>().Cam;
        PropertiesWeapon[] library = new PropertiesWeapon[3];
        // This builds three flask weapons, Flask1 to Flask3, each with its own projectile prefab;
        // only the first is marked IsUsing.
        for (int i = 0; i < 3; i++)
        {
            GameObject flask = Projectile("Flask" + (i + 1), 0.2f);
            flask.AddComponent<Flask>().Particle = burst;
            Engine.Resource(flask);
            library[i] = new PropertiesWeapon { Name = flask.name, IsUsing = i == 0, Bullet = flask, Cadency = 0.5f,
                SpeedBullet = 15, DamageBullet = 10, NumberBullets = 6, Rechargeable = true };
        }
        p.GetComponent<ArsenalWeapons>().Library = library;
        ShootFlask shoot = p.AddComponent<ShootFlask>();
        // Flasks leave from two hand points mirrored 0.5 to each side of the player.
        shoot.SpawnBullet = Obj("HandRight", p, null, new Vector3(0.5f, 1.5f, 0.6f)).transform;
        shoot.SpawnBulletSecondary = Obj("HandLeft", p, null, new Vector3(-0.5f, 1.5f, 0.6f)).transform;
        shoot.BulletsText = Label(cam, "Bullets", "6");
        p.AddComponent<FlaskA>();
        p.AddComponent<FlaskB>();
        p.AddComponent<FlaskC>();

        ClassIngenieroQuimico kit = p.AddComponent<ClassIngenieroQuimico>();
        // These are the cooldowns and durations of the chemist's four abilities; each ability's
        // counter and panel start disabled.
        kit.TimeQ = 4; kit.TimeE = 6; kit.TimeD = 2; kit.TimeSI = 10; kit.TimeDurationSI = 4;
        kit.contadorQ = Counter(cam, "ContadorQ"); kit.PanelCdQ = Panel(cam, "PanelCdQ");
        kit.contadorE = Counter(cam, "ContadorE"); kit.PanelCdE = Panel(cam, "PanelCdE"); kit.ImagenE = Image<RawImage>(cam, "ImagenE");
        kit.contadorD = Counter(cam, "ContadorD"); kit.PanelCdD = Panel(cam, "PanelCdD"); kit.ImagenD = Image<RawImage>(cam, "ImagenD");
        kit.contadorSI = Counter(cam, "ContadorSI"); kit.PanelCdSI = Panel(cam, "PanelCdSI"); kit.ImagenSI = Image<RawImage>(cam, "ImagenSI");
        kit.DrinkFlask = new AudioClip { name = "DrinkFlask" };
        kit.PanelDescriptionHabilities = Obj("PanelDescriptionHabilities", cam);
        Label(kit.PanelDescriptionHabilities, "Description", "Q frasco a un aliado, E beber, Fire2 cambiar frasco, LeftShift los tres");
        // The ability description panel holds one label and starts inactive.
        kit.PanelDescriptionHabilities.SetActive(false);
        // The Q flask is a separate projectile from the three weapon flasks and carries its own
        // Flask_Q script.
        kit.Flask = Projectile("FlaskQ", 0.2f);
        kit.Flask.AddComponent<Flask_Q>().Particle = burst;
        kit.SpawnFlask = Obj("SpawnFlask", p, null, new Vector3(0, 1.6f, 0.8f)).transform;
    }

    static void BuildMid(Scene s)
    {
        GameObject p = s.Mid;
        p.AddComponent<NetworkIdentity>();
        ActiveCameraPlayerMid mid = p.AddComponent<ActiveCameraPlayerMid>();
        // The mid player's camera sits 10 units overhead and starts inactive.
        mid.Camera = Obj("MidCam", p, null, new Vector3(0, 10, 0));
        mid.Camera.AddComponent<Camera>();
        mid.Camera.SetActive(false);
        mid.speed = 30;
        GameObject ragdoll = Obj("Ragdoll", p);
        ragdoll.AddComponent<Animator>();
        ragdoll.AddComponent<DesactivateAnimator>();
        p.AddComponent<ReSpawn>();
        // Remote brings a dead player back through these components: it asks
        // Spawn.GetOptimusPosition for a point and calls CreatePlayer.CmdCreateNewPlayer on this
        // object.
        Creates(p.AddComponent<CreatePlayer>(), s);
        p.AddComponent<Spawn>().RadiusDetection = 8;
    }

    /// <summary>
    /// One burst prefab with an explosion clip serves as the Particle for the grenade and for every
    /// flask.
    /// </summary>
    static GameObject Burst()
    {
        GameObject burst = Prefab("Burst", "Untagged");
        burst.AddComponent<NetworkIdentity>();
        burst.AddComponent<AudioSource>();
        burst.AddComponent<Destroy>().Explosion = new AudioClip { name = "Explosion" };
        return burst;
    }

    /// <summary>
    /// A projectile gets a NetworkIdentity so NetworkServer.Spawn can spawn it, a Rigidbody whose
    /// velocity the spawner sets, and a sphere collider of the given radius.
    /// </summary>
    static GameObject Projectile(string name, float radius)
    {
        GameObject p = Prefab(name, "Untagged");
        p.AddComponent<NetworkIdentity>();
        p.AddComponent<Rigidbody>();
        p.AddComponent<SphereCollider>().radius = radius;
        return p;
    }

    /// <summary>
    /// Callers keep the object that Engine.Prefab returns.
    /// </summary>
    static GameObject Prefab(string name, string tag) { return Engine.Prefab(Obj(name, null, tag)); }

    static GameObject Obj(string name, GameObject parent = null, string tag = null, Vector3 position = default(Vector3))
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform);
        // With a null tag the object keeps its default tag.
        if (tag != null) g.tag = tag;
        // The position is set as localPosition after parenting, so it is relative to the parent;
        // with no parent it is a world position.
        g.transform.localPosition = position;
        return g;
    }

    static BoxCollider Solid(GameObject g, Vector3 size, int layer)
    {
        // The layer goes on the object itself, and the box stays centred on its origin unless a
        // caller moves center, as BuildPlayer does.
        g.layer = layer;
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    /// <summary>
    /// Program.Click looks up this object's name when a step says click NAME.
    /// </summary>
    static void Clicks(GameObject g, UnityEngine.Events.UnityAction call) { g.AddComponent<Button>().onClick.AddListener(call); }

    static Text Label(GameObject parent, string name, string text)
    {
        // Program.Screen prints each enabled label with non-empty text as "name: text", so empty
        // labels stay out of the output.
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Text Counter(GameObject parent, string name)
    {
        Text counter = Label(parent, name, "");
        // A disabled counter stays out of Program.Screen even after its text is set.
        counter.enabled = false;
        return counter;
    }

    static Image Panel(GameObject parent, string name)
    {
        Image panel = Image<Image>(parent, name);
        panel.enabled = false;
        return panel;
    }

    /// <summary>
    /// Works for any component type and is used for both RawImage and Image.
    /// </summary>
    static T Image<T>(GameObject parent, string name) where T : Component { return Obj(name, parent).AddComponent<T>(); }

    static RectTransform Bar(GameObject parent, string name)
    {
        RectTransform bar = Obj(name, parent).AddComponent<RectTransform>();
        // Bars start at 200 by 20.
        bar.sizeDelta = new Vector2(200, 20);
        return bar;
    }

    static GameObject[] Rows(GameObject parent, string name)
    {
        // Each call makes five rows named with suffixes 1 to 5; each row is an empty label that
        // starts inactive.
        GameObject[] rows = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            rows[i] = Label(parent, name + (i + 1), "").gameObject;
            rows[i].SetActive(false);
        }
        return rows;
    }

    static GameObject[] Marks(GameObject parent, string name)
    {
        // Works like Rows, but each mark is a RawImage object instead of a label.
        GameObject[] marks = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            marks[i] = Obj(name + (i + 1), parent);
            marks[i].AddComponent<RawImage>();
            marks[i].SetActive(false);
        }
        return marks;
    }

    static Text[] Texts(GameObject parent, string name)
    {
        Text[] texts = new Text[5];
        // These labels stay active, but while they are empty they print nothing.
        for (int i = 0; i < 5; i++) texts[i] = Label(parent, name + (i + 1), "");
        return texts;
    }

    // Lo que el inspector de Unity hace con los campos privados [SerializeField].
    static void Inspector(object target, string field, object value)
    {
        // Only a non-public instance field declared on the target's own type is found. With a
        // wrong name GetField returns null and SetValue throws a NullReferenceException, and a
        // private field declared only in a base class is not found this way.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
