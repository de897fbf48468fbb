/*
 * Checks how the car responds to scripted axes and buttons: speed, steering, braking, automatic
 * and manual gears, the start hold, boost, recovery buttons and the steering-wheel model. Most
 * tests run 300 steps before any input, because the start countdown holds the car still until GO.
 */
using UnityEngine;
using Xunit;

public class DrivingTests
{
    [Fact]
    public void KeysDriveSteerAndBrakeTheVehicle()
    {
        Game.Play("track", "run 300", "axis Accel 1", "run 90");
        VehicleParent car = Game.Car;
        // After 90 steps of Accel the car must move at 5 to 14 forward, still be in first gear,
        // and show engine pitch at least 0.1 above minPitch.
        Assert.InRange(car.forwardSpeed, 5, 14);
        Assert.True(car.transform.position.z > 5);
        Assert.Equal(1, car.gear);
        Assert.InRange(car.engine.pitch, car.minPitch + 0.1f, car.maxPitch);
        Game.Then("axis Horizontal 1", "run 30");
        Assert.Equal(1, car.steerInput);
        // Full steer input sets the front wheel to a steer angle of 30, and the car's yaw must
        // land between 10 and 180 degrees.
        Assert.Equal(30, car.wheels[0].steerAngle);
        Assert.True(car.transform.eulerAngles.y > 10 && car.transform.eulerAngles.y < 180);
        Game.Then("axis Horizontal 0", "axis Accel 0", "axis Brake 1", "run 60");
        // Braking alone must bring velMag to zero, checked to 3 decimals.
        Assert.Equal(0, car.velMag, 3);
    }

    [Fact]
    public void AutomaticShiftFollowsSpeedAndTakesReverseAtAStandstill()
    {
        Game.Play("track", "run 300", "axis Accel 1", "run 360");
        VehicleParent car = Game.Car;
        Assert.True(car.forwardSpeed > 15);
        // Gear is expected to be the truncated forward speed over 15, plus 1. For example, a speed
        // of 20 gives gear 2.
        Assert.Equal((int)(car.forwardSpeed / 15) + 1, car.gear);
        // Game.Play restarts the level. Holding Accel at -1 from a standstill selects reverse and
        // drives backwards.
        Game.Play("track", "run 300", "axis Accel -1", "run 60");
        Assert.Equal(-1, Game.Car.gear);
        Assert.True(Game.Car.forwardSpeed < -1);
    }

    [Fact]
    public void ManualShiftStaysWithinReverseAndMaxGears()
    {
        Game.Play(new[] { "track", "0", "0", "manual" }, "run 2");
        // Seven presses from neutral stop at gear 5, and eight downshifts stop at -1.
        for (int i = 0; i < 7; i++) Game.Then("button UpShift 1", "run 1", "button UpShift 0", "run 1");
        Assert.Equal(5, Game.Car.gear);
        for (int i = 0; i < 8; i++) Game.Then("button DownShift 1", "run 1", "button DownShift 0", "run 1");
        Assert.Equal(-1, Game.Car.gear);
    }

    [Fact]
    public void TheTimeTrialHoldsTheCarUntilGo()
    {
        // Accel is held from the very first step, yet the car stays still for 120 steps. It only
        // moves once brakeModifier has flipped to -1.
        Game.Play("track", "axis Accel 1", "run 120");
        Assert.Equal(0, Game.Car.velMag, 3);
        Game.Then("run 120");
        Assert.Equal(-1, Game.Car.brakeModifier);
        Assert.True(Game.Car.forwardSpeed > 1);
    }

    [Fact]
    public void BoostPushesForward()
    {
        Game.Play("track", "run 300", "button Boost 1", "run 60");
        Assert.True(Game.Car.boosting);
        Assert.True(Game.Car.forwardSpeed > 5);
    }

    [Fact]
    public void RespawnResetAndRestartButtons()
    {
        // A short roll input leaves the car resting at 5 to 30 degrees of roll.
        Game.Play("track", "axis Roll -1", "run 10", "axis Roll 0", "run 300");
        VehicleParent car = Game.Car;
        Assert.InRange(Game.Roll(car.gameObject), 5, 30);
        Game.Then("button Reset 1", "run 1", "button Reset 0");
        Assert.Equal(0, Game.Roll(car.gameObject), 3);
        // Respawn returns the car to (0, 7, 0) with zero velocity, even while it is being driven.
        Game.Then("axis Accel 1", "run 120", "button Respawn 1", "run 1", "button Respawn 0");
        Assert.Equal(new Vector3(0, 7, 0).ToString(), car.transform.position.ToString());
        Assert.Equal(Vector3.zero, car.rigidbody.velocity);
        Game.Then("button Restart 1", "run 1", "button Restart 0", "run 1");
        // UnityEngine.Object converts to false once destroyed, so this checks that Restart removed
        // the old car. Game.Car then finds the new car in the reloaded level.
        Assert.False(car);
        Assert.Equal("track", Application.loadedLevelName);
        Assert.NotNull(Game.Car);
    }

    [Fact]
    public void SteeringWheelTurnsAgainstTheSteerInput()
    {
        Game.Play("track", "run 300", "axis Horizontal 0.5", "run 30");
        var wheel = GameObject.Find("SteeringWheel");
        // Half right steer turns the wheel by -31.5 degrees. Euler angles read back in the 0 to
        // 360 range, so this shows as 328.5.
        Assert.Equal(360 - 0.5f * 63, wheel.transform.localEulerAngles.z, 1);
    }
}
