/*
 * Drives the level through Game.Play and Game.Then script lines and checks where the main camera's
 * CameraScript puts the view relative to Game.Car. Each test starts a fresh level with Game.Play
 * and then continues that same run with Game.Then, so later assertions see the state left by
 * earlier lines. Buttons are written as a press, a run step and a release, so each press is its
 * own step.
 */
using UnityEngine;
using Xunit;

public class CameraTests
{
    /// <summary>
    /// Looked up by name on every read instead of being cached, so it always follows the level that
    /// the current test started.
    /// </summary>
    static CameraScript Camera { get { return Game.Get<CameraScript>("Main Camera"); } }

    [Fact]
    public void ChaseCameraFollowsOrbitsAndSetsTheVolume()
    {
        Game.Play("track", "run 300", "axis Accel 1", "run 120");
        Vector3 car = Game.Car.transform.position, cam = Camera.transform.position;
        // After driving, the camera must trail the car by 5 to 12 units along z and sit 2 to 6
        // units above it.
        Assert.InRange(car.z - cam.z, 5, 12);
        Assert.InRange(cam.y, car.y + 2, car.y + 6);
        Assert.Equal(1, Game.Car.engine.volume);
        Game.Then("axis Accel 0", "axis Brake 1", "axis CameraX 0.5", "run 60");
        car = Game.Car.transform.position;
        cam = Camera.transform.position;
        // This is the heading from camera to car. Equal x and z offsets give Atan2 of 45 degrees,
        // which is checked to the nearest whole degree.
        Assert.Equal(45, Mathf.Atan2(car.x - cam.x, car.z - cam.z) * Mathf.Rad2Deg, 0);
    }

    [Fact]
    public void ModeTogglesOnlyFromTheChasePositionAndPositionSetsTheClipPlane()
    {
        Game.Play("track", "run 300", "button Camera Mode 1", "run 1", "button Camera Mode 0");
        Assert.True(Camera.mode);
        // With pos switched to 1, another Camera Mode press must leave mode at true, so mode only
        // toggles from the chase position.
        Game.Then("button Camera Pos 1", "run 1", "button Camera Pos 0", "button Camera Mode 1", "run 1", "button Camera Mode 0", "run 30");
        Assert.Equal(1, Camera.pos);
        Assert.True(Camera.mode);
        Assert.Equal(0.01f, ((Camera)Camera.GetComponent(typeof(Camera))).nearClipPlane, 4);
        Assert.Same(Game.Car.transform, Camera.transform.parent);
        Assert.Equal(Game.Car.camForward.ToString(), Camera.transform.localPosition.ToString());
        // Engine volume is 0.35 in the in-car view, against 1 in the chase view.
        Assert.Equal(0.35f, Game.Car.engine.volume);
        Game.Then("button Camera Pos 1", "run 1", "button Camera Pos 0");
        Assert.Equal(0, Camera.pos);
        Assert.Equal(0.03f, ((Camera)Camera.GetComponent(typeof(Camera))).nearClipPlane, 4);
    }

    [Fact]
    public void LookBackTurnsTheChaseAndInCarViews()
    {
        // Holding Fire2 swings the chase camera more than 5 units ahead of the car, and releasing
        // it puts the camera back behind.
        Game.Play("track", "run 300", "button Fire2 1", "run 60");
        Assert.True(Camera.transform.position.z > Game.Car.transform.position.z + 5);
        Game.Then("button Fire2 0", "run 60");
        Assert.True(Camera.transform.position.z < Game.Car.transform.position.z - 5);
        // In the in-car view, Fire2 moves the camera to the car's camBack point instead.
        Game.Then("send CameraButton OnPress", "button Fire2 1", "run 30");
        Assert.Equal(Game.Car.camBack.ToString(), Camera.transform.localPosition.ToString());
    }

    [Fact]
    public void CameraButtonsTogglePositionAndHoldTheRearView()
    {
        Game.Play("track", "run 300", "send CameraButton OnPress", "run 1");
        Assert.Equal(1, Camera.pos);
        // The second CameraButton press returns pos to 0, while the rear button held true keeps
        // the view ahead of the car until it is sent false.
        Game.Then("send CameraButton OnPress", "send RearCameraButton OnPress true", "run 60");
        Assert.Equal(0, Camera.pos);
        Assert.True(Camera.transform.position.z > Game.Car.transform.position.z + 5);
        Game.Then("send RearCameraButton OnPress false", "run 60");
        Assert.Equal(0, Camera.modeModifier);
        Assert.True(Camera.transform.position.z < Game.Car.transform.position.z - 5);
    }

    [Fact]
    public void BoostWidensTheView()
    {
        Game.Play("track", "run 300", "button Boost 1", "run 60");
        // Boost must raise the field of view into the 61 to 80 range.
        Assert.InRange(((Camera)Camera.GetComponent(typeof(Camera))).fieldOfView, 61, 80);
    }

    [Fact]
    public void CameraSnapsInFrontOfTheWall()
    {
        Game.Play("track", "run 300", "axis CameraX 1", "run 60");
        // Orbiting fully with CameraX must leave the camera at x = -5, to 3 decimals.
        Assert.Equal(-5, Camera.transform.position.x, 3);
    }

    [Fact]
    public void LowCameraIsLiftedOffTheGround()
    {
        Program.Start("track");
        ((VehicleParent)Program.Find<TrackController>().vehicles[0].GetComponent(typeof(VehicleParent))).camAngleChange = -22;
        // The prefab edit comes after Program.Start but before the first run line, so the spawned
        // car carries the -22 value. The height threshold is 10·sin 3° + 0.5, about 1.02 units
        // above the car.
        Game.Then("run 300");
        Assert.True(Camera.transform.position.y > Game.Car.transform.position.y + 10 * Mathf.Sin(3 * Mathf.Deg2Rad) + 0.5f);
    }

    [Theory]
    [InlineData(0, "Main Camera", 0, 0)]
    [InlineData(3, "RiftRig", 0.6f, 0.2f)]
    [InlineData(4, "StereoRig", 0.8f, 0.2f)]
    public void EachControlModeStartsItsCameraMode(int controlMode, string camera, float y, float z)
    {
        // The second argument is the control mode. Mode 0 keeps the chase camera aimed at the car,
        // and the other rows expect their rig parented to the car at (0, y, z), for example
        // RiftRig at (0, 0.6, 0.2).
        Game.Play(new[] { "track", controlMode.ToString() }, "run 2");
        Transform view = GameObject.Find(camera).transform;
        if (controlMode == 0) Assert.Same(Game.Car.transform, Camera.target);
        else Assert.Equal(new Vector3(0, y, z).ToString(), view.localPosition.ToString());
        if (controlMode != 0) Assert.Same(Game.Car.transform, view.parent);
    }
}
