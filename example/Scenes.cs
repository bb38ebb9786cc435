// The editor's part: the scenes (0 Menu, 1 Arena, 2 Training) and the prefabs under their Resources paths, made in
// code with the field values that the inspector would set. Shapes are blank placeholders: a name, a tag, a sphere
// collider, a MeshRenderer where the code reads one.
using System;
using System.Reflection;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's prefabs and its three scenes in code. The scene methods are passed to
/// SceneManager.Add and the prefab method to Engine.Build, so none of them runs until Start.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Holds the seven model prefabs made by Prefabs. Menu and Training both give this same array
    /// to Playerinfo.allroles, so Prefabs has to run before either scene is built, and the order in
    /// Start keeps that.
    /// </summary>
    static GameObject[] roles;

    /// <summary>A fresh engine and server with the prefabs and scenes registered, and the named scene loaded.</summary>
    public static void Start(string scene)
    {
        // Engine.Reset clears objects, prefabs, scenes, time and input and reseeds Random, so each
        // Start begins at frame 0. The server is reset after it.
        Engine.Reset();
        PhotonNetwork.Reset();
        // Prefabs runs inside Engine.Build, so no Awake or OnEnable fires while components are
        // added. Each Resources.Add then takes its prefab out of the scene list, so prefabs are
        // never woken or updated; only their clones are.
        Engine.Build(Prefabs);
        SceneManager.Add("Menu", Menu);
        SceneManager.Add("Arena", Arena);
        SceneManager.Add("Training", Training);
        // LoadScene only asks for the scene. LoadPendingScene then loads it at once, so its
        // objects exist before the first Engine.Frame instead of appearing at the start of it.
        SceneManager.LoadScene(scene);
        Engine.LoadPendingScene();
    }

    /// <summary>
    /// Makes an empty tagged object. Without a parent it is a scene root; with one, x, y and z are
    /// relative to that parent.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        // Parenting comes first because the Transform.parent setter keeps the world position, and
        // setting localPosition afterwards turns x, y, z into an offset. For example,
        // Make("PlayerView", 0, 0.5f, 0, avatar) sits 0.5 above the avatar wherever the avatar is.
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    // what the inspector sets in a private [SerializeField]
    static void Set(object component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);

    /// <summary>
    /// Returns the same object, so it can wrap Make in one expression. trigger is true for the
    /// zones, plates, runes and bullets, and false for the missile, cube, ball and wall.
    /// </summary>
    static GameObject Sphere(GameObject g, float radius, bool trigger)
    {
        SphereCollider c = g.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return g;
    }

    /// <summary>
    /// Returns the GameObject rather than the Button because the lobby fields take objects. A
    /// caller that needs the Button itself uses GetComponent, as Avatar does for Disconnect.
    /// </summary>
    static GameObject Button(string name, Action click, GameObject parent = null)
    {
        GameObject g = Make(name, parent: parent);
        g.AddComponent<Button>().onClick.AddListener(click);
        return g;
    }

    /// <summary>
    /// The new() constraint is there because GameObject.AddComponent demands it.
    /// </summary>
    static T Label<T>(string name, GameObject parent) where T : Component, new() => Make(name, parent: parent).AddComponent<T>();

    /// <summary>
    /// Registers each prefab under the Resources path the game code loads it by. The PhotonPrefabs
    /// paths hold the networked player and the two avatars.
    /// </summary>
    static void Prefabs()
    {
        Resources.Add("17mm", Bullet("17mm", "bullets"));
        Resources.Add("42mm", Bullet("42mm", "bigbullets"));
        GameObject missile = Sphere(Make("MIsil"), 0.1f, false);
        missile.AddComponent<Rigidbody>();
        missile.AddComponent<MissileBehaviour>();
        Resources.Add("MIsil", missile);
        GameObject cube = Sphere(Make("Cube"), 0.25f, false);
        cube.AddComponent<PhotonView>();
        Resources.Add("Cube", cube);
        GameObject player = Make("PhotonNetworkPlayer");
        player.AddComponent<PhotonView>();
        player.AddComponent<PhotonPlayer>();
        Resources.Add("PhotonPrefabs/PhotonNetworkPlayer", player);
        Resources.Add("PhotonPrefabs/PlayerAvatar", Avatar("PlayerAvatar", true));
        Resources.Add("PhotonPrefabs/Spectator", Avatar("Spectator", false));
        // Seven model prefabs, Models/Model0 to Models/Model6, are kept both in roles and in
        // Resources.
        roles = new GameObject[7];
        for (int i = 0; i < roles.Length; i++)
        {
            roles[i] = Make("Model" + i);
            roles[i].AddComponent<MeshRenderer>();
            Resources.Add("Models/Model" + i, roles[i]);
        }
    }

    /// <summary>
    /// Both calibres share one shape: a 0.05 trigger sphere with a Rigidbody and bulletinfo. Only
    /// the name and the tag, bullets or bigbullets, tell them apart.
    /// </summary>
    static GameObject Bullet(string name, string tag)
    {
        GameObject bullet = Sphere(Make(name, tag: tag), 0.05f, true);
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<bulletinfo>();
        return bullet;
    }

    // PlayerAvatar, or the Spectator: the avatar without AvatarCom, its HUD kept by Healthbar and UIManager.
    static GameObject Avatar(string name, bool fighter)
    {
        GameObject avatar = Make(name, tag: "Avatar");
        avatar.AddComponent<PhotonView>();
        avatar.AddComponent<CharacterController>().radius = 0.3f;
        AvatarSetup setup = avatar.AddComponent<AvatarSetup>();
        // com stays null for the Spectator and is only touched inside the fighter branch below.
        AvatarCom com = fighter ? avatar.AddComponent<AvatarCom>() : null;
        avatar.AddComponent<Playermovement>().movespeed = 2;
        betterrailscript rail = avatar.AddComponent<betterrailscript>();
        // The rail and drone movers start disabled, so they get no OnEnable or frame messages
        // until something enables them.
        rail.enabled = false;
        avatar.AddComponent<Dronemove>().enabled = false;
        camerafollow follow = avatar.AddComponent<camerafollow>();
        avatar.AddComponent<ArtilleryMode>();

        GameObject view = Make("PlayerView", 0, 0.5f, 0, avatar);
        // One Camera serves as both AvatarSetup.cam and the follow camera's PlayerView. ZoomView
        // is a second camera at the same 0.5 height.
        setup.cam = follow.PlayerView = view.AddComponent<Camera>();
        setup.AL = view.AddComponent<AudioListener>();
        follow.ZoomView = Make("ZoomView", 0, 0.5f, 0, avatar).AddComponent<Camera>();
        follow.target = avatar.transform;
        Set(follow, "Scope", Make("Scope", parent: avatar));
        // This muzzle point is shared: the fighter branch gives the same Transform to
        // AvatarCom.bulletorg.
        rail.bulletorg = Make("bulletorg", parent: avatar).transform;
        Text hp = Label<Text>("HP", avatar);
        Slider hpBar = Label<Slider>("HPBar", avatar);
        Image hpColour = hpBar.gameObject.AddComponent<Image>();
        Text heat = Label<Text>("Heat", avatar);
        Slider heatBar = Label<Slider>("HeatBar", avatar);
        heatBar.maxValue = 600;
        Text ammo = Label<Text>("Ammo", avatar);
        Text game = Label<Text>("Game", avatar);
        Text timer = Label<Text>("Timer", avatar);
        TextMesh runic = Label<TextMesh>("Runic", avatar);
        // Pause and Damage are children of the avatar made inactive at once, so they and anything
        // under them get no Awake until they are activated.
        GameObject pause = Make("Pause", parent: avatar);
        pause.SetActive(false);
        // The Disconnect button starts with a listener that does nothing, and AvatarCom is given
        // its Button component.
        Button disconnect = Button("Disconnect", () => { }, pause).GetComponent<Button>();
        GameObject damage = Make("Damage", parent: avatar);
        damage.SetActive(false);
        // The engineering sphere is a child trigger of radius 1.5 with its own tag and PhotonView,
        // also handed to AvatarSetup.
        GameObject sphere = Sphere(Make("EngineeringSphere", parent: avatar, tag: "EngineeringSphere"), 1.5f, true);
        sphere.AddComponent<PhotonView>();
        sphere.AddComponent<canIgetsomebulletstonight>();
        setup.EngineeringSphere = sphere;
        setup.heal = hpBar;

        // The fighter's HUD widgets go to AvatarCom. For the Spectator the same widgets go to
        // Healthbar and UIManager instead, and both of those get the HP text and bar.
        if (fighter)
        {
            com.bulletorg = rail.bulletorg;
            com.bulletspeed = 20;
            com.attackspeed = 10;
            com.HPB = hp;
            com.healthbar = hpBar;
            com.healthcolour = hpColour;
            com.CooldownBar = heatBar;
            com.Cooldowntext = heat;
            com.runicTimer = runic;
            com.AmmoText = ammo;
            com.Gametext = game;
            com.timeronTop = timer;
            com.Disconnect = disconnect;
            // Four materials in this order: Blue, Red (coloured 1, 0.5, 0), Hit and Mine.
            com.NolagMatArr = new[]
            {
                new Material { name = "Blue", color = Color.blue }, new Material { name = "Red", color = new Color(1, 0.5f, 0) },
                new Material { name = "Hit", color = Color.red }, new Material { name = "Mine", color = Color.white }
            };
            Set(com, "pauseUI", pause);
            Set(com, "DamageUI", damage);
        }
        else
        {
            Healthbar bar = avatar.AddComponent<Healthbar>();
            bar.HPB = hp;
            bar.healthbar = hpBar;
            UIManager ui = avatar.AddComponent<UIManager>();
            ui.HPtext = hp;
            ui.healthbar = hpBar;
            ui.healthcolour = hpColour;
            ui.CDtext = heat;
            ui.cooldownbar = heatBar;
            ui.AmmoText = ammo;
            ui.Gametext = game;
            ui.timeronTop = timer;
        }
        return avatar;
    }

    static void Menu()
    {
        MultiplayerSettings settings = Make("MultiplayerSettings").AddComponent<MultiplayerSettings>();
        settings.maxPlayers = 6;
        settings.menuScene = 0;
        settings.multiScene = 1;
        Make("Playerinfo").AddComponent<Playerinfo>().allroles = roles;
        MenuController menu = Make("MenuController").AddComponent<MenuController>();
        // Makes eight role buttons, Role0 to Role7, each calling OnSelectRole with its own number.
        for (int i = 0; i <= 7; i++)
        {
            // The copy is needed because a lambda capturing i would see its final value, so every
            // button would pass 8.
            int role = i;
            Button("Role" + i, () => menu.OnSelectRole(role));
        }
        Photonlobbr lobby = Make("Lobby").AddComponent<Photonlobbr>();
        // The lobby keeps the Start and Cancel button objects, and Cancel is hidden from the
        // start.
        lobby.optionalstartbutton = Button("Start", lobby.OnStatrclick);
        lobby.optionalcancelbutton = Button("Cancel", lobby.OnCancel);
        lobby.optionalcancelbutton.SetActive(false);
        GameObject room = Make("RoomController");
        room.AddComponent<PhotonView>();
        room.AddComponent<Phoom>().startingTime = 10;

        GameObject chat = Make("ChatWindow");
        chat.AddComponent<ChatGui>();
        chat.AddComponent<Text>();
        GameObject general = Make("General");
        general.AddComponent<Text>();
        general.AddComponent<ChannelSelector>().SetChannel("General");
        // The Text made on ChatWarning becomes the checker's Description.
        Make("ChatAppIdChecker").AddComponent<ChatAppIdCheckerUI>().Description = Make("ChatWarning").AddComponent<Text>();
    }

    /// <summary>
    /// Places a root marker at (x, 0, z), turned yaw degrees about the vertical axis.
    /// </summary>
    static Transform Point(string name, float x, float z, float yaw)
    {
        GameObject point = Make(name, x, 0, z);
        point.transform.rotation = Quaternion.Euler(0, yaw, 0);
        return point.transform;
    }

    static void Arena()
    {
        gamesetup setup = Make("GameSetup").AddComponent<gamesetup>();
        setup.teamnum = 1;
        // The SPP points lie at z = 30 with yaw 180, facing towards -z. The otherSPP points lie at
        // z = -30 with yaw 0. missilo has one point on each side at x = -5.
        setup.SPP = new[] { Point("SPP0", 0, 30, 180), Point("SPP1", 5, 30, 180) };
        setup.otherSPP = new[] { Point("OtherSPP0", 0, -30, 0), Point("OtherSPP1", 5, -30, 0) };
        setup.missilo = new[] { Point("Missilo0", -5, -30, 0), Point("Missilo1", -5, 30, 180) };

        GameObject clock = Make("Clock", 0, 5, 0);
        clock.AddComponent<PhotonView>();
        clock.AddComponent<Grandtimer>().cc = clock.AddComponent<TextMesh>();

        // Each base is built before its station because the station's myBase needs the Base. Blue
        // lies at z = -50 and red at z = 50, each with its station 8 to the side.
        Base blue = Station("BlueBase", 0, -50, null);
        Station("BlueStation", 8, -50, blue);
        Base red = Station("RedBase", 0, 50, null);
        Station("RedStation", 8, 50, red);

        GameObject rune = Make("PowerRune", 0, 0, 45);
        rune.AddComponent<PhotonView>();
        powerunemain main = rune.AddComponent<powerunemain>();
        Set(main, "fronback", true);
        // Five runes are children of PowerRune at x = -4 + 2i, giving -4, -2, 0, 2, 4 (i = 3 gives
        // 2). Each rune's private ID equals its slot in main.powerunes.
        for (int i = 0; i < 5; i++)
        {
            GameObject r = Sphere(Make("Rune" + i, -4 + 2 * i, 0, 0, rune), 0.5f, true);
            r.AddComponent<MeshRenderer>();
            r.AddComponent<PhotonView>();
            Set(r.AddComponent<powerune>(), "ID", i);
            main.powerunes[i] = r;
        }

        GameObject sentry = Make("Sentry", -1.4f, 0, 10);
        sentry.AddComponent<PhotonView>();
        sentry.AddComponent<CharacterController>().radius = 0.2f;
        railspherecombat combat = sentry.AddComponent<railspherecombat>();
        combat.Sentry = sentry;
        Set(combat, "displayHealth", Label<TextMesh>("SentryHP", sentry));
        betterrailscript rail = sentry.AddComponent<betterrailscript>();
        rail.movespeed = 1;
        rail.bulletorg = Make("bulletorg", parent: sentry).transform;
        // The detection zone is a separate root trigger of radius 4 at z = 3, seven units in front
        // of the sentry. Its private Sentry field points at the sentry object.
        Set(Sphere(Make("SentryZone", -1.4f, 0, 3), 4, true).AddComponent<sentry_detection>(), "Sentry", sentry);

        Sphere(Make("Regen", 10, 0, -20), 2, true).AddComponent<regen>();
        // The same cooldownreductionarea component serves three zones, told apart by state 0, 1
        // and 2.
        Sphere(Make("CooldownZone", -10, 0, -20), 2, true).AddComponent<cooldownreductionarea>().state = 0;
        Sphere(Make("ArtilleryZone", -10, 0, -10), 2, true).AddComponent<cooldownreductionarea>().state = 1;
        Sphere(Make("SupplyZone", 10, 0, -10), 2, true).AddComponent<cooldownreductionarea>().state = 2;
        GameObject top = Sphere(Make("IslandTop", 20, 0, 10), 2, true);
        top.AddComponent<topoftheisland>();
        Sphere(Make("IslandLift", 20, 0, 0), 2, true).AddComponent<uptheisland>().tops = top.transform;
        Sphere(Make("MasterZone", -20, 0, 0), 2, true).AddComponent<ontriggerenter>();

        GameObject number = Make("PlayerNumber", 0, 3, -28);
        number.AddComponent<TextMesh>();
        number.AddComponent<PhotonView>();
        number.AddComponent<EnemyNumberCoutner>();
        rotatearound orbiter = Make("Orbiter", 3, 10, 0).AddComponent<rotatearound>();
        orbiter.torot = Make("OrbitCentre", 0, 10, 0);
        orbiter.speed = 30;
        orbiter.rotax = 2;
        Make("Spinner", 0, 8, 0).AddComponent<spinbit>().FrontorBack = true;
    }

    // A base, or a station (myBase set): trigger plates, the bottom one with isBottom 2, and a health TextMesh.
    static Base Station(string name, float x, float z, Base myBase)
    {
        // Stations and bases are built alike; IStation is true exactly when myBase is given.
        GameObject g = Make(name, x, 0, z);
        g.AddComponent<PhotonView>();
        Base b = g.AddComponent<Base>();
        Set(b, "IStation", myBase != null);
        Set(b, "myBase", myBase);
        // Two trigger plates sit 1.5 ahead of and behind the centre. Only the back one gets
        // isBottom 2.
        Sphere(Make(name + "Plate", 0, 0, 1.5f, g), 1, true).AddComponent<Baseplates>();
        Set(Sphere(Make(name + "Bottom", 0, 0, -1.5f, g), 1, true).AddComponent<Baseplates>(), "isBottom", 2);
        GameObject health = Make(name + "Health", 0, 2, 0, g);
        health.AddComponent<TextMesh>();
        health.AddComponent<Basehealthbar>().Besa = b;
        return b;
    }

    static void Training()
    {
        // Training also gives Playerinfo the shared roles array, so Prefabs must run before it
        // too.
        Make("Playerinfo").AddComponent<Playerinfo>().allroles = roles;
        lmao range = Make("Range").AddComponent<lmao>();
        range.Timer = Make("Score").AddComponent<Text>();
        range.Star = Button("Star", range.StartGame);
        // Makes three targets, Target1 to Target3, all at the origin, each pointing back at the
        // range with ragne 5.
        for (int i = 1; i <= 3; i++)
        {
            GameObject t = Sphere(Make("Target" + i), 0.5f, true);
            targetpractice target = t.AddComponent<targetpractice>();
            target.ragne = 5;
            target.lul = range;
            target.Targets = t;
        }
        GameObject ball = Sphere(Make("Ball"), 0.5f, false);
        moving move = ball.AddComponent<moving>();
        move.rb = ball.AddComponent<Rigidbody>();
        move.muti = 5000;

        // The camera starts at (0, 1, -4), the same as the follow offset, so it begins already in
        // place behind the ball at the origin.
        GameObject camera = Make("Camera", 0, 1, -4);
        Camera view = camera.AddComponent<Camera>();
        move.Camdirect = view;
        camerafollow follow = camera.AddComponent<camerafollow>();
        follow.target = ball.transform;
        follow.offset = new Vector3(0, 1, -4);
        follow.PlayerView = view;
        Slider capacity = Make("Capacity").AddComponent<Slider>();
        capacity.maxValue = 240;
        // Bullets and Missiles both fire from the camera view, and Bullets is given the capacity
        // slider that runs from 0 to 240.
        Bullets bullets = camera.AddComponent<Bullets>();
        bullets.bulletsource = view;
        bullets.lul = range;
        bullets.slider = capacity;
        bullets.bulletspeed = 30;
        bullets.attackspeed = 5;
        camera.AddComponent<Missiles>().bulletsource = view;
        // A solid sphere of radius 2 at z = 15, with no components beyond its collider.
        Sphere(Make("Wall", 0, 1, 15), 2, false);
    }
}
