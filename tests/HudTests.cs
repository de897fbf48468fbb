/*
 * Checks what the driver sees on screen. The speed and rev needles, the gauge spots, the test HUD
 * text, the time-trial timing labels, the minimap and the spinning props are each tied back to the
 * car's state. Text checks search the state line that Game.Play or Game.Then returns, which lists
 * HUD labels in order.
 */
using UnityEngine;
using Xunit;

public class HudTests
{
    [Fact]
    public void GaugeNeedlesFollowSpeedAndRevs()
    {
        Game.Play("track", "run 300", "axis Accel 1", "run 120");
        VehicleParent car = Game.Car;
        // The speed needle rolls by -|speed| × 0.03926 × 90, so a speed of 10 gives about -35.3
        // degrees.
        Assert.Equal(-Mathf.Abs(car.forwardSpeed) * 0.03926f * 90, Game.Roll(GameObject.Find("SpeedNeedle")), 2);
        // The rev needle spans 180 degrees across the minPitch to maxPitch range, so pitch halfway
        // up gives -90.
        Assert.Equal(-(car.engine.pitch - car.minPitch) / (car.maxPitch - car.minPitch) * 180, Game.Roll(GameObject.Find("RevNeedle")), 2);
        Assert.Equal(car.gear, CurrentSettings.currentGear);
        // The rev needle is read before pausing and must not move over 5 paused steps.
        float revs = Game.Roll(GameObject.Find("RevNeedle"));
        Game.Then("send PauseMenu OnClick", "run 5");
        Assert.Equal(revs, Game.Roll(GameObject.Find("RevNeedle")));
    }

    [Theory]
    [InlineData(0, false, true)]
    [InlineData(0, true, false)]
    [InlineData(1, true, true)]
    public void GaugesTakeTheThirdPersonSpotOutsideTheInCarViewOfKeys(int controlMode, bool inCar, bool thirdPerson)
    {
        // When inCar is false, "run 0" takes the place of the camera press.
        Game.Play(new[] { "track", controlMode.ToString() }, "run 2", inCar ? "send CameraButton OnPress" : "run 0", "run 1");
        var speedometer = Game.Get<Speedometer>("Speedometer");
        var tachometer = Game.Get<Tachometer>("Tachometer");
        // Only keyboard mode in the in-car view puts both gauges at their first-person spot; every
        // other row uses the third-person spot.
        Assert.Equal(thirdPerson ? speedometer.thirdPersonCameraPosition : speedometer.firstPersonCameraPosition, speedometer.transform.localPosition);
        Assert.Equal(thirdPerson ? tachometer.thirdPersonCameraPosition : tachometer.firstPersonCameraPosition, tachometer.transform.localPosition);
    }

    [Fact]
    public void TestHudShowsSpeedGearAndTheCountdown()
    {
        string state = Game.Play("track", "run 2");
        Assert.Contains("labels=[\"Section:00.0 [mainShadow]\"", state);
        // The countdown label shows 3 at the start, next to 0 mph and a neutral gear.
        Assert.Contains("\"0 mph\", \"Gear: N\", \"3\"]", state);
        // Over the following steps the countdown reads 2, 1 and GO, then empties. brakeModifier is
        // 1 while counting and -1 from GO on.
        Assert.Contains("\"2\"]", Game.Then("run 90"));
        Assert.Contains("\"1\"]", Game.Then("run 60"));
        Assert.Equal(1, Game.Car.brakeModifier);
        Assert.Contains("\"GO\"]", Game.Then("run 60"));
        Assert.Equal(-1, Game.Car.brakeModifier);
        Assert.Contains("\"\"]", Game.Then("run 60"));
        state = Game.Then("axis Accel 1", "run 60");
        // mph is velMag × 2.237 with no decimals, so a velMag of 10 shows "22 mph".
        Assert.Contains("\"" + (Game.Car.velMag * 2.237f).ToString("0") + " mph\", \"Gear: 1\"", state);
    }

    [Fact]
    public void TimeTrialTimesSectionsAndLapsAndColoursThemAgainstTheBests()
    {
        // Reset after the countdown, then a long drive along z to beyond 100.
        Game.Play("track", "run 240", "button Reset 1", "run 1", "button Reset 0", "axis Accel 1", "run 480");
        Assert.True(Game.Car.transform.position.z > 100);
        string state = Game.Then("axis Accel 0", "button Respawn 1", "run 1", "button Respawn 0", "run 1");
        // Respawn resets the section and lap timers to 00.0. Each time appears twice, as a shadow
        // label and a styled one, here styled "better".
        Assert.Contains("\"Section:00.0 [mainShadow]\", \"Section:00.0 [better]\", \"Lap:00.0 [mainShadow]\", \"Lap:00.0 [better]\"", state);
        Assert.Matches("\"Best:\\d\\d\\.\\d \\[bestShadow\\]\", \"Best:\\d\\d\\.\\d \\[best\\]\", \"Best:\\d\\d\\.\\d \\[bestShadow\\]\", \"Best:\\d\\d\\.\\d \\[best\\]\"", state);
        // After a further 1200 steps the section time is styled "worse" against the recorded best.
        Assert.Matches("Section:\\d\\d\\.\\d \\[worse\\]\", \"Lap:\\d\\d\\.\\d \\[mainShadow\\]\", \"Lap:\\d\\d\\.\\d \\[worse\\]", Game.Then("run 1200"));
    }

    [Fact]
    public void MinimapFollowsTheVehicleAndItsHeading()
    {
        Game.Play("track", "run 300", "axis Accel 1", "axis Horizontal -0.5", "run 60");
        Transform map = GameObject.Find("Minimap").transform, car = Game.Car.transform;
        // The minimap sits at height 100 over the car's x and z, looks straight down (pitch 90)
        // and turns with the car's yaw.
        Assert.Equal(new Vector3(car.position.x, 100, car.position.z).ToString(), map.position.ToString());
        Assert.Equal(car.eulerAngles.y, map.eulerAngles.y, 1);
        Assert.Equal(90, map.eulerAngles.x, 1);
    }

    [Fact]
    public void PropsSpinTurnByTheMouseAndTurnAtRandom()
    {
        Game.Play("track", "axis Horizontal 1", "run 60");
        // Rotater follows Horizontal: full input for 60 steps turns it 90 degrees, while
        // MouseRotater stays unturned.
        Assert.Equal(90, GameObject.Find("Rotater").transform.eulerAngles.y, 0);
        Transform mouse = GameObject.Find("MouseRotater").transform;
        Assert.Equal(Quaternion.identity, mouse.rotation);
        Game.Then("axis Horizontal 0", "axis Mouse X 0.5", "run 60");
        // Mouse X at 0.5 for 60 steps yaws MouseRotater 45 degrees.
        Assert.Equal(45, mouse.eulerAngles.y, 0);
        Game.Then("axis Mouse X 0", "axis Mouse Y 1", "run 30");
        // Mouse Y then pitches it by 45 about the world right axis, applied after the yaw. The
        // expected forward is built in that same order.
        Assert.Equal((Quaternion.AngleAxis(45, Vector3.right) * Quaternion.AngleAxis(45, Vector3.up) * Vector3.forward).ToString(), mouse.forward.ToString());
        // RandomProp only has to have left its starting rotation.
        Assert.NotEqual(Quaternion.identity, GameObject.Find("RandomProp").transform.rotation);
    }
}
