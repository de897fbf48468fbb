/*
 * Checks wheel setup and physics. It covers collider sizing, caster turned into camber, width
 * limits, the rules for one- and two-wheel cars, brake-dependent tyre friction, gizmo drawing and
 * the water's buoyancy and push. Some tests edit the vehicles[0] prefab after Program.Start and
 * before the first run line, so the spawned car carries the edited values.
 */
using UnityEngine;
using Xunit;

public class WheelTests
{
    static CarWheelColScript Wheel(string name) { return Game.Get<CarWheelColScript>(name); }

    /// <summary>
    /// Returns the prefab itself, not the spawned car, so edits here only affect cars spawned
    /// afterwards.
    /// </summary>
    static VehicleParent Prefab()
    {
        return (VehicleParent)Program.Find<TrackController>().vehicles[0].GetComponent(typeof(VehicleParent));
    }

    [Fact]
    public void WheelsSizeTheirCollidersAndTurnCasterIntoCamber()
    {
        Game.Play("track", "run 300", "axis Horizontal 1", "run 2");
        CarWheelColScript front = Wheel("WheelFL"), rear = Wheel("WheelRL");
        // With a 0.3 radius, the wide collider is 0.8 tall and the vertical one 0.4 tall, raised
        // 0.2. Their popped sizes are 0.2 radius, 0.6 and 0.3.
        Assert.Equal(0.3f, front.wideCol.radius);
        Assert.Equal(0.8f, front.wideCol.height, 4);
        Assert.Equal(0.4f, front.vertCol.height, 4);
        Assert.Equal(0.2f, front.vertCol.transform.localPosition.y, 4);
        var wide = (WheelEnhance)front.wideCol.GetComponent(typeof(WheelEnhance));
        var vert = (WheelEnhance)front.vertCol.GetComponent(typeof(WheelEnhance));
        Assert.Equal(0.2f, wide.poppedRadius);
        Assert.Equal(0.6f, wide.poppedHeight, 4);
        Assert.Equal(0.3f, vert.poppedHeight, 4);
        Assert.Same(Game.Car.transform, wide.car);
        Assert.Equal(1.015f, front.wideFric, 4);
        // With full steer, the front wide collider yaws 30 degrees and rolls 3 degrees from its
        // caster, while the rear wheel gets no steer angle and no camber.
        Assert.Equal(3, front.camber, 3);
        Assert.Equal(30, wide.transform.localEulerAngles.y, 2);
        Assert.Equal(3, wide.transform.localEulerAngles.z, 2);
        Assert.Equal(0, ((WheelCollider)rear.GetComponent(typeof(WheelCollider))).steerAngle);
        Assert.Equal(0, rear.camber);
    }

    [Fact]
    public void WidthsStayUnderTheirRadii()
    {
        Program.Start("track");
        var prefab = (CarWheelColScript)Prefab().wheels[0].GetComponent(typeof(CarWheelColScript));
        prefab.width = prefab.rimWidth = 0.5f;
        Game.Then("run 2");
        // Asking for 0.5 for both values leaves the spawned wheel with a width of 0.39 and a rim
        // width of 0.29.
        Assert.Equal(0.39f, Wheel("WheelFL").width, 4);
        Assert.Equal(0.29f, Wheel("WheelFL").rimWidth, 4);
    }

