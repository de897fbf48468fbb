/*
 * Checks the input side: the static values ControlScript publishes, touch sticks, the touch gear
 * stick and tilt steering. Each is read back through the car's modifier and gear fields after
 * scripted touch or tilt lines. The arguments after the level name pick the mode: these tests pass
 * 1 with sticks, 2 with tilt, and "manual" for manual shifting.
 */
using UnityEngine;
using Xunit;

public class ControlTests
{
    [Fact]
    public void ControlScriptPublishesItsSettingsAndFrameTimes()
    {
        Program.Start("track");
        Program.Run(2);
        Assert.Equal("Horizontal", ControlScript.steerAxisStatic);
        Assert.Equal("Camera Mode", ControlScript.changeCamModeButtonStatic);
        Assert.Equal(100, ControlScript.tireMarkLength);
        // delta is expected at 1000/60, about 16.67, to two decimals, and fixedDelta at 1.
        Assert.Equal(1000f / 60, ControlScript.delta, 2);
        Assert.Equal(1, ControlScript.fixedDelta, 3);
    }

    [Fact]
    public void TouchSticksSteerAndThrottleAndPauseHidesThem()
    {
        Game.Play(new[] { "track", "1", "0", "manual" }, "run 300");
        Assert.NotNull(GameObject.Find("SticksRightPad"));
        Assert.NotNull(GameObject.Find("SticksLeftPad"));
        // A touch at (1112, 200) gives half steering and no throttle.
        Game.Then("touch 1112 200", "run 1");
        Assert.Equal(0.5f, Game.Car.steerModifier, 3);
        Assert.Equal(0, Game.Car.accelModifier, 3);
        // A touch at (1080, 300) gives full throttle. The stick graphic follows x as a screen
        // fraction but stops at y 264 rather than the touched 300.
        Game.Then("touch 1080 300", "run 1");
        Assert.Equal(1, Game.Car.accelModifier, 3);
        Assert.Equal(1080f / Screen.width, Game.Get<GUITexture>("SticksRightStick").transform.position.x, 3);
        Assert.Equal(264f / Screen.height, Game.Get<GUITexture>("SticksRightStick").transform.position.y, 3);
        // A bare touch line lifts every finger, so the throttle falls back to 0.
        Game.Then("touch", "run 1");
        Assert.Equal(0, Game.Car.accelModifier);
        // Pausing removes both pads, and going back from the pause menu restores them.
        Game.Then("send PauseMenu OnClick");
        Assert.Null(GameObject.Find("SticksRightPad"));
        Assert.Null(GameObject.Find("SticksLeftPad"));
        Game.Then("send PauseMenu OnBack");
        Assert.NotNull(GameObject.Find("SticksRightPad"));
    }

    [Fact]
    public void GearStickShiftsOncePerPressWithinReverseAndMaxGears()
    {
        Game.Play(new[] { "track", "1", "0", "manual" }, "run 2", "touch 200 300", "run 10");
        Assert.Equal(1, Game.Car.gear);
        // Each loop lifts the finger and then touches again, so each pass is one press. Six
        // presses from gear 1 stop at the top gear of 5.
        for (int i = 0; i < 6; i++) Game.Then("touch", "run 1", "touch 200 300", "run 1");
        Assert.Equal(5, Game.Car.gear);
        // Only six steps separate 5 from -1, so the two extra presses show reverse is the floor.
        for (int i = 0; i < 8; i++) Game.Then("touch", "run 1", "touch 200 100", "run 1");
        Assert.Equal(-1, Game.Car.gear);
    }

    [Theory]
    [InlineData(0, 10, 0.5f)]
    [InlineData(0, -30, -1)]
    [InlineData(170, -175, 0.75f)]
    [InlineData(-170, 175, -0.75f)]
    public void TiltSteersByTwiceTheAngleFromTheStartWithinMaxSteer(float start, float tilt, float steer)
    {
        // The rows expect steer equal to the tilt change from the start divided by 20, clamped to
        // ±1. The change is wrapped across ±180, so going from 170 to -175 counts as 15 degrees
        // and gives 0.75, and -30 would give -1.5, clamped to -1.
        Game.Play(new[] { "track", "2", "1" }, Tilt(start), "run 2", Tilt(tilt), "run 2");
        Assert.Equal(steer, Game.Car.steerModifier, 3);
    }

    static string Tilt(float degrees)
    {
        // Encodes the angle as its cosine and sine; 0 degrees becomes "tilt 1 0 0". The invariant
        // culture keeps a dot as the decimal mark under any locale.
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "tilt {0} {1} 0", Mathf.Cos(degrees * Mathf.Deg2Rad), Mathf.Sin(degrees * Mathf.Deg2Rad));
    }
}
