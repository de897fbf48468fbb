/*
 * Builds each level by name in code. Load asks the engine for the level, then creates that level's
 * objects with their components and the values an inspector would hold. Small helpers create,
 * parent and place objects. Vehicle makes an inactive car template, and MainCamera and TestHud
 * likewise return inactive objects. The demo and track controllers receive these through their
 * fields. Program calls Load when it starts and again whenever a script has asked for a level
 * during a run, so every object here is built again on each load.
 */
using System;
using UnityEngine;

/// <summary>
/// Builds each level's scene as the level holds it: the objects, the real scripts and their
/// inspector values. The scenes themselves are not in the repository.
/// </summary>
public static class Levels
{
    /// <summary>
    /// Loads a level and then fills it. Names with no case below give an empty scene and a console
    /// line. Program.Start calls this, and so does Program.Run when a script has asked for a level.
    /// </summary>
    public static void Load(string level)
    {
        Application.LoadLevel(level);
        // The flag is cleared after the engine call because Program.Run builds the level whenever
        // the flag is set. If it stayed set, this level would be built a second time on the next
        // frame.
        Application.isLoadingLevel = false;
        switch (level)
        {
            case "splash": Splash(); break;
            case "demoscene": Demo(); break;
            // The LoadingScene level holds only a Loader, whose Start asks for
            // LoadingScene.levelToLoad. The next frame of Program.Run then builds that level
            // through this method.
            case "LoadingScene": new GameObject("Loader").AddComponent<LoadingScene>(); break;
            case "track": Track(); break;
            default: Console.WriteLine("loaded " + level + " (empty scene)"); break;
        }
    }

