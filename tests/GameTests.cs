/*
 * Drives the game's scenes end to end as xUnit tests, moving time forward in whole frames instead
 * of real time. Each test starts from Engine.Reset and freshly registered scene builders. It then
 * loads a scene by name and drives objects by name, through SendMessage, through their fields or
 * through the input axes. Finally it steps frames and checks which objects exist and what their
 * components hold. Waits are frame counts, so the checks bracket when a delayed effect must and
 * must not have happened.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is global state: one test at a time, each from a fresh world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test and, with parallel
    /// runs turned off above, gives each one an empty world with its scenes registered again.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        Scenes.Register();
    }

    /// <summary>
    /// Steps whole 1/60 s frames: Wait(0.1f) rounds 6.0 to 6 steps and Wait(3.1f) gives 186, so no
    /// wait is finer than one frame.
    /// </summary>
    static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Step(1 / 60f);
        }
    }

    /// <summary>
    /// The single step matters: as the Play test shows, a requested scene only appears after a
    /// step, so lookups made before it would find nothing.
    /// </summary>
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step(1 / 60f);
    }

    static GameObject Find(string name) => GameObject.Find(name);

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static void Call(string name, string method, object value = null) => GameObject.Find(name).SendMessage(method, value);

    /// <summary>
    /// Sets the whole mouse state at once; since scroll defaults to 0, every call without a scroll
    /// also stops an earlier one.
    /// </summary>
    static void Mouse(bool held, float x, float y, float scroll = 0)
    {
        Input.mouseHeld = held;
        Input.axes["Mouse X"] = x;
        Input.axes["Mouse Y"] = y;
        Input.axes["Mouse ScrollWheel"] = scroll;
    }

    /// <summary>
    /// Stores the level under the environment key and waits 186 frames; times in the level tests,
    /// such as the failure between 29.5 and 30.1 s, count from the end of this wait.
    /// </summary>
    static void StartLevel(int level)
    {
        PlayerPrefs.SetInt(ConstantIdentifiers.Selected_Enviroment, level);
        Load("Gameplay");
        Wait(3.1f);
    }

    [Fact]
    public void SettingsDialogShowsAndStoresQuality()
    {
        Load("MainMenu");
        Call("MainMenu", "OpenSettingsDialog");
        Wait(0.1f);
        // The first open shows the defaults, quality index 3 and auto off; new values are then set
        // and their handlers called by name.
        Assert.Equal(3, Get<Dropdown>("GraphicsQuality").value);
        Assert.False(Get<Toggle>("AutoQuality").isOn);
        Get<Dropdown>("GraphicsQuality").value = 1;
        Call("SettingsDialog", "GQDropdown_OnValueChange");
        Get<Toggle>("AutoQuality").isOn = true;
        Call("SettingsDialog", "AutoGQ_OnValueChange");
        Call("MainMenu", "CloseSettingsDialog");
        Assert.Null(Find("SettingsDialog"));

        // Reloading without Engine.Reset must bring back index 1 and auto on, the values the
        // handlers stored.
        Load("MainMenu");
        Call("MainMenu", "OpenSettingsDialog");
        Wait(0.1f);
        Assert.Equal(1, Get<Dropdown>("GraphicsQuality").value);
        Assert.True(Get<Toggle>("AutoQuality").isOn);
    }

    [Fact]
    public void PlayLoadsGarageThroughLoadingScene()
    {
        Load("MainMenu");
        Call("MainMenu", "Play");
        // Each step moves one scene on: the loading scene after the first, the garage after the
        // second.
        Engine.Step(1 / 60f);
        Assert.Equal("MASHInGameLoading", SceneManager.loadedScene);
        Engine.Step(1 / 60f);
        Assert.Equal("SelectionScene", SceneManager.loadedScene);
    }

    [Fact]
    public void GarageTriggerShowsVehiclePanelForPlayerOnly()
    {
        Load("SelectionScene");
        // The wall's collider is ignored on enter and on exit; only the player's shows the panel,
        // marks the pickup as the vehicle about to be chosen, and hides the panel on exit.
        Call("PickupTrigger", "OnTriggerEnter", Get<Collider>("GarageWall"));
        Assert.Null(Find("VehiclePanel"));
        Call("PickupTrigger", "OnTriggerEnter", Get<Collider>("Player"));
        Assert.NotNull(Find("VehiclePanel"));
        Assert.Same(Find("Pickup"), GarageController.Instance.AboutToSelectVehicle.vehicle);
        Call("PickupTrigger", "OnTriggerExit", Get<Collider>("GarageWall"));
        Assert.NotNull(Find("VehiclePanel"));
        Call("PickupTrigger", "OnTriggerExit", Get<Collider>("Player"));
        Assert.Null(Find("VehiclePanel"));
    }

    [Fact]
    public void SelectingCarOpensColourViewAndBack()
    {
        Load("SelectionScene");
        // Selecting before any trigger has been entered must store nothing and open nothing, even
        // after two seconds.
        Call("Garage", "SelectVehicle");
        Wait(2);
        Assert.False(PlayerPrefs.HasKey(ConstantIdentifiers.Selected_Vehicle));
        Assert.Null(Find("ColorPanel"));

        Call("PickupTrigger", "OnTriggerEnter", Get<Collider>("Player"));
        Call("Garage", "SelectVehicle");
        // The choice is stored at once, but the colour view appears only between 1 and 1.6 s
        // later, with the player and main camera gone and the joystick handle transparent.
        Assert.Equal(1, PlayerPrefs.GetInt(ConstantIdentifiers.Selected_Vehicle));
        Wait(1);
        Assert.Null(Find("ColorPanel"));
        Wait(0.6f);
        Assert.Same(Find("Pickup"), Get<VehicleColorSelection>("ColorPanel").targetVehicle);
        Assert.Equal(Find("PickupCameraPoint").transform.position, Find("ColorCamera").transform.position);
        Assert.Same(Find("Pickup").transform, Get<DragMouseOrbit>("ColorCamera").target);
        Assert.Null(Find("Player"));
        Assert.Null(Find("MainCamera"));
        Assert.Equal(0, Get<Image>("JoystickHandle").color.a);

        // Going back reverses each of these within 1.6 s and destroys the colour camera.
        Call("Garage", "GoBackToGarage");
        Wait(1.6f);
        Assert.NotNull(Find("Player"));
        Assert.NotNull(Find("MainCamera"));
        Assert.NotNull(Find("VehiclePanel"));
        Assert.Null(Find("ColorCamera"));
        Assert.NotEqual(0, Get<Image>("JoystickHandle").color.a);
    }

    [Fact]
    public void ColourCameraOrbitsZoomsAndIsPulledInByWalls()
    {
        Load("SelectionScene");
        Call("SportsCarTrigger", "OnTriggerEnter", Get<Collider>("Player"));
        Call("Garage", "SelectVehicle");
        Wait(2);
        var orbit = Get<DragMouseOrbit>("ColorCamera");
        Vector3 car = Find("SportsCar").transform.position;
        // Measures from the car position read once above.
        float Distance() => (orbit.transform.position - car).magnitude;

        // A wall 3 units behind the car on z must pull the camera to under 2.6 units within six
        // frames; the wall then moves to z 8 so it stays out of the zoom checks.
        Find("GarageWall").transform.position = car - new Vector3(0, 0, 3);
        Wait(0.1f);
        Assert.True(Distance() < 2.6f);
        Find("GarageWall").transform.position = new Vector3(0, 0, 8);

        // A scroll of -10 must land on the far zoom end, 15, and +10 on the near end, 0.5, both to
        // 3 decimals.
        Mouse(false, 0, 0, -10);
        Wait(0.1f);
        Assert.Equal(15, Distance(), 3);
        Mouse(false, 0, 0, 10);
        Wait(0.1f);
        Assert.Equal(0.5f, Distance(), 3);

        Vector3 before = orbit.transform.position;
        // A held horizontal drag moves the camera around the car while the distance stays 0.5.
        Mouse(true, 1, 0);
        Wait(0.5f);
        Assert.NotEqual(before, orbit.transform.position);
        Assert.Equal(0.5f, Distance(), 3);
        // A Mouse Y of 10 for 30 frames must leave the pitch at 340, which eulerAngles reports for
        // -20 degrees.
        Mouse(true, 0, 10);
        Wait(0.5f);
        Assert.Equal(340, orbit.transform.eulerAngles.x, 2);
    }

    [Fact]
    public void PartnersWrapFadeAndSelect()
    {
        Load("SelectionScene");
        Call("Garage", "ShowPartnerSelPanel");
        Wait(0.1f);
        Assert.Equal("Mia", Get<Text>("PartnerName").text);
        // Previous from the first partner wraps to the last, Zoe; at 0.3 s the name is mid fade
        // and by 1.5 s the new name and image are fully shown.
        Call("PartnerPanel", "Previous");
        Wait(0.3f);
        Assert.InRange(Get<Text>("PartnerName").color.a, 0.1f, 0.9f);
        Wait(1.2f);
        Assert.Equal("Zoe", Get<Text>("PartnerName").text);
        Assert.Equal(1, Get<Image>("PartnerImage").color.a);
        // Next wraps back to Mia, and a second Next reaches the partner at index 1, which SelectIt
        // stores before swapping the partner panel for the environment panel.
        Call("PartnerPanel", "Next");
        Wait(1.5f);
        Assert.Equal("Mia", Get<Text>("PartnerName").text);
        Call("PartnerPanel", "Next");
        Wait(1.5f);
        Call("PartnerPanel", "SelectIt");
        Assert.Equal(1, PlayerPrefs.GetInt(ConstantIdentifiers.Selected_Partner));
        Assert.NotNull(Find("EnvironmentPanel"));
        Assert.Null(Find("PartnerPanel"));

        Load("SelectionScene");
        Call("Garage", "ShowPartnerSelPanel");
        Wait(0.1f);
        // The reload opens on Leo, the partner at the stored index 1.
        Assert.Equal("Leo", Get<Text>("PartnerName").text);
    }

    [Fact]
    public void ChoosingDesertStartsGameplayOnDesert()
    {
        Load("SelectionScene");
        Call("Garage", "ShowEnviromentSelPanel");
        Call("EnvironmentPanel", "CloseEnvDialog");
        Assert.Null(Find("EnvironmentPanel"));
        Call("Garage", "ShowEnviromentSelPanel");
        // The desert choice stores 2 and within six frames loads Gameplay with only the desert
        // built and the car at its start.
        Call("EnvironmentPanel", "SelectDesertEnviroment");
        Assert.Equal(2, PlayerPrefs.GetInt(ConstantIdentifiers.Selected_Enviroment));
        Wait(0.1f);
        Assert.Equal("Gameplay", SceneManager.loadedScene);
        Assert.NotNull(Find("Desert"));
        Assert.Null(Find("City"));
        Assert.Null(Find("Offroad"));
        Assert.Equal(Find("DesertStart").transform.position, Find("PlayerCar(Clone)").transform.position);
    }

    [Fact]
    public void DriftingScoresUntilTheLevelCompletes()
    {
        StartLevel(0);
        var car = Get<RCC_CarControllerV3>("PlayerCar(Clone)");
        Wait(0.5f);
        // The score reads achieved over target; one 0.02 s drifting step raises it to 0.3 and
        // shows the badge.
        Assert.Equal("0.0/45", Get<Text>("TotalScore").text);
        car.driftingNow = true;
        Engine.Step(0.02f);
        Assert.Equal("0.3/45", Get<Text>("TotalScore").text);
        Assert.NotNull(Find("DriftBadge"));
        // Stopping the drift keeps the score, drops the badge and does not complete the level.
        car.driftingNow = false;
        Wait(0.5f);
        Assert.Equal("0.3/45", Get<Text>("TotalScore").text);
        Assert.Null(Find("DriftBadge"));
        Assert.Null(Find("LevelCompleteScreen"));

        // Another 3.5 s of drifting reaches the 45 target, after which only the whole score is
        // shown.
        car.driftingNow = true;
        Wait(3.5f);
        Assert.NotNull(Find("LevelCompleteScreen"));
        Assert.Equal("45", Get<Text>("TotalScore").text);
    }

    [Fact]
    public void ObstacleAndCountdownFailTheLevel()
    {
        StartLevel(0);
        // Another collider does not fail the level through a trigger or a collision; the player's
        // collider fails it through either.
        var rock = new GameObject("Rock").AddComponent<BoxCollider>();
        Call("CityObstacle", "OnTriggerEnter", rock);
        Call("CityObstacle", "OnCollisionEnter", new Collision { gameObject = rock.gameObject });
        Assert.Null(Find("LevelFailedScreen"));
        Call("CityObstacle", "OnTriggerEnter", Get<Collider>("PlayerColider"));
        Assert.NotNull(Find("LevelFailedScreen"));

        // Engine.Reset clears the world so each case starts a new level.
        Engine.Reset();
        StartLevel(0);
        Call("CityObstacle", "OnCollisionEnter", new Collision { gameObject = Find("PlayerColider") });
        Assert.NotNull(Find("LevelFailedScreen"));

        Engine.Reset();
        StartLevel(0);
        // The countdown must end between 29.5 and 30.1 s after the start wait, leaving the timer
        // at 0.
        Wait(29.5f);
        Assert.Null(Find("LevelFailedScreen"));
        Wait(0.6f);
        Assert.NotNull(Find("LevelFailedScreen"));
        Assert.Equal("0", Get<Text>("Timer").text);

        Engine.Reset();
        StartLevel(0);
        // Completing by drifting within 35 s must keep the countdown from failing the level
        // afterwards.
        Get<RCC_CarControllerV3>("PlayerCar(Clone)").driftingNow = true;
        Wait(35);
        Assert.NotNull(Find("LevelCompleteScreen"));
        Assert.Null(Find("LevelFailedScreen"));
    }

    [Fact]
    public void RingsResetDriftModeAndInstructions()
    {
        StartLevel(2);
        Call("GameplayManager", "upadteRingCount");
        Assert.Equal("1/5", Get<Text>("Rings").text);

        Transform car = Find("PlayerCar(Clone)").transform;
        // The reset keeps x and z, raises y by 2, from 1 to 3, and clears the 90 degree roll.
        car.position = new Vector3(310, 1, 5);
        car.eulerAngles = new Vector3(0, 0, 90);
        Call("GameplayManager", "ResetBtnClicked");
        Assert.Equal(new Vector3(310, 3, 5), car.position);
        Assert.Equal(new Vector3(0, 0, 0), car.eulerAngles);

        RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Drift;
        Call("GameplayManager", "DriftModeToggle");
        Assert.Equal(RCC_Settings.BehaviorType.Custom, RCC_Settings.Instance.behaviorType);
        Call("GameplayManager", "DriftModeToggle");
        Assert.Equal(RCC_Settings.BehaviorType.Drift, RCC_Settings.Instance.behaviorType);

        // The instruction panel opens only while the engine is off.
        car.GetComponent<RCC_CarControllerV3>().engineRunning = true;
        Call("GameplayManager", "ShowInstructionPanel");
        Assert.Null(Find("InstructionPanel"));
        car.GetComponent<RCC_CarControllerV3>().engineRunning = false;
        Call("GameplayManager", "ShowInstructionPanel");
        Assert.NotNull(Find("InstructionPanel"));
    }

    [Fact]
    public void RollingCameraPlaysIntroThenGoes()
    {
        Load("Gameplay");
        // After load the camera is on and its animator off; the animator starts by 1.1 s, the fade
        // image has some alpha by 5.5 s and the camera is gone by 6.5 s.
        Assert.True(Get<Camera>("RollingCamera").enabled);
        Assert.False(Get<Animator>("RollingCamera").enabled);
        Wait(1.1f);
        Assert.True(Get<Animator>("RollingCamera").enabled);
        Wait(4.4f);
        Assert.True(Get<Image>("iTween Camera Fade").color.a > 0);
        Wait(1);
        Assert.Null(Find("RollingCamera"));

        Engine.Reset();
        // The builder is captured before the entry is replaced, so the wrapper runs the normal
        // Gameplay setup and then sets the canvas to display 0.
        Action build = SceneManager.scenes["Gameplay"];
        SceneManager.scenes["Gameplay"] = () =>
        {
            build();
            Get<Canvas>("RCCCanvas").targetDisplay = 0;
        };
        Load("Gameplay");
        Wait(1.1f);
        // With the canvas on display 0, camera and animator are both off after 1.1 s, so no intro
        // plays.
        Assert.False(Get<Camera>("RollingCamera").enabled);
        Assert.False(Get<Animator>("RollingCamera").enabled);
    }

    [Fact]
    public void ShowroomCameraOrbitsItsTargetWhileHeld()
    {
        Load("MainMenu");
        Transform cam = Find("ShowroomCamera").transform;
        Vector3 target = Find("ShowroomCar").transform.position;
        Vector3 start = cam.position;
        Mouse(true, 3, 1);
        Wait(0.5f);
        Assert.NotEqual(start, cam.position);
        // The held drag must keep the distance to the car to 3 decimals.
        Assert.Equal((start - target).magnitude, (cam.position - target).magnitude, 3);
        // The forward vector times that distance, added to the camera's position, must land within
        // 0.01 of the car, so the camera keeps facing it.
        Assert.True((cam.rotation * new Vector3(0, 0, (cam.position - target).magnitude) + cam.position - target).magnitude < 0.01f);
        // Releasing the button freezes the camera even though the axes stay non-zero.
        Mouse(false, 3, 1);
        Vector3 released = cam.position;
        Wait(0.5f);
        Assert.Equal(released, cam.position);
        Mouse(true, 0, 1);
        Wait(1 / 60f);
        Vector3 from = released - target, to = cam.position - target;
        // A vertical-only drag must not turn the camera sideways: the y part of the cross product
        // of the old and new offsets stays 0, so both lie in one vertical plane through the car.
        Assert.Equal(0, from.x * to.z - from.z * to.x, 3);
    }

    [Fact]
    public void FpsCounterShowsRateAndStaysSingle()
    {
        Load("MainMenu");
        GameObject first = Find("FPSCounter");
        Wait(0.6f);
        // After 36 frames of 1/60 s the counter reads 60 fps.
        Assert.Equal("60 fps", first.GetComponent<Text>().text);
        Load("SelectionScene");
        // After another scene loads there is exactly one counter, and it is the same object, so it
        // outlives the load without being copied.
        Assert.Single(GameObject.all, g => g.name == "FPSCounter");
        Assert.Same(first, Find("FPSCounter"));
    }
}
