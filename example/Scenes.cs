/*
 * Builds the game's three scenes in code and registers them with Engine, which runs a scene's
 * builder when that scene loads. Each builder creates objects through the small helpers at the end
 * (Go, Box, Point, Label, Panel, Sound, Gun, Enemy and others), adds components and assigns the
 * fields those components read. Engine.Load runs a builder with Engine.building set, so no Awake
 * or OnEnable runs until the whole scene exists; only then are the root objects refreshed. Because
 * of this, fields can be wired in any order within a builder. The exceptions are calls that look
 * objects up at build time: Timer uses Engine.Find and the FinalTrigger uses
 * GetComponentInChildren, so their targets must already exist.
 */
using System.Collections.Generic;
using System.Reflection;
using CnControls;
using CoverShooter;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// The game's scenes, in build order, built the way the editor's scenes hold them: every script in
/// its scene, every field its code reads wired, blank clips and objects for the missing art.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order of these calls sets the build indexes: logo is 0, menu is 1 and level_1 is 2, so
    /// SceneManager.LoadScene(2) loads the level. The names must match the strings that scripts
    /// load by, such as nextLevelName and gameSceneName below.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("logo", Logo);
        Engine.AddScene("menu", Menu);
        Engine.AddScene("level_1", Level);
    }

    static void Logo()
    {
        var logo = Go("Logo");
        logo.AddComponent<Image>();
        var fader = logo.AddComponent<ScreenFader>();
        // This must equal a name registered in Register. For any other name, Engine.Index gives
        // -1, and LoadLater then only logs an error instead of loading.
        fader.nextLevelName = "menu";
        fader.showLogoDelay = 3;
    }

    static void Menu()
    {
        var ads = Go("AdsManager").AddComponent<AdsManager>();
        ads.adcolonyAppId_GP = "app-gp";
        ads.adcolonyZone_GP = "zone-gp";
        ads.adcolonyZoneV4VC_GP = "zone-gp-reward";
        ads.adcolonyAppId_Amazon = "app-amazon";
        ads.adcolonyZone_Amazon = "zone-amazon";
        ads.adcolonyZoneV4VC_Amazon = "zone-amazon-reward";
        ads.adcolonyAppId_AppStore = "app-ios";
        ads.adcolonyZone_AppStore = "zone-ios";
        ads.adcolonyZoneV4VC_AppStore = "zone-ios-reward";
        // If these ids reach Advertisement.Initialize, they must be non-empty.
        // Advertisement.IsReady is true only after Initialize has received a non-empty id.
        ads.unityadsGameId_GP = "100001";
        ads.unityadsGameId_AppStore = "100002";
        ads.unityadsZoneV4VC = "rewardedVideo";
        ads.unityadsDefaultZone = "video";
        // The chained assignment runs right to left, so all six flags end up true.
        ads.adsInMainMenu = ads.adsInGarage = ads.adsInLoading = ads.adsAtPause = ads.adsAtMissionEnd = ads.adsInGame = true;
        ads.delayBetweenAds = 30;

        var menuGui = Go("MenuGui");
        // The loading screen starts inactive, and this one object is shared: it is both
        // menu.loadingGui and the play button's loadPanel.
        var loading = Go("LoadingGui", null, false);
        var menu = Go("MainMenu").AddComponent<MainMenu>();
        menu.gameSceneName = "level_1";
        menu.accName = "example-developer";
        menu.gameBundle = "com.example.city";
        menu.menuGui = menuGui;
        menu.loadingGui = loading;
        var play = Go("PlayButton", menuGui).AddComponent<Utils>();
        play.savePanel = Go("SaveChoice", null, false);
        play.loadPanel = loading;
        // Sound returns the AudioSource, so AudioClick is added to the same ClickButton object
        // that holds the click clip.
        Sound("ClickButton", menuGui, "click").gameObject.AddComponent<AudioClick>();

        Music(Go("AudioManager"));
        Go("GoogleBadge").AddComponent<AmazonSwitcher>();
        // Both badges carry an AmazonSwitcher; only the second is marked with isAmazon.
        Go("AmazonBadge").AddComponent<AmazonSwitcher>().isAmazon = true;
        var picker = Go("ColorPicker").AddComponent<ColorPickerBySliders>();
        // The sliders start at 1, 0.5 and 0.25, and each becomes a child of the picker's object.
        picker.redSlider = Slider("Red", picker.gameObject, 1);
        picker.greenSlider = Slider("Green", picker.gameObject, 0.5f);
        picker.blueSlider = Slider("Blue", picker.gameObject, 0.25f);
        var adsTimer = Go("MenuAds").AddComponent<AdsPeriodically>();
        adsTimer.loc = Location.MainMenu;
        adsTimer.timeToShowAds = 45;
    }

    static void Level()
    {
        var manager = Go("GameManager");
        var game = manager.AddComponent<GameManager>();
        var save = manager.AddComponent<SaveManager>();
        // The lists start empty here so that the later AddRange and Add calls on save.enemies and
        // save.objects have a list to fill.
        save.saveObjs = new List<SaveManager.Saving>();
        save.enemies = new List<CharacterMotor>();
        save.objects = new List<GameObject>();
        Music(Go("AudioManager"));
        var shop = Go("ShopManager").AddComponent<ShopManager>();
        // Box centres the collider at half the height above the position. A 1-high box at y -1
        // therefore spans y -1 to 0, which puts the ground's top at 0, where the player, car and
        // bandits stand.
        Box("Ground", null, 0, -1, 0, 1000, 1, 1000, false);
        // The medkit is marked as an asset, so Engine.Find skips it. This one object is the drop
        // item handed to every bandit below.
        var loot = Engine.Asset(Pickup("Medkit", Item.ItemObject.Heal, 25, 0, 0));

        // The HUD and the panels.
        var canvas = Go("Canvas");
        game.textCoins = Label("Coins", canvas);
        // CoinUp gets an Animator and starts hidden.
        game.coinUp = Label("CoinUp", canvas).gameObject;
        game.coinUp.AddComponent<Animator>();
        game.coinUp.SetActive(false);
        // Panel makes each panel inactive, with a child label named by the third argument. The
        // fourth argument adds an Animator only to MissPay and SuccessPanel.
        game.missPay = Panel("MissPay", canvas, "MissPayText", true);
        game.successPanel = Panel("SuccessPanel", canvas, "SuccessText", true);
        game.savePanel = Panel("SavePanel", canvas, "SaveText", false);
        game.gameOverPanel = Panel("GameOverPanel", canvas, "FinalText", false);
        var tps = Go("TPSPanel", canvas);
        var carPanel = Go("CarPanel", canvas, false);
        var inOut = Go("InOutCar", canvas);
        game.grenadeIcon = Go("GrenadeIcon", tps, false);
        game.kitIcon = Go("KitIcon", tps, false);
        // The fill is a child of the hidden kit icon. It starts at 0, because a new Image's
        // fillAmount is 1 here.
        game.fillKit = Go("KitFill", game.kitIcon).AddComponent<Image>();
        game.fillKit.fillAmount = 0;
        game.gas = Go("GasPedal", carPanel).AddComponent<RCC_UIController>();
        game.brake = Go("BrakePedal", carPanel).AddComponent<RCC_UIController>();
        game.fuelFill = Go("FuelFill", carPanel).AddComponent<RectTransform>();
        // This same array object is given to every ShopPoint in the buildings loop.
        var sticks = new[] { Go("MoveStick", tps).AddComponent<SimpleJoystick>(), Go("LookStick", tps).AddComponent<SimpleJoystick>() };
        var over = Go("GameOver", game.gameOverPanel).AddComponent<GameOver>();
        over.Menu = Go("GameMenu", canvas, false);

        // The shop panel: every widget starts hidden.
        var panel = Go("ShopPanel", canvas, false);
        shop.shopPanel = panel;
        shop.healthBar = Go("HealthBar", panel, false);
        shop.healthBarCar = Go("CarHealthBar", panel, false);
        shop.fuelBar = Go("FuelBar", panel, false);
        // FuelFill2 sits inside the shop's fuel bar but is assigned to the game manager, not to
        // the shop.
        game.fuelFill2 = Go("FuelFill2", shop.fuelBar).AddComponent<RectTransform>();
        shop.rifleAmmoText = Go("RifleAmmoText", panel, false);
        shop.grenAmmoText = Go("GrenadeAmmoText", panel, false);
        shop.kitImage = Go("KitImage", panel, false);
        shop.buildName = Label("BuildName", panel);
        shop.missionPanel = Go("MissionPanel", panel, false);
        shop.missionText = Label("MissionText", shop.missionPanel);
        shop.refill = Go("RefillButton", panel, false);
        shop.repair = Go("RepairButton", panel, false);
        shop.deliver = Go("DeliverButton", panel, false);
        shop.health = Go("HealthButton", panel, false);
        shop.smallFirstAidKit = Go("SmallKitButton", panel, false);
        shop.bigFirstAidKit = Go("BigKitButton", panel, false);
        shop.rifle = Go("RifleButton", panel, false);
        shop.ammoRifle = Go("RifleAmmoButton", panel, false);
        shop.grenade = Go("GrenadeButton", panel, false);
        shop.saveGame = Go("SaveButton", panel, false);
        shop.take = Go("TakeButton", panel, false);
        shop.returnButt = Go("ReturnButton", panel, false);
        shop.TPSPanel = tps;
        shop.carPanel = carPanel;
        shop.inOutCar = inOut;

        // The player, with a pistol in hand and a rifle still locked.
        var player = Box("Player", null, 0, 0, 0, 1, 2, 1, false);
        player.tag = "Player";
        game.player = player.AddComponent<CharacterHealth>();
        // Gun sets a clip of 10 for both weapons; the pistol has 60 ammo and the rifle 0.
        var pistol = Gun("Pistol", player, 60);
        var rifle = Gun("Rifle", player, 0);
        var motor = player.AddComponent<CharacterMotor>();
        // The pistol is listed first and the rifle second, which matches the order of weaponBars
        // and their Targets below.
        motor.Weapons = new[] { new WeaponDescription { Item = pistol.gameObject }, new WeaponDescription { Item = rifle.gameObject } };
        motor.Gun = pistol;
        var bars = player.AddComponent<PlayerAmmo>();
        bars.weaponBars = new[] { Go("PistolBar", tps).AddComponent<AmmoBar>(), Go("RifleBar", tps).AddComponent<AmmoBar>() };
        bars.weaponBars[0].Target = pistol;
        bars.weaponBars[1].Target = rifle;
        // RCC_EnterExitCar.Act makes rootOfPlayer a child of the car and moves it there, and Act2
        // hides meshOfPlayer. That is why the mesh is a child of the player and the root is the
        // player itself.
        var rig = Go("PlayerRig", player).AddComponent<RCC_EnterExitPlayer>();
        rig.meshOfPlayer = Go("PlayerMesh", player);
        rig.rootOfPlayer = player;
        Ammo("RifleAmmoUI", tps, UIAmmo.rifle, motor);
        Ammo("GrenadeAmmoUI", tps, UIAmmo.grenade, motor);
        // Ammo returns the AmmoUI, so the kit fill image is set only on the kit's UI.
        Ammo("KitUI", tps, UIAmmo.kit, motor).kit = Go("KitUIFill", tps).AddComponent<Image>();

        // The car.
        var car = Box("Car", null, 0, 0, 0, 2, 1.5f, 4, false);
        car.tag = "Car";
        car.AddComponent<Rigidbody>().mass = 1000;
        game.car = car.AddComponent<CharacterHealth>();
        // The chained assignment sets Health to 1000 first and then MaxHealth. CharacterHealth
        // starts both at 100.
        game.car.MaxHealth = game.car.Health = 1000;
        // RCC_CarControllerV3 takes the Rigidbody in its Awake. That Awake runs only after the
        // build, so the Rigidbody added above is found.
        car.AddComponent<RCC_CarControllerV3>();
        shop.car = car.AddComponent<RCC_EnterExitCar>();
        car.AddComponent<CarDamage>().smoke = Go("CarSmoke", car).AddComponent<ParticleSystem>();

        // The order matters: ShopName says GameManager casts currentSpawn to ShopName, so entries
        // 0 to 3 must stay start, hospital, police and city hall. CarStartPoint is entry 4. The
        // last argument of Point is the yaw in degrees.
        game.spawnPoints = new[]
        {
            Point("StartPoint", 0, 0, 0, 90), Point("HospitalPoint", 40, 0, 0, 0), Point("PolicePoint", 80, 0, 0, 180),
            Point("CityHallPoint", 120, 0, 0, 270), Point("CarStartPoint", 5, 0, 5, 90)
        };
        game.maxFuel = 10;
        game.fuelSpeed = 0.1f;
        game.sKit = new GameManager.FirstAidKit { color = new Color(0, 1, 0), heal = 25, allCountUse = 2 };
        game.bKit = new GameManager.FirstAidKit { color = Color.red, heal = 50, allCountUse = 3 };
        // Clip defaults to 1 second, which gives 1000 samples at 1000 Hz, in one channel.
        game.takeCoin = Clip("coin");
        game.dropCoin = Clip("coin_drop");
        game.medkit = Clip("medkit");
        game.winClip = Clip("win");
        game.IN = Clip("panel_in");
        game.OUT = Clip("panel_out");

        // The cameras.
        var cam = Go("MainCamera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        shop.TPCamera = cam.AddComponent<ThirdPersonCamera>();
        cam.AddComponent<ThirdPersonInput>();
        var follow = Go("CarCamera").AddComponent<SmoothFollow>();
        // Set writes private fields by reflection, so the strings must match the field names
        // exactly. Each value must also have the field's type, which is why these are 6f and 3f,
        // not ints.
        Set(follow, "target", car.transform);
        Set(follow, "distance", 6f);
        Set(follow, "height", 3f);
        Set(follow, "rotationDamping", 3f);
        Set(follow, "heightDamping", 2f);
        Go("ReflectionProbe").AddComponent<ReflectionProbe>().gameObject.AddComponent<RealtimeReflection>();
        Go("ReflectionProbe1").AddComponent<ReflectionProbe>().gameObject.AddComponent<RealtimeReflection1>();

        // The missions' sectors and their bandits.
        game.sectors = new[] { Go("Sector0A"), Go("Sector0B") };
        // SectorMis1 and SectorMis2 start inactive, while SectorMis3 is active.
        game.sectorMis1 = Go("SectorMis1", null, false);
        game.sectorMis2 = Go("SectorMis2", null, false);
        game.sectorMis3 = Go("SectorMis3");
        game.sectorsMis3Enemy = new[] { Go("SectorMis3Enemy") };
        game.secretSector = Go("SecretSector");
        game.deactVeh = Go("DeactVehicles", null, false);
        // Each bandit is a child of its sector. The sixth argument is mission, and x and z place
        // the bandit. Bandit4 and Bandit5 sit under inactive sectors, so Engine.Refresh keeps
        // their scripts from waking until their sector becomes active.
        save.enemies.AddRange(new[]
        {
            Enemy("Bandit1", game.sectors[0], 0, 10, 10, loot), Enemy("Bandit2", game.sectors[0], 0, 12, 10, loot),
            Enemy("Bandit3", game.sectors[1], 0, 33, 0, loot), Enemy("Bandit4", game.sectorMis1, 1, 60, 20, loot),
            Enemy("Bandit5", game.sectorMis2, 2, 90, 20, loot), Enemy("Boss", game.sectorsMis3Enemy[0], 3, 150, 40, loot),
            Enemy("Bandit6", game.secretSector, 4, 200, 60, loot)
        });

        // The buildings, their zones and the car's stands.
        foreach (var (name, building) in new[] { ("GasStation", ShopName.GasSt), ("Hospital", ShopName.Hospital), ("RepairStation", ShopName.RepairSt),
            ("Police", ShopName.Police), ("CityHall", ShopName.CityHall), ("GunShop", ShopName.GunShop) })
        {
            // All six shop boxes are the same 4x4x4 trigger at (0, 0, -50). Only buildName tells
            // them apart.
            var point = Box(name, null, 0, 0, -50, 4, 4, 4, true).AddComponent<ShopPoint>();
            point.buildName = building;
            point.sj = sticks;
        }
        // Only the gas zone sets gas. The repair zone keeps the default value.
        Box("GasZone", null, 0, 0, -60, 6, 4, 6, true).AddComponent<Deliver>().gas = true;
        Box("RepairZone", null, 20, 0, -60, 6, 4, 6, true).AddComponent<Deliver>();
        // Each point sits at the same x and z as its zone above: 0 and 20, at z -60.
        shop.gasPoint = Point("GasPoint", 0, 0, -60, 0);
        shop.repairPoint = Point("RepairPoint", 20, 0, -60, 0);

        // Pickups, the barrel, the glass columns and beam.
        save.objects.AddRange(new[]
        {
            Pickup("HealItem", Item.ItemObject.Heal, 25, -10, 0), Pickup("RifleAmmoItem", Item.ItemObject.Ammo, 30, -12, 0),
            Pickup("GrenadeItem", Item.ItemObject.Grenade, 2, -14, 0), game.sectorMis1, game.sectorMis2, game.sectorMis3
        });
        var barrel = Box("Barrel", null, 30, 0, 0, 1, 1.5f, 1, false);
        var barrelHealth = barrel.AddComponent<CharacterHealth>();
        // The barrel has 10 health. CharacterHealth.Deal sends OnDead once health reaches 0.
        barrelHealth.MaxHealth = barrelHealth.Health = 10;
        var expl = barrel.AddComponent<ExplBarrel>();
        expl.radius = 6;
        expl.destr = new[] { Go("BarrelFence") };
        // The explosion object is marked as an asset, so Engine.Find skips it and it stays out of
        // the scene until it is instantiated. Its ParticleSystem is added afterwards, to the same
        // object.
        expl.explParticle = Engine.Asset(Go("Explosion"));
        expl.explParticle.AddComponent<ParticleSystem>();
        var hydrant = Box("Hydrant", null, 28, 0, 0, 1, 1, 1, false);
        // This is the same layer 8 that Enemy gives every bandit.
        hydrant.layer = 8;
        hydrant.AddComponent<Animation>();
        hydrant.AddComponent<AudioSource>().clip = Clip("water");
        Go("HydrantWater", hydrant).AddComponent<ParticleSystem>();
        var beam = Go("Beam").AddComponent<DropBeam>();
        beam.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        beam.countColumnsForDrop = 2;
        beam.coins = 5;
        beam.mess = -7;
        // There are two columns, which matches countColumnsForDrop. Each column is a child of the
        // beam and points back to it through db.
        beam.columns = new[] { Column("GlassColumn1", beam), Column("GlassColumn2", beam) };

        // Secrets, zones, the save point and the end.
        var secret = Box("SecretPlace", null, 210, 0, 60, 4, 4, 4, true).AddComponent<FoundSecret>();
        secret.coins = 15;
        secret.miss = 4;
        var zone = Box("Sector2Zone", null, 60, 0, 0, 4, 4, 4, true).AddComponent<EnableObject>();
        zone.ID = 2;
        zone.obj = new[] { Go("Sector2Lights", null, false) };
        zone.dis = new[] { Go("Sector1Gate") };
        // The zone's object is saved together with the pickups and sectors above.
        save.objects.Add(zone.gameObject);
        var savePoint = Box("SavePoint", null, 100, 0, 30, 4, 4, 4, true).AddComponent<SavePoint>();
        savePoint.id = 3;
        savePoint.spawnPoint = Point("SavePointSpawn", 100, 0, 32, 0);
        var final = Box("FinalTrigger", null, 160, 0, 40, 4, 4, 4, true).AddComponent<FinalTrigger>();
        // This finds the Boss motor under SectorMis3Enemy, so it must run after the Enemy calls
        // above.
        final.enemies = new[] { game.sectorsMis3Enemy[0].GetComponentInChildren<CharacterMotor>() };
        // The reload timer starts inactive and has a null target. Its one entry has a delay of 10.
        final.active = new[] { Go("Ending", null, false), Timer("ReloadTimer", false, (TimedObjectActivator.Action.ReloadLevel, null, 10)) };
        final.deactive = new[] { tps };
        final.cross = shop.TPCamera;
        final.panel = Go("FinalPanel", canvas, false);
        final.black = Go("Black", canvas, false);
        final.clipFlyUp = Clip("fly_up");

        // The rest of the level's helpers.
        var adsTimer = Go("AdsTimer").AddComponent<AdsPeriodically>();
        adsTimer.loc = Location.InGame;
        adsTimer.timeToShowAds = 120;
        var controller = Go("GameController").AddComponent<GameController>();
        controller.carControls = carPanel;
        controller.tpsControls = tps;
        controller.buttonGetInOutCar = inOut;
        controller.buttonPause = Go("PauseButton", canvas);
        Go("CoverManager").AddComponent<CoverManager>();
        Go("Cover1").AddComponent<Cover>();
        Go("Cover2").AddComponent<Cover>();
        Box("MusicZone", null, 50, 0, 50, 4, 4, 4, true).AddComponent<MusicTrig>().ID = 1;
        Go("ResetScene").AddComponent<RCC_ResetScene>();
        // ActiveOr is given the Sector2Lights object that the Sector2 zone turns on.
        Go("ActiveOr").AddComponent<ActiveOr>().go = zone.obj[0];
        var civilian = Go("Civilian").AddComponent<MansTalking>();
        civilian.talking = Go("TalkBubble", civilian.gameObject);
        // Streetlight, Steam and Wreck must exist before the Timer call, because Timer resolves
        // names with Engine.Find during the build. Find returns the first non-asset object with
        // that name, including the inactive Streetlight.
        Go("Streetlight", null, false);
        Go("Steam");
        Go("Wreck");
        Timer("Timers", true, (TimedObjectActivator.Action.Activate, "Streetlight", 1), (TimedObjectActivator.Action.Deactivate, "Steam", 2), (TimedObjectActivator.Action.Destroy, "Wreck", 3));
        var debris = Go("Debris");
        Go("DebrisPart", debris);
        var destructor = debris.AddComponent<TimedObjectDestructor>();
        // These are private fields of TimedObjectDestructor, set by reflection with the exact
        // types: a float and a bool.
        Set(destructor, "m_TimeOut", 4f);
        Set(destructor, "m_DetachChildren", true);
    }

    /// <summary>
    /// A parent of null leaves the object at the root. SetActive runs after parenting, so an object
    /// made inactive here still hangs under its parent.
    /// </summary>
    static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent)
            go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// GetField looks only at instance non-public fields declared on the runtime type, not at
    /// private fields of its base classes. For a missing name, GetField returns null, and the
    /// SetValue call throws.
    /// </summary>
    static void Set(object target, string field, object value) => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    /// <summary>
    /// The sample count is seconds times 1000, at 1000 Hz in one channel. For example, 60 seconds
    /// gives 60000 samples, and the cast drops any fraction of a sample.
    /// </summary>
    static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

    /// <summary>
    /// Position is the base point of the box, and the collider is centred height/2 above it. For
    /// example, the car at y 0 with height 1.5 has its collider centred at y 0.75.
    /// </summary>
    static GameObject Box(string name, GameObject parent, float x, float y, float z, float width, float height, float depth, bool trigger)
    {
        var go = Go(name, parent);
        go.transform.position = new Vector3(x, y, z);
        var box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0, height / 2, 0);
        box.size = new Vector3(width, height, depth);
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// The rotation is only around the vertical axis. A yaw of 90 turns the point from +z to +x.
    /// </summary>
    static Transform Point(string name, float x, float y, float z, float yaw)
    {
        var t = Go(name).transform;
        t.position = new Vector3(x, y, z);
        t.rotation = Quaternion.Euler(0, yaw, 0);
        return t;
    }

    static Text Label(string name, GameObject parent) => Go(name, parent).AddComponent<Text>();

    static GameObject Panel(string name, GameObject parent, string text, bool animated)
    {
        var panel = Go(name, parent, false);
        Label(text, panel);
        if (animated)
            panel.AddComponent<Animator>();
        return panel;
    }

    static Slider Slider(string name, GameObject parent, float value)
    {
        var slider = Go(name, parent).AddComponent<Slider>();
        slider.value = value;
        return slider;
    }

    static AudioSource Sound(string name, GameObject parent, string clip, float seconds = 1)
    {
        var source = Go(name, parent).AddComponent<AudioSource>();
        source.clip = Clip(clip, seconds);
        return source;
    }

    /// <summary>
    /// The source clips and the clips in musics are separate objects, even where names repeat. The
    /// in-game track_1 source clip is 1 second long, while musics[0], also named track_1, is 60
    /// seconds.
    /// </summary>
    static void Music(GameObject go)
    {
        var music = go.AddComponent<AudioManager>();
        music.menuMusic = Sound("MenuMusic", go, "menu_theme", 60);
        music.inGameMusic = Sound("InGameMusic", go, "track_1");
        music.reload = Sound("Reload", go, "reload");
        music.click = Sound("Click", go, "click");
        music.musics = new[] { Clip("track_1", 60), Clip("track_2", 60), Clip("track_3", 60) };
        music.station = Clip("station");
        music.fail = Clip("fail");
    }

    /// <summary>
    /// Name copies the object's name. Every gun made here has a clip of 10.
    /// </summary>
    static Gun Gun(string name, GameObject owner, int ammo)
    {
        var gun = Go(name, owner).AddComponent<Gun>();
        gun.Name = name;
        gun.Ammo = ammo;
        gun.Clip = 10;
        return gun;
    }

    static AmmoUI Ammo(string name, GameObject parent, UIAmmo ammo, CharacterMotor motor)
    {
        // Label puts a Text on the new object, and the AmmoUI reads that same Text back into
        // ui.text.
        var ui = Label(name, parent).gameObject.AddComponent<AmmoUI>();
        ui.ammo = ammo;
        ui.text = ui.GetComponent<Text>();
        ui.pl = motor;
        return ui;
    }

    static GameObject Pickup(string name, Item.ItemObject kind, int effect, float x, float z)
    {
        // A pickup is a 1x1x1 trigger placed at y 3, above the ground's top at 0.
        var item = Box(name, null, x, 3, z, 1, 1, 1, true).AddComponent<Item>();
        item.item = kind;
        item.effect = effect;
        item.clip = Clip("pickup");
        return item.gameObject;
    }

    static CharacterMotor Enemy(string name, GameObject sector, int mission, float x, float z, GameObject loot)
    {
        // The bandit's box is a child of the sector, so the sector's active state governs it.
        var go = Box(name, sector, x, 0, z, 1, 2, 1, false);
        go.layer = 8;
        var motor = go.AddComponent<CharacterMotor>();
        motor.Gun = Gun(name + "Gun", go, 30);
        // Each bandit's only weapon is its own gun, a child object holding 30 ammo.
        motor.Weapons = new[] { new WeaponDescription { Item = motor.Gun.gameObject } };
        go.AddComponent<CharacterHealth>();
        go.AddComponent<Mis_Counter>().mission = mission;
        var drop = go.AddComponent<DropItem>();
        drop.item = loot;
        drop.isDrop = true;
        go.AddComponent<CarHit>();
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        var voice = go.AddComponent<BanditVoice>();
        voice.voices = new[] { Clip(name + "_shout"), Clip(name + "_threat") };
        // maxRND is 2, equal to the number of voice clips.
        voice.maxRND = 2;
        return motor;
    }

    static GameObject Column(string name, DropBeam beam)
    {
        var column = Go(name, beam.gameObject);
        column.AddComponent<AudioSource>();
        column.AddComponent<CharacterHealth>();
        var glass = column.AddComponent<GlassColumn>();
        glass.glassHit = Clip("glass_hit");
        // The shards start inactive, as a child of the column.
        glass.brokenGl = Go(name + "Shards", column, false);
        glass.db = beam;
        return column;
    }

    static GameObject Timer(string name, bool active, params (TimedObjectActivator.Action action, string target, float delay)[] entries)
    {
        var timer = Go(name, null, active).AddComponent<TimedObjectActivator>();
        // The array has exactly one slot for each tuple passed in. A null target name stays null
        // instead of being looked up, and any other name is resolved once, here, with Engine.Find.
        timer.entries.entries = new TimedObjectActivator.Entry[entries.Length];
        for (int i = 0; i < entries.Length; i++)
            timer.entries.entries[i] = new TimedObjectActivator.Entry { action = entries[i].action, target = entries[i].target == null ? null : Engine.Find(entries[i].target), delay = entries[i].delay };
        return timer.gameObject;
    }
}