    /// <summary>
    /// The parent is set before localPosition, so the position is relative to the parent; with no
    /// parent it is a world position. Returns the new component; callers reach its object through
    /// gameObject.
    /// </summary>
    static T Make<T>(string name, Vector3 position, Transform parent = null) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go.AddComponent<T>();
    }

    static GUITexture Texture(string name, Transform parent)
    {
        // A GUITexture places itself by its transform in viewport coordinates, so (0.5, 0.5) is
        // the centre of the screen, or of the parent when there is one.
        var texture = Make<GUITexture>(name, new Vector3(0.5f, 0.5f, 0), parent);
        texture.texture = new Texture { width = 128, height = 128 };
        return texture;
    }

    static void Splash()
    {
        var splash = Make<Splashscreen>("Splash", Vector3.zero);
        splash.watermark = Texture("Watermark", null);
        splash.tipObject = Texture("Tip", null);
    }

    static void Ground()
    {
        // Centred half a unit down, the 1 unit tall box has its top face at y = 0. At 2000 long
        // around z = 500 it runs from z = -500 to 1500, and at 400 wide from x = -200 to 200.
        Make<BoxCollider>("Ground", new Vector3(0, -0.5f, 500)).size = new Vector3(400, 1, 2000);
    }

    static CameraScript MainCamera()
    {
        var camera = Make<Camera>("Main Camera", new Vector3(0, 3, -10));
        // The camera is built inactive and carries a trigger sphere as well as CameraScript.
        // Callers keep only the script's transform or object and hand it to the level's
        // controller.
        camera.gameObject.SetActive(false);
        var trigger = camera.gameObject.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        return camera.gameObject.AddComponent<CameraScript>();
    }

    static HUDScript TestHud()
    {
        var hud = Make<HUDScript>("TestHUD", Vector3.zero);
        // Built inactive like the main camera; the level's controller receives only its transform,
        // as testHud.
        hud.gameObject.SetActive(false);
        return hud;
    }

    static void Demo()
    {
        // The demo turns metric units on, while the track leaves ControlScript at its default.
        Make<ControlScript>("ControlScript", Vector3.zero).useMetricUnits = true;
        Ground();
        var demo = Make<DemoController>("DemoController", Vector3.zero);
        demo.spawnRotation = Vector3.zero;
        // The car steers its front wheels up to 30 degrees at full steer input and has 5 forward
        // gears.
        demo.vehicle = Vehicle("Car", 30, 5, new Vector3(0, 0.8f, 0.2f));
        demo.mainCam = MainCamera().transform;
        demo.testHud = TestHud().transform;
    }

    /// <summary>
    /// A vehicle prefab, kept inactive as an asset outside the scene: a body and four wheels, each a
    /// WheelCollider with two capsules around it and a visual wheel, and a steering wheel.
    /// </summary>
    static GameObject Vehicle(string name, float maxSteer, int maxGears, Vector3 camForward)
    {
        var root = new GameObject(name);
        // The root is deactivated at once, so the template's scripts, VehicleParent among them, do
        // not run on it while it waits in a controller's field.
        root.SetActive(false);
        root.AddComponent<Rigidbody>().mass = 1000;
        root.AddComponent<BoxCollider>().size = new Vector3(1.8f, 0.8f, 4);
        var vehicle = root.AddComponent<VehicleParent>();
        // These are two separate AudioSources. VehicleParent.FixedUpdate sets the engine's pitch
        // and volume each step; hitSource is only stored here.
        vehicle.engine = root.AddComponent<AudioSource>();
        vehicle.hitSource = root.AddComponent<AudioSource>();
        vehicle.maxSteer = maxSteer;
        vehicle.maxGears = maxGears;
        vehicle.camForward = camForward;
        vehicle.camZoom = 1;
        // VehicleParent.FixedUpdate walks this array. It steers the wheels marked steered and
        // counts the grounded driven wheels to size the drive force.
        vehicle.wheels = new WheelCollider[4];
        string[] names = { "WheelFL", "WheelFR", "WheelRL", "WheelRR" };
        for (int i = 0; i < 4; i++)
        {
            // Even i is a left wheel (x = -0.8) and odd i a right one; i below 2 is a front wheel
            // (z = 1.4). For example, i = 1 gives WheelFR at (0.8, -0.3, 1.4) and i = 2 gives
            // WheelRL at (-0.8, -0.3, -1.4).
            var wheel = Make<WheelCollider>(names[i], new Vector3(i % 2 == 0 ? -0.8f : 0.8f, -0.3f, i < 2 ? 1.4f : -1.4f), root.transform);
            wheel.radius = 0.4f;
            wheel.suspensionDistance = 0.2f;
            var script = wheel.gameObject.AddComponent<CarWheelColScript>();
            // The front wheels steer; the rear ones are driven and take the e-brake. With both
            // rear wheels grounded, full throttle in VehicleParent adds 4 × 2 = 8 units per second
            // squared, less its velocity drag.
            script.steered = i < 2;
            script.caster = i < 2 ? 10 : 0;
            script.driven = script.ebrake = i >= 2;
            script.width = 0.3f;
            script.rimWidth = 0.2f;
            script.poppedRadius = 0.3f;
            script.wideCol = Make<CapsuleCollider>("Wide", Vector3.zero, wheel.transform);
            script.wideCol.gameObject.AddComponent<WheelEnhance>();
            script.vertCol = Make<CapsuleCollider>("Vert", Vector3.zero, wheel.transform);
            script.vertCol.gameObject.AddComponent<WheelEnhance>();
            // The visual wheel is a grandchild of the root, so CarWheelScript's transform.root
            // reaches the vehicle and its VehicleParent.
            script.visualWheel = Make<CarWheelScript>("Visual", Vector3.zero, wheel.transform).transform;
            vehicle.wheels[i] = wheel;
        }
        // The steering wheel gets its link back to the vehicle here. Program.State reports its
        // local z angle as wheel=.
        Make<SteeringWheel>("SteeringWheel", new Vector3(-0.4f, 0.5f, 0.5f), root.transform).vehicle = vehicle;
        return root;
    }

    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    static GUIStyle Style(string name)
    {
        return new GUIStyle { name = name };
    }

    static void Track()
    {
        Make<ControlScript>("ControlScript", Vector3.zero);
        Ground();
        // At 14 wide around x = -12, the wall spans x -19 to -5. It is 5 tall, centred at 2.5, so
        // it stands from y 0 to 5 on the ground, and it is as long as the ground.
        Make<BoxCollider>("Wall", new Vector3(-12, 2.5f, 500)).size = new Vector3(14, 5, 2000);
        var water = Make<BoxCollider>("Water", new Vector3(0, 1, 160));
        water.size = new Vector3(20, 2, 40);
        // The water is a trigger spanning z 140 to 180 and y 0 to 2, so cars pass through it.
        // VehicleParent.OnTriggerStay finds its WaterScript and reports inWater on the next
        // physics step. Layer 4 is Unity's built-in Water layer.
        water.isTrigger = true;
        water.gameObject.layer = 4;
        water.gameObject.AddComponent<WaterScript>().flow = new Vector3(0, 0, 2);

        CameraScript camera = MainCamera();
        var pause = Make<PauseMenu>("PauseMenu", Vector3.zero);
        // The pause menu's ngui object starts inactive. The pause button texture does too, and
        // every control mode below shares it.
        pause.ngui = Inactive("PauseScreen");
        var pauseButton = Texture("PauseButton", null).gameObject;
        pauseButton.SetActive(false);

        var standard = Make<StandardCamera>("StandardMode", Vector3.zero);
        standard.standard = camera.gameObject;
        var rift = Make<RiftCamera>("RiftMode", Vector3.zero);
        rift.rift = Inactive("RiftRig");
        rift.rift.AddComponent<Camera>();
        var stereo = Make<StereoscopicCamera>("StereoMode", Vector3.zero);
        stereo.stereoscopic = Inactive("StereoRig");
        stereo.stereoscopic.AddComponent<Camera>();
        // The shared base type lets one loop deactivate all three camera modes, so none starts
        // active.
        foreach (CameraMode mode in new CameraMode[] { standard, rift, stereo }) mode.gameObject.SetActive(false);

        // This order fixes each mode's index in controlModes: 0 Keys, 1 Sticks, 2 Tilt, 3 Rift, 4
        // Stereo. Tilt uses SteeringControl, which Sticks accepts as a StickControl.
        var modes = new ControlMode[]
        {
            Make<ControlMode>("Keys", Vector3.zero), Sticks<StickControl>("Sticks"), Sticks<SteeringControl>("Tilt"),
            Make<ControlMode>("Rift", Vector3.zero), Make<ControlMode>("Stereo", Vector3.zero),
        };
        for (int i = 0; i < modes.Length; i++)
        {
            modes[i].gameObject.SetActive(false);
            // Indices 0 to 2 share the standard camera, 3 gets the rift mode and 4 the stereo
            // mode. The cast gives both branches of the inner conditional the type CameraMode.
            modes[i].cameraMode = i < 3 ? standard : i == 3 ? (CameraMode)rift : stereo;
            modes[i].pauseMenu = pause;
            modes[i].uiElements = new[] { pauseButton };
        }

        var hud = Make<HUDControl>("HUDControl", Vector3.zero);
        hud.currentCamera = camera.gameObject;
        var speedometer = Make<Speedometer>("Speedometer", Vector3.zero);
        // Each needle is a child of its gauge, and Program.State reads the needle's local z angle.
        // The speedometer and tachometer mirror each other in x for both camera positions.
        speedometer.marker = Child("SpeedNeedle", speedometer.transform);
        speedometer.thirdPersonCameraPosition = new Vector3(-0.8f, -0.6f, 2);
        speedometer.firstPersonCameraPosition = new Vector3(-0.2f, -0.3f, 1);
        hud.speedometer = speedometer.gameObject;
        var tachometer = Make<Tachometer>("Tachometer", Vector3.zero);
        tachometer.marker = Child("RevNeedle", tachometer.transform);
        tachometer.thirdPersonCameraPosition = new Vector3(0.8f, -0.6f, 2);
        tachometer.firstPersonCameraPosition = new Vector3(0.2f, -0.3f, 1);
        hud.tachometer = tachometer.gameObject;

        var trial = Make<TimeTrialMode>("TimeTrial", Vector3.zero);
        trial.gameObject.SetActive(false);
        // Three thin trigger gates, 20 wide and 4 deep, lie on top of the ground (y 0 to 0.1) at z
        // = 0, 50 and 100.
        trial.sections = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var section = Make<BoxCollider>("Section" + i, new Vector3(0, 0.05f, i * 50));
            section.size = new Vector3(20, 0.1f, 4);
            section.isTrigger = true;
            trial.sections[i] = section.gameObject;
        }
        trial.mainFont = Style("main");
        trial.mainFontShadow = Style("mainShadow");
        trial.bestFont = Style("best");
        trial.bestFontShadow = Style("bestShadow");
        trial.betterFont = Style("better");
        trial.worseFont = Style("worse");

        var minimap = Make<MinimapController>("Minimap", new Vector3(0, 100, 0));
        // Pitching 90 degrees about x turns its forward from +z to straight down, so from 100
        // units up it faces the track.
        minimap.transform.rotation = Quaternion.Euler(90, 0, 0);

        Make<CameraButton>("CameraButton", Vector3.zero).currentCamera = camera.gameObject;
        Make<RearCameraButton>("RearCameraButton", Vector3.zero).currentCamera = camera.gameObject;
        var spinner = Make<Rotater>("Rotater", new Vector3(20, 2, 20));
        spinner.xSpeed = 90;
        spinner.ySpeed = spinner.zSpeed = 0;
        var mouseRotater = Make<Rotater>("MouseRotater", new Vector3(20, 2, 40));
        mouseRotater.manual = true;
        mouseRotater.xSpeed = mouseRotater.ySpeed = 90;
        Make<randomRotate>("RandomProp", new Vector3(20, 2, 60));

        var track = Make<TrackController>("TrackController", Vector3.zero);
        track.spawnRotation = Vector3.zero;
        // The two vehicles differ in steer angle, gear count and camera offset. With auto
        // shifting, the gear is forwardSpeed / 15 + 1, capped at maxGears: at 70 units the car is
        // in 5th and the buggy stays in 4th.
        track.vehicles = new[] { Vehicle("Car", 30, 5, new Vector3(0, 0.8f, 0.2f)), Vehicle("Buggy", 40, 4, new Vector3(0, 1, 0)) };
        track.mainCam = camera.transform;
        track.raceMode = trial;
        track.hudControl = hud.gameObject;
        track.testHud = TestHud().transform;
        track.controlModes = modes;
        track.minimap = minimap;
    }

    /// <summary>Touch sticks: a right pad with its area and knob, and a left gear pad.</summary>
    static T Sticks<T>(string name) where T : StickControl, new()
    {
        var sticks = Make<T>(name, Vector3.zero);
        // Both pads are inactive parents, so the four textures under them start hidden along with
        // them.
        Transform left = Inactive(name + "LeftPad").transform, right = Inactive(name + "RightPad").transform;
        sticks.leftArea = Texture(name + "LeftArea", left);
        sticks.leftStick = Texture(name + "LeftStick", left);
        sticks.rightArea = Texture(name + "RightArea", right);
        sticks.rightStick = Texture(name + "RightStick", right);
        return sticks;
    }
}