    [Theory]
    [InlineData(1, false, 0)]
    [InlineData(2, true, 0)]
    [InlineData(4, true, 5)]
    public void OneWheelLosesSteeringAndCamberAndTwoWheelsLoseCamber(int wheels, bool steered, float camber)
    {
        Program.Start("track");
        VehicleParent prefab = Prefab();
        var front = (CarWheelColScript)prefab.wheels[0].GetComponent(typeof(CarWheelColScript));
        front.caster = 0;
        front.camber = 5;
        // Take keeps the first entries in order, so WheelFL stays as wheels[0] whatever the count.
        prefab.wheels = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(prefab.wheels, wheels));
        Game.Then("run 2");
        Assert.Equal(steered, Wheel("WheelFL").steered);
        // A one-wheel car is neither steered nor cambered, two wheels steer but lose the camber,
        // and four keep the camber of 5.
        Assert.Equal(camber, Wheel("WheelFL").camber);
    }

    [Theory]
    [InlineData("auto", "button EBrake 1", "WheelRL", 0.5f * 1.015f, PhysicMaterialCombine.Average)]
    [InlineData("auto", "button EBrake 1", "WheelFL", 0, PhysicMaterialCombine.Minimum)]
    [InlineData("manual", "axis Brake 0.5", "WheelFL", 0.3f * 1.015f * 0.5f, PhysicMaterialCombine.Average)]
    [InlineData("auto", "axis Brake 0.5", "WheelRL", 0, PhysicMaterialCombine.Minimum)]
    public void TyreFrictionFollowsTheEBrakeAndFootBrake(string shift, string input, string wheel, float friction, PhysicMaterialCombine combine)
    {
        Game.Play(new[] { "track", "0", "0", shift }, "run 2", input, "run 1");
        PhysicMaterial mat = ((WheelEnhance)Wheel(wheel).wideCol.GetComponent(typeof(WheelEnhance))).mat;
        // The rows: the e-brake sets the rear wheel to 0.5 × 1.015 (about 0.5075) with averaging
        // and drops the front to 0 with minimum. A manual 0.5 foot brake gives the front 0.3 ×
        // 1.015 × 0.5, about 0.152. The automatic foot brake leaves the rear at 0 with minimum.
        Assert.Equal(friction, mat.dynamicFriction, 4);
        Assert.Equal(friction, mat.staticFriction, 4);
        Assert.Equal(combine, mat.frictionCombine);
        // The second friction value stays at 0.5 × 1.015 in every row.
        Assert.Equal(0.5f * 1.015f, mat.dynamicFriction2, 4);
    }

    [Fact]
    public void SelectedWheelDrawsItsTyreAndRim()
    {
        // A selected front wheel reports gizmos=260 in the state line.
        Assert.Contains("gizmos=260", Game.Play("track", "run 2", "send WheelFL OnDrawGizmosSelected", "run 0"));
        Game.Then("send WheelFL OnDrawGizmosSelected");
        Transform wheel = GameObject.Find("WheelFL").transform;
        // Line endpoints are compared with points in the wheel's own space.
        Assert.Equal(wheel.TransformPoint(-0.3f, 0.4f, 0).ToString(), Gizmos.lines[0][0].ToString());
        Assert.Equal(wheel.TransformPoint(0.2f, 0, -0.3f).ToString(), Gizmos.lines[7][1].ToString());
    }

    [Fact]
    public void WaterLiftsTheVehicleThatDrivesIntoIt()
    {
        // About 410 steps of throttle carry the car into the water at z 140 to 180, where it
        // floats above 1.2.
        Game.Play("track", "run 300", "axis Accel 1", "run 410");
        Assert.InRange(Game.Car.transform.position.z, 140, 180);
        Assert.True(Game.Car.inWater);
        Assert.True(Game.Car.transform.position.y > 1.2f);
    }

    [Theory]
    [InlineData(false, 1, true)]
    [InlineData(true, 3, false)]
    public void WaterIgnoringWheelsPushesTheRestThreeTimesHarder(bool ignoreWheels, float factor, bool wheelsPushed)
    {
        Game.Play("track", "run 300");
        var water = Game.Get<WaterScript>("Water");
        water.ignoreWheelColliders = ignoreWheels;
        Rigidbody body = Game.Car.rigidbody;
        body.velocity = Vector3.zero;
        water.gameObject.SendMessage("OnTriggerStay", Game.Car.GetComponent(typeof(BoxCollider)));
        // One OnTriggerStay call with factor 1 adds 9.81 × 0.2 × 0.01 ≈ 0.0196 upward and 2 × 100
        // / 1000 × 0.01 = 0.002 along z. Ignoring wheels triples both.
        Assert.Equal(9.81f * 0.2f * factor * 0.01f, body.velocity.y, 5);
        Assert.Equal(2 * 100 * factor / 1000 * 0.01f, body.velocity.z, 5);
        body.velocity = Vector3.zero;
        water.gameObject.SendMessage("OnTriggerStay", Game.Car.wheels[0]);
        water.gameObject.SendMessage("OnTriggerStay", Wheel("WheelFL").wideCol);
        // Wheel colliders get no push when the water ignores them.
        Assert.Equal(wheelsPushed, body.velocity.sqrMagnitude > 0);
    }
}
