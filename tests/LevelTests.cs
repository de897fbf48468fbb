/*
 * Checks the level flow. The splash fades and hands over to the demo, the demo and track spawn a
 * car and point the camera, HUD, gauges and minimap at it, the demo catches falling cars, and the
 * pause menu pauses, resumes, quits and switches levels. A level change shows as the start of the
 * returned state line, and the pause state as "scale=0" in it.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void SplashFadesTheWatermarkInAndOutThenTheTipInThenLoadsTheDemo()
    {
        Game.Play("splash", "run 1");
        GUITexture watermark = Game.Get<GUITexture>("Watermark"), tip = Game.Get<GUITexture>("Tip");
        Assert.Equal(0, watermark.color.a);
        Game.Then("run 60");
        // The watermark's alpha rises from 0 toward 0.5 over the first hundred or so steps, falls
        // back to 0, and then the tip starts fading in.
        Assert.InRange(watermark.color.a, 0.01f, 0.49f);
        Game.Then("run 40");
        Assert.Equal(0.5f, watermark.color.a, 3);
        Game.Then("run 100");
        Assert.Equal(0, watermark.color.a);
        Assert.InRange(tip.color.a, 0.01f, 0.49f);
        // About 60 steps later the state line starts with demoscene, so the demo has loaded.
        Assert.StartsWith("demoscene", Game.Then("run 60"));
    }

    [Fact]
    public void DemoSpawnsTheVehicleAndAimsCameraAndHudAtIt()
    {
        // Manual shifting in the arguments turns autoShift off. The demo sets a fixed time step of
        // 0.01, a camera distance of 10, and speed in km/h rather than mph.
        Game.Play(new[] { "demoscene", "0", "0", "manual" }, "run 1");
        VehicleParent car = Game.Car;
        Assert.Equal(new Vector3(0, 7, 0).ToString(), car.transform.position.ToString());
        Assert.False(car.autoShift);
        var camera = Game.Get<CameraScript>("Main Camera");
        Assert.Same(car.transform, camera.target);
        Assert.Equal(10, camera.distance);
        Assert.Same(car.transform, Game.Get<HUDScript>("TestHUD").target);
        Assert.Equal(0.01f, Time.fixedDeltaTime);
        Assert.Contains("labels=[\"0 km/h\", \"Gear: N\"", Game.Then("run 1"));
        Assert.Equal(1, ControlScript.fixedDelta, 3);
    }

    [Fact]
    public void DemoPutsAVehicleBelowTheFallLimitBackAtTheOrigin()
    {
        Game.Play("demoscene", "run 2");
        Transform car = Game.Car.transform;
        // Just above -300 the car is left to keep falling.
        car.position = new Vector3(5, -299, 5);
        Game.Then("run 1");
        Assert.True(car.position.y < -299);
        // Just below -300 the car is put back at the origin rather than the (0, 7, 0) spawn point,
        // with its linear and angular velocity cleared.
        car.position = new Vector3(5, -301, 5);
        car.rigidbody.angularVelocity = Vector3.up;
        Game.Then("run 1");
        Assert.Equal(Vector3.zero, car.position);
        Assert.Equal(Vector3.zero, car.rigidbody.velocity);
        Assert.Equal(Vector3.zero, car.rigidbody.angularVelocity);
    }

    [Fact]
    public void TrackSpawnsTheSelectedVehicleAndStartsItsModes()
    {
        // The second argument 1 brings the Sticks controls instead of Keys. The third argument 1
        // gives the Buggy, the same car that vehicles[1] gives in the override test.
        Game.Play(new[] { "track", "1", "1" }, "run 2");
        VehicleParent car = Game.Car;
        Assert.Equal("Buggy(Clone)", car.gameObject.name);
        Assert.Same(car.gameObject, CurrentSettings.currentVehicle);
        Assert.NotNull(GameObject.Find("Sticks"));
        Assert.Null(GameObject.Find("Keys"));
        Assert.Same(car.transform, Game.Get<CameraScript>("Main Camera").target);
        Assert.Same(car.gameObject, Speedometer.target);
        Assert.Same(car.gameObject, Tachometer.target);
        // brakeModifier 1 shows the car is held for the countdown.
        Assert.Equal(1, car.brakeModifier);
        Assert.Same(car.gameObject, Game.Get<MinimapController>("Minimap").target);
        Assert.Same(car.transform, Game.Get<HUDScript>("TestHUD").target);
    }

    [Fact]
    public void TrackOverrideVehicleReplacesTheChoice()
    {
        Program.Start("track", "0", "0");
        var track = Program.Find<TrackController>();
        // The override is set after Program.Start but before the first run step, and it wins over
        // the "0" vehicle argument.
        track.overrideVehicle = track.vehicles[1];
        Game.Then("run 1");
        Assert.Equal("Buggy(Clone)", Game.Car.gameObject.name);
    }

    [Fact]
    public void PauseMenuPausesResumesQuitsAndGoesBackToCarSelection()
    {
        Game.Play("track", "run 300", "axis Accel 1", "run 30", "send PauseMenu OnClick");
        Vector3 where = Game.Car.transform.position;
        string paused = Game.Then("run 30");
        // While paused, "scale=0" shows in the state line and the car does not move.
        Assert.Contains("scale=0", paused);
        Assert.Equal(where, Game.Car.transform.position);
        Assert.NotNull(GameObject.Find("PauseScreen"));
        Assert.Null(GameObject.Find("PauseButton"));
        Game.Then("send PauseMenu OnBack", "run 1");
        // Going back from the pause menu restores a time scale of 1 and swaps the pause screen for
        // the pause button again.
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("PauseScreen"));
        Assert.NotNull(GameObject.Find("PauseButton"));
        Assert.EndsWith("quit", Game.Then("send PauseMenu OnExit", "run 1"));
        // Choosing car selection while paused stores CarSelection as LoadingScene.levelToLoad. The
        // loading scene appears first, then CarSelection, with the time scale back at 1.
        Game.Then("send PauseMenu OnClick", "send PauseMenu OnSelection");
        Assert.Equal("CarSelection", LoadingScene.levelToLoad);
        Assert.StartsWith("LoadingScene", Game.Then("run 0"));
        Assert.StartsWith("CarSelection", Game.Then("run 1"));
        Assert.Equal(1, Time.timeScale);
    }
}
