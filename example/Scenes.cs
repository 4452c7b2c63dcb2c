// The game's scenes, built in code as Unity would read them from the scene files: each makes the
// objects its scene holds, named after the fields they fill, with the values the scene sets, and
// wires each button to the handler it calls. Prefabs lie under an inactive holder.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    /// <summary>The scenes in build order; the home scene is also loaded as "mainmenu".</summary>
    internal static void Register()
    {
        // Build order gives home index 0, WilsonHills 1, WhiteMountain 2, BusStops 3 and mainmenu
        // 4; both maps come from one builder, so they differ only in name.
        Engine.AddScene("home", Home);
        Engine.AddScene("WilsonHills", Map);
        Engine.AddScene("WhiteMountain", Map);
        Engine.AddScene("BusStops", BusStops);
        Engine.AddScene("mainmenu", Home);
    }

    /// <summary>
    /// Objects lie on the ground plane: x and z set the local position, y stays 0, and a child's
    /// place is relative to its parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float z = 0)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.localPosition = new Vector3(x, 0, z);
        // Engine wakes a script only when its object is active in the hierarchy; an active child
        // of an inactive holder does not count.
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Scene builders run while Load holds Awake back, so fields set after AddComponent are in
    /// place before any script wakes.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true, float x = 0, float z = 0) where T : Component =>
        Make(name, parent, active, x, z).AddComponent<T>();

    static Button Button(string name, GameObject parent, Action onClick, bool active = true)
    {
        var button = Add<Button>(name, parent, active);
        // The handler replaces any earlier onClick; Program's click command invokes it directly.
        button.onClick = onClick;
        return button;
    }

    /// <summary>One button a choice, each calling the handler with its index.</summary>
    static Button[] Choices(GameObject parent, Action<int> choose, params string[] names) =>
        names.Select((name, choice) => Button(name, parent, () => choose(choice))).ToArray();

    /// <summary>
    /// Bars start empty, at fill 0.
    /// </summary>
    static Image Bar(string name, GameObject parent)
    {
        var image = Add<Image>(name, parent);
        image.fillAmount = 0;
        return image;
    }

    /// <summary>
    /// Each bus gets the Player tag that BusStop, ParkingPoint and Program's commands look for, and
    /// the collider that enter passes to a trigger.
    /// </summary>
    static GameObject Bus(int number, GameObject prefabs)
    {
        var bus = Make("bus" + number, prefabs);
        bus.tag = "Player";
        bus.AddComponent<Collider>();
        return bus;
    }

    /// <summary>Each scene holds its own sound, ads and billing managers, the sound first.</summary>
    static void Managers()
    {
        // SoundManager's Awake fetches the AudioSource with GetComponent, so the source must sit
        // on the same object.
        var sound = Make("SoundManager");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>().buttonClickClip = new AudioClip { name = "buttonClick" };
        // AdsManager destroys its own object in Awake once RemoveAds is saved as 1.
        Make("AdsManager").AddComponent<AdsManager>();
        Make("Purchaser").AddComponent<Purchaser>();
    }

    /// <summary>The store panel: child 0 holds the offers, child 1 thanks for a purchase.</summary>
    static IAP Store(GameObject canvas)
    {
        // The IAP component lives on the canvas; its panel starts hidden and opens through
        // OpenIAPPAnel.
        var iap = canvas.AddComponent<IAP>();
        iap.iapPanel = Make("iapPanel", canvas, false);
        var offers = Make("offers", iap.iapPanel);
        // Offer buttons call IAP, not Purchaser, so every store click goes through the canvas
        // component.
        Button("BuyRemoveAds", offers, iap.BuyRemoveAds);
        Button("BuyLevels", offers, iap.BuyLevels);
        Button("BuyVehicles", offers, iap.BuyVehicles);
        Button("BuyCoins20000", offers, iap.BuyCoins20000);
        Button("BuyCoins50000", offers, iap.BuyCoins50000);
        Button("BuyCoins100000", offers, iap.BuyCoins100000);
        Button("CloseIAPPAnel", offers, iap.CloseIAPPAnel);
        // Two buttons share the name CloseIAPPAnel; Program's click takes the first active one,
        // which is among the offers while the thanks panel is hidden.
        Button("CloseIAPPAnel", Make("purchased", iap.iapPanel, false), iap.CloseIAPPAnel);
        return iap;
    }

    static void Home()
    {
        // Each scene builds its own managers, so the static instances point at this scene's
        // objects once they wake.
        Managers();
        var canvas = Make("Canvas");
        var menu = canvas.AddComponent<MainMenu>();
        var iap = Store(canvas);
        // This Text is shared: the garage gets the same object as its userCoinsText.
        menu.coinsText = Add<Text>("coinsText", canvas);

        // The settings component's own object doubles as its panel, so the sound, control and tick
        // objects are its children.
        var settings = Add<setting>("settings", canvas);
        var panel = settings.gameObject;
        settings.SoundOn = Button("SoundOn", panel, settings.OnClickSoundon).gameObject;
        settings.SoundOf = Button("SoundOf", panel, settings.OnClickSoundof).gameObject;
        settings.OnClickUI = Button("OnClickUI", panel, settings.OnClickUiButton).gameObject;
        settings.OnClickSteering = Button("OnClickSteering", panel, settings.OnClickSteeringButton).gameObject;
        settings.OnClickTilt = Button("OnClickTilt", panel, settings.OnClickTiltButton).gameObject;
        settings.UITick = Make("UITick", panel);
        settings.SteeringTick = Make("SteeringTick", panel);
        settings.TiltTick = Make("TiltTick", panel);

        // Only the setup panel is active at start; its Next button calls MainMenu.OnClickNext,
        // which hides it and shows the garage.
        var setup = menu.gameplaySelection = Make("gameplaySelection", canvas);
        Choices(setup, menu.OnClickMode, "FreeDrive", "Career");
        Choices(setup, menu.OnClickEnv, "WilsonHills", "WhiteMountain");
        // Each choice passes its index: Rain calls OnClickType(2), WhiteMountain calls
        // OnClickEnv(1) and Career calls OnClickMode(1).
        Choices(setup, menu.OnClickType, "Day", "Night", "Rain", "Snow");
        Button("Next", setup, menu.OnClickNext);
        Button("Store", setup, iap.OpenIAPPAnel);

        // The garage starts hidden and holds the setup panel, the store panel and the coins text.
        var garage = Add<VehicalSelection>("vehicalSelection", canvas, false);
        panel = menu.vehicalSelection = garage.gameObject;
        garage.gameplaySelection = setup;
        garage.iapPanel = iap.iapPanel;
        garage.userCoinsText = menu.coinsText;
        garage.gerage = Make("gerage", panel);
        // The six models bus1 to bus6 all start hidden; index i matches every array below, so the
        // third bus costs 2500 with speed 0.6, brake 0.6, handling 0.7 and power 0.6.
        garage.Busues = Enumerable.Range(1, 6).Select(i => Make("bus" + i, garage.gerage, false)).ToArray();
        garage.VehicalPrices = new[] { 0, 1000, 2500, 5000, 8000, 12000 };
        garage.speedArr = new[] { 0.4f, 0.5f, 0.6f, 0.7f, 0.8f, 0.9f };
        garage.brakeArr = new[] { 0.5f, 0.5f, 0.6f, 0.6f, 0.7f, 0.8f };
        garage.handlingArr = new[] { 0.6f, 0.5f, 0.7f, 0.6f, 0.8f, 0.7f };
        garage.powerArr = new[] { 0.3f, 0.5f, 0.6f, 0.8f, 0.8f, 1f };
        garage.speedImage = Bar("speedImage", panel);
        garage.brakeImage = Bar("brakeImage", panel);
        garage.handlingImage = Bar("handlingImage", panel);
        garage.powerImage = Bar("powerImage", panel);
        // The price text sits inside a hidden price object; the lock and the unlock button also
        // start hidden, so click UnlockBtn is refused until the garage shows it.
        garage.priceTxt = Add<Text>("priceTxt", Make("price", panel, false));
        garage.Lock = Make("Lock", panel, false);
        garage.UnlockBtn = Button("UnlockBtn", panel, garage.OnclickBuy, false).gameObject;
        garage.playbtn = Button("playbtn", panel, garage.OnClickNext).gameObject;
        Button("Left", panel, garage.OnClickLeft);
        Button("Right", panel, garage.OnClickRight);
        Button("Back", panel, garage.OnClickBack);
        Button("Store", panel, garage.OnClickStore);

        var levels = Add<LevelSelection>("levelSelection", canvas, false);
        garage.levelSelection = levels.gameObject;
        levels.vehicalSelection = panel;
        levels.iapPanel = iap.iapPanel;
        // Fifteen buttons, Level1 to Level15, pass indexes 0 to 14, so Level7 calls
        // OnClickLevel(6).
        levels.levelButtons = Choices(levels.gameObject, levels.OnClickLevel, Enumerable.Range(1, 15).Select(i => "Level" + i).ToArray());
        foreach (var button in levels.levelButtons)
        {
            // Every level button gets an unlocked child and then a locked child, both active.
            Make("unlocked", button.gameObject);
            Make("locked", button.gameObject);
        }
        Button("Back", levels.gameObject, levels.OnClickBack);
        Button("Store", levels.gameObject, levels.OnClickStore);

        // The insufficent popup hangs off the canvas, hidden; its OK button hides it again through
        // a lambda, with no script involved.
        garage.insufficent = Make("insufficent", canvas, false);
        Button("OK", garage.insufficent, () => garage.insufficent.SetActive(false));
        // Garage and level selection share one hidden loading panel.
        garage.loadingPanel = levels.loadingPanel = Make("loadingPanel", canvas, false);
    }

    static void Map()
    {
        Managers();
        var game = Add<GameManager>("GameManager");
        var camera = Make("Main Camera");
        camera.tag = "MainCamera";
        game.rccCam = camera.AddComponent<RCC_Camera>();
        // The horn clip goes on the camera's AudioSource.
        camera.AddComponent<AudioSource>().clip = new AudioClip { name = "horn" };
        // RotateAroundCam starts disabled, so it gets no LateUpdate until enabled; it then reads
        // playerCar from the RCC_Camera on the same object.
        camera.AddComponent<RotateAroundCam>().enabled = false;
        Make("MapCanvas").AddComponent<MapCanvasController>();
        game.mapCam = Make("mapCam").transform;
        // ts and trafficSpawner refer to one object, as its component and its transform.
        game.ts = Add<TSTrafficSpawner>("trafficSpawner");
        game.trafficSpawner = game.ts.transform;
        game.directionalLight = Add<Light>("directionalLight");
        game.daySkybox = new Material { name = "daySkybox" };
        game.nightSkybox = new Material { name = "nightSkybox" };
        // The start point lies at x 10, z 20.
        game.startPoint = Make("startPoint", x: 10, z: 20).transform;

        game.soldiers = Make("soldiers", x: 60, z: 20);
        // The pick-up stop at x 60, z 25 carries the collider and the MapMarker; its passengers
        // soldier1 to soldier4 sit under soldiers at local x 1 to 4, world x 61 to 64.
        var pickUp = Add<ParkingPoint>("startParkingPoint", x: 60, z: 25);
        pickUp.gameObject.AddComponent<Collider>();
        pickUp.gameObject.AddComponent<MapMarker>();
        pickUp.passengers = Enumerable.Range(1, 4).Select(i => Make("soldier" + i, game.soldiers, x: i)).ToArray();
        pickUp.passengersPos = new Transform[4];
        game.startParkingPoint = pickUp.transform;

        // Buses, end points and weather are built under this inactive holder, so none of their
        // scripts wake while they stay there.
        var prefabs = Make("Prefabs", active: false);
        game.buses = Enumerable.Range(1, 6).Select(i => Bus(i, prefabs)).ToArray();
        foreach (var bus in game.buses)
        {
            var controller = bus.AddComponent<BusController>();
            // Each bus gets four seats at local x 1 to 4 and a door child carrying the Animator
            // that BusController.ResumeBus closes.
            controller.passengersPos = Enumerable.Range(1, 4).Select(i => Make("seat" + i, bus, x: i).transform).ToArray();
            controller.doorAnimator = Add<Animator>("door", bus);
        }
        // End points lie 100 apart on x along z 300, from endPoint1 at x 100 to endPoint15 at x
        // 1500, each with four drop slots at local x 1 to 4.
        game.endPoints = Enumerable.Range(1, 15).Select(i =>
        {
            var drop = Add<ParkingPoint>("endPoint" + i, prefabs, x: 100 * i, z: 300);
            drop.gameObject.AddComponent<Collider>();
            drop.passengersPos = Enumerable.Range(1, 4).Select(j => Make("drop" + j, drop.gameObject, x: j).transform).ToArray();
            return drop.transform;
        }).ToArray();
        game.rain = Make("rain", prefabs);
        game.snow = Make("snow", prefabs);

        var canvas = Make("Canvas");
        // The map's store is built as at home; GameManager keeps only its panel.
        game.iapPanel = Store(canvas).iapPanel;
        game.gameplay = Make("gameplay", canvas);
        Button("Pause", game.gameplay, game.Pause);
        Button("Horn", game.gameplay, game.Horn);
        Button("OpenStore", game.gameplay, game.OpenStore);
        // The door button starts hidden; ParkingPoint's trigger shows it when the Player-tagged
        // bus enters.
        game.doorButton = Button("doorButton", game.gameplay, game.Door, false).gameObject;
        // Program's show command prints GameManager's vehicleTotalHealth beside this bar.
        game.healthBar = Add<Image>("healthBar", Make("healthBarFrame", game.gameplay));

        game.pausePanel = Make("pausePanel", canvas, false);
        game.missionCompletePanel = Make("missionCompletePanel", canvas, false);
        game.missionFailPanel = Make("missionFailPanel", canvas, false);
        // Only the pause panel gets Resume and only the mission-complete panel gets Next.
        Button("Resume", game.pausePanel, game.Resume);
        Button("Next", game.missionCompletePanel, game.Next);
        // Each of the three panels gets its own Home and Restart; Program's click takes the first
        // active one, so it reaches only a panel that is showing.
        foreach (var panel in new[] { game.pausePanel, game.missionCompletePanel, game.missionFailPanel })
        {
            Button("Home", panel, game.Home);
            Button("Restart", panel, game.Restart);
        }

        // Buttons, Steering and Tilt call GameManager; the three ticks start active inside the
        // hidden panel.
        game.controlsPanel = Make("controlsPanel", canvas, false);
        Button("Buttons", game.controlsPanel, game.Buttons);
        Button("Steering", game.controlsPanel, game.Steering);
        Button("Tilt", game.controlsPanel, game.Tilt);
        game.buttonsTick = Make("buttonsTick", game.controlsPanel);
        game.steeringTick = Make("steeringTick", game.controlsPanel);
        game.tiltTick = Make("tiltTick", game.controlsPanel);

        game.instructionsPanel = Make("instructionsPanel", canvas, false);
        game.instructionsText = Add<Text>("instructionsText", game.instructionsPanel);
        // The instructions panel starts hidden with its text already filled.
        game.instructionsText.text = "Drive to the bus stop, open the door for the soldiers, then take them to the end point.";
        Button("CloseInstructions", game.instructionsPanel, game.CloseInstructions);
    }

    static void BusStops()
    {
        Managers();
        var play = Add<GamePlayController>("GamePlayController");
        // Here the camera holds only an RCC_Camera, tagged MainCamera through the component's
        // object.
        Make("Main Camera").AddComponent<RCC_Camera>().gameObject.tag = "MainCamera";
        var prefabs = Make("Prefabs", active: false);
        // Six buses again sit under the inactive holder; this scene gives them no BusController.
        play.Bus = Enumerable.Range(1, 6).Select(i => Bus(i, prefabs)).ToArray();
        // Start points StartP0 to StartP10 lie 100 apart on x, from 0 to 1000.
        play.StartP = Enumerable.Range(0, 11).Select(i => Make("StartP" + i, x: 100 * i)).ToArray();
        // Each run is two stops; the last run is the last stop alone.
        play.Missions = Enumerable.Range(0, 11).Select(i =>
        {
            // Mission i lies halfway past StartP i, at x 100i + 50, hidden, with a collider for
            // BusStop's trigger.
            var stop = Add<BusStop>("Mission" + i, active: false, x: 100 * i + 50);
            stop.gameObject.AddComponent<Collider>();
            // For example, Mission0 is false, Mission1 true, Mission8 false, Mission9 true and
            // Mission10 true.
            stop.lastStop = i % 2 == 1 || i == 10;
            return stop.gameObject;
        }).ToArray();

        var canvas = Make("Canvas");
        // The HUD holds the timer and a Pause button; the hidden Pause panel with the same name
        // has no Button, so click Pause reaches the HUD one.
        play.gameplay = Make("gameplay", canvas);
        play.TimeTxt = Add<Text>("TimeTxt", play.gameplay);
        Button("Pause", play.gameplay, play.OnclickPause);
        play.Pause = Make("Pause", canvas, false);
        play.LevelFailed = Make("LevelFailed", canvas, false);
        play.Levelcomplete = Make("Levelcomplete", canvas, false);
        Button("Resume", play.Pause, play.OnClickResume);
        // Earnings and time cost show on the complete panel, next to its next button.
        play.Earning = Add<Text>("Earning", play.Levelcomplete);
        play.timecost = Add<Text>("timecost", play.Levelcomplete);
        play.next = Button("next", play.Levelcomplete, play.OnClickNext).gameObject;
        // Each of the three panels gets Restart and MainMenu.
        foreach (var panel in new[] { play.Pause, play.LevelFailed, play.Levelcomplete })
        {
            Button("Restart", panel, play.OnClickRestart);
            Button("MainMenu", panel, play.OnClickMainMenu);
        }
    }
}
