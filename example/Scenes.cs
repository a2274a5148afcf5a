/*
 * Registers a builder for each scene name with SceneManager, and each builder creates that scene's
 * objects and wires their fields as a saved scene would. New and Add are the shared helpers: New
 * makes a named object, optionally under a parent, at a world position and possibly inactive, and
 * Add puts one component on a fresh object. A builder runs inside Engine.Step when a load is
 * pending, right after the previous scene's root objects are destroyed, so the scripts it adds get
 * Awake and Start later in that same step.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: builds each scene in code, as the engine would load it from its scene file.
public static class Scenes
{
    public static void Register()
    {
        SceneManager.scenes["MainMenu"] = BuildMainMenu;
        SceneManager.scenes["SelectionScene"] = BuildSelectionScene;
        SceneManager.scenes["MASHInGameLoading"] = () => New("Loading").AddComponent<InGameLoading>();
        SceneManager.scenes["Gameplay"] = BuildGameplay;
    }

    static GameObject New(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the root, so it is destroyed on the next scene load
        // unless it is kept.
        go.transform.parent = parent ? parent.transform : null;
        // The position is stored as given and is not relative to the parent, so callers pass the
        // parent's x again for children, as AddGarageCar and the level loop do.
        go.transform.position = new Vector3(x, y, z);
        // Objects made inactive here are skipped by GameObject.Find and get no Awake until they
        // are activated.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return New(name, parent).AddComponent<T>();
    }

    static void AddFpsCounter()
    {
        var fps = New("FPSCounter");
        fps.AddComponent<FPSCalculator>().textUI = fps.AddComponent<Text>();
    }

    static void BuildMainMenu()
    {
        var menu = New("MainMenu").AddComponent<MainMenu>();
        // The settings dialog starts hidden, and its two controls are its children, so they are
        // inactive with it.
        menu.settingsDialog = New("SettingsDialog", null, 0, 0, 0, false);
        var settings = menu.settingsDialog.AddComponent<Settings>();
        settings.graphicsQualityDD = Add<Dropdown>("GraphicsQuality", menu.settingsDialog);
        settings.autoGqToggle = Add<Toggle>("AutoQuality", menu.settingsDialog);
        AddFpsCounter();
        // Add returns the Camera, so the orbit script goes on the camera's own object and the
        // position set through it moves the camera.
        var orbit = Add<Camera>("ShowroomCamera").gameObject.AddComponent<OrbitCameraScript>();
        orbit.transform.position = new Vector3(0, 2, -6);
        orbit.Target = New("ShowroomCar");
        Add<EventSystem>("EventSystem");
    }

    static GarageVehicleProps AddGarageCar(string name, float x)
    {
        var car = New(name, null, x);
        // The trigger sits at the car's x, and the camera point sits at that x five units back on
        // z: for SportsCar it is at (-4, 0, -5).
        var trigger = New(name + "Trigger", car, x);
        trigger.AddComponent<BoxCollider>();
        trigger.AddComponent<GarageVehicle>();
        return new GarageVehicleProps { name = name, vehicle = car, colorSelCamPosition = New(name + "CameraPoint", car, x, 0, -5).transform };
    }

    static void BuildSelectionScene()
    {
        var garage = New("Garage").AddComponent<GarageController>();
        garage.vehicleSelPanel = New("VehiclePanel");
        garage.colorSelPanel = New("ColorPanel");
        garage.colorSelPanel.AddComponent<VehicleColorSelection>();
        garage.enviromentSelPanel = New("EnvironmentPanel");
        garage.enviromentSelPanel.AddComponent<EnviromentSelection>();
        garage.partnerSelPanel = New("PartnerPanel");
        var partners = garage.partnerSelPanel.AddComponent<PartnerSelection>();
        partners.partners = new[]
        {
            new Partner { name = "Mia", age = 24, spriteImage = new Sprite() },
            new Partner { name = "Leo", age = 27, spriteImage = new Sprite() },
            new Partner { name = "Zoe", age = 22, spriteImage = new Sprite() }
        };
        partners.partnerNameUI = Add<Text>("PartnerName", garage.partnerSelPanel);
        partners.partnerAgeUI = Add<Text>("PartnerAge", garage.partnerSelPanel);
        partners.partnerImageUI = Add<Image>("PartnerImage", garage.partnerSelPanel);
        partners.nextBtn = Add<Button>("NextButton", garage.partnerSelPanel);
        partners.prevBtn = Add<Button>("PreviousButton", garage.partnerSelPanel);
        partners.playFadeAnim = true;

        garage._mainCamera = Add<Camera>("MainCamera");
        garage._colorSelCam = New("ColorCamera", null, 0, 0, 0, false).AddComponent<Camera>();
        // The mask 1 << 8 = 256 selects only layer 8, which the wall below is put on, so the
        // orbit's line checks can hit only that wall.
        garage._colorSelCam.gameObject.AddComponent<DragMouseOrbit>().Layermask = 1 << 8;
        var wall = Add<BoxCollider>("GarageWall");
        wall.gameObject.layer = 8;
        wall.transform.position = new Vector3(0, 0, 8);
        // The wall is a 40 by 10 by 1 box centred at z = 8, so it spans x from -20 to 20 and z
        // from 7.5 to 8.5.
        wall.size = new Vector3(40, 10, 1);

        var player = New("Player");
        player.tag = "Player";
        player.AddComponent<BoxCollider>();
        garage._joystickBase = Add<Image>("JoystickBase").gameObject;
        garage._joystickHandle = Add<Image>("JoystickHandle").gameObject;
        garage._vehicles = new[] { AddGarageCar("SportsCar", -4), AddGarageCar("Pickup", 4) };
        Add<EventSystem>("EventSystem");
        AddFpsCounter();
    }

    static void BuildGameplay()
    {
        var manager = New("GameplayManager").AddComponent<GameplayManager>();
        var car = New("PlayerCar");
        car.tag = "Player";
        car.AddComponent<RCC_CarControllerV3>();
        var body = New("PlayerColider", car);
        body.tag = "PlayerColider";
        body.AddComponent<BoxCollider>();
        // Hold takes the car and its collider child out of GameObject.all, so Find can't reach
        // them and their scripts don't run, while the manager keeps the car in playerVehicle as a
        // template.
        Engine.Hold(car);
        manager.playerVehicle = car;

        // In the order EnviromentSelection numbers them: city, offroad, desert.
        string[] names = { "City", "Offroad", "Desert" };
        manager.levels = new GameObject[3];
        manager.levelsInfo = new LevelInfo[3];
        for (int i = 0; i < 3; i++)
        {
            // Levels are spaced 100 units apart on x: City at 100, Offroad at 200 and Desert at
            // 300, each with its obstacle 30 units ahead on z.
            float x = 100 * (i + 1);
            manager.levels[i] = New(names[i], null, x);
            var obstacle = New(names[i] + "Obstacle", manager.levels[i], x, 0, 30);
            obstacle.AddComponent<BoxCollider>();
            obstacle.AddComponent<LevelFailer>();
            // The targets grow with the index: i = 0 needs a score of 45 within 30 s and has 3
            // rings, while i = 2 needs 75 within 60 s and has 5 rings.
            manager.levelsInfo[i] = new LevelInfo
            {
                playerPosition = New(names[i] + "Start", manager.levels[i], x).transform,
                minScoretoCompleteLevel = 45 + 15 * i,
                time = 30 + 15 * i,
                totalRings = 3 + i
            };
        }

        manager.GPSH = New("ResultScreens").AddComponent<GameplayScreensHandler>();
        // Both result screens start inactive as children of ResultScreens, until the handler
        // activates one of them.
        manager.GPSH.levelCompleteScreen = New("LevelCompleteScreen", manager.GPSH.gameObject, 0, 0, 0, false);
        manager.GPSH.levelFailedScreen = New("LevelFailedScreen", manager.GPSH.gameObject, 0, 0, 0, false);
        manager.timer = New("Timer").AddComponent<Timer>();
        manager.timer.timerText = manager.timer.gameObject.AddComponent<Text>();

        var rccCanvas = New("RCCCanvas");
        rccCanvas.AddComponent<Canvas>().targetDisplay = 1;
        manager.RccCanvas = New("RCCControls", rccCanvas);
        manager.RccCamera = Add<Camera>("RCCCamera").gameObject;
        manager.GameplayCanvas = New("GameplayCanvas");
        manager.ringsText = Add<Text>("Rings", manager.GameplayCanvas);
        manager.currentDriftScore = Add<Text>("DriftScore", manager.GameplayCanvas);
        manager.levelTotalScore = Add<Text>("TotalScore", manager.GameplayCanvas);
        manager.drift = New("DriftBadge", manager.GameplayCanvas);
        manager.instructionPanel = New("InstructionPanel", null, 0, 0, 0, false);
        manager.ObjectiveScreen = New("ObjectiveScreen", null, 0, 0, 0, false);
        manager.ObjectiveText = manager.ObjectiveScreen.AddComponent<Text>();
        manager.missionStartAnimCanvas = New("MissionStartCanvas");
        // The mission-start animation's event hands control back after three seconds.
        manager.Invoke("BackToGameplay", 3);

        var rolling = Add<Camera>("RollingCamera");
        // Only the Camera and Animator are disabled; the RollingCamera script on the same object
        // stays enabled, so its scheduled call still runs.
        rolling.enabled = false;
        rolling.gameObject.AddComponent<Animator>().enabled = false;
        // The intro animation's event ends the rolling camera after five seconds.
        rolling.gameObject.AddComponent<RollingCamera>().Invoke("DisableRollingCam", 5);
    }
}
