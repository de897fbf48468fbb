/*
 * Configures one physics wheel at startup and keeps its steering and camber in step every physics
 * step. Start reads the vehicle's wheel count through the linked visual wheel and drops steering
 * and camber for one-wheel vehicles, or only camber for two-wheel ones. It then snapshots starting
 * values, caps the tire and rim widths, and sizes two capsule colliders and their WheelEnhance
 * popped-tire settings from the WheelCollider radius. FixedUpdate derives camber from caster and
 * steer angle and pins unsteered wheels straight, and the gizmo draws tire and rim outlines in the
 * editor.
 */
using System;
using UnityEngine;

[Serializable]
public class CarWheelColScript : MonoBehaviour
{

    public Transform visualWheel;

    public bool steered;

    public bool driven;

    [NonSerialized]
    public bool invert;

    public bool inverseSteer;

    public bool ebrake;

    [NonSerialized]
    public bool initialSteered;

    [NonSerialized]
    public bool initialInverseSteer;

    public float camber;

    public float caster;

    public CapsuleCollider wideCol;

    public CapsuleCollider vertCol;

    public float grip = 1;

    public float sideGrip = 1;

    [NonSerialized]
    public float initialGrip = 1;

    [NonSerialized]
    public float initialSideGrip = 1;

    /// <summary>
    /// Friction factor from tire width: 1 at width 0.15, changing by 0.1 per unit of width.
    /// </summary>
    [NonSerialized]
    public float wideFric = 1;

    [NonSerialized]
    public float initialRadius;

    /// <summary>
    /// Rim radius for a popped tire; it sizes the WheelEnhance popped heights and the yellow gizmo.
    /// </summary>
    public float poppedRadius;

    /// <summary>
    /// Tire half-width, also used as both capsule radii; Start caps it below the wheel radius.
    /// </summary>
    public float width;

    public float rimWidth;

    public virtual void Start()
    {
        // Single-wheel vehicles never steer and have no camber; two-wheel vehicles keep steering
        // but lose camber.
        if (((CarWheelScript) this.visualWheel.GetComponent(typeof(CarWheelScript))).carScript.wheels.Length == 1)
        {
            this.steered = false;
            this.inverseSteer = false;
            this.camber = 0;
        }
        if (((CarWheelScript) this.visualWheel.GetComponent(typeof(CarWheelScript))).carScript.wheels.Length == 2)
            this.camber = 0;
        // The snapshot is taken after those overrides, so the recorded starting values already
        // include them.
        this.initialSteered = this.steered;
        this.initialInverseSteer = this.inverseSteer;
        this.initialRadius = ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius;
        this.initialGrip = this.grip;
        this.initialSideGrip = this.sideGrip;
        // Widths are capped 0.01 below their radii: with radius 0.4, a width of 0.5 becomes 0.39.
        this.width = Mathf.Min(this.width, (float) (((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius - 0.01));
        this.rimWidth = Mathf.Min(this.rimWidth, (float) (this.poppedRadius - 0.01));
        // For example, width 0.25 gives 1.01 and width 0.05 gives 0.99.
        this.wideFric = 1 + (this.width - 0.15f) * 0.1f;
        // Both capsules must be assigned. The wide one spans the full diameter; the vertical one
        // spans half of it and is raised by half the radius. Both use the tire width as radius,
        // and their popped sizes use rimWidth and poppedRadius in the same proportions.
        if (this.vertCol && this.wideCol)
        {
            float vertHeight = ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius * 0.5f;
            Vector3 vertPosition = this.vertCol.transform.localPosition;
            vertPosition.y = vertHeight;
            this.vertCol.transform.localPosition = vertPosition;
            this.wideCol.radius = this.width;
            this.vertCol.radius = this.width;
            this.wideCol.height = ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius * 2;
            this.vertCol.height = ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius;
            ((WheelEnhance) this.wideCol.GetComponent(typeof(WheelEnhance))).poppedRadius = this.rimWidth;
            ((WheelEnhance) this.wideCol.GetComponent(typeof(WheelEnhance))).poppedHeight = this.poppedRadius * 2;
            ((WheelEnhance) this.vertCol.GetComponent(typeof(WheelEnhance))).poppedRadius = this.rimWidth;
            ((WheelEnhance) this.vertCol.GetComponent(typeof(WheelEnhance))).poppedHeight = this.poppedRadius;
            ((WheelEnhance) this.wideCol.GetComponent(typeof(WheelEnhance))).car = ((CarWheelScript) this.visualWheel.GetComponent(typeof(CarWheelScript))).car;
            ((WheelEnhance) this.vertCol.GetComponent(typeof(WheelEnhance))).car = ((CarWheelScript) this.visualWheel.GetComponent(typeof(CarWheelScript))).car;
        }
    }

    public virtual void FixedUpdate()
    {
        // Caster turns steering into camber: caster 10 at a 30-degree steer gives camber 3. With
        // caster 0, camber keeps its set value.
        if (this.caster != 0)
            this.camber = (float) (this.caster * (double) ((WheelCollider) this.GetComponent(typeof(WheelCollider))).steerAngle * 0.01);
        // Unsteered wheels have their steer angle reset to 0 every physics step, overriding any
        // other write to it.
        if (!this.steered)
            ((WheelCollider) this.GetComponent(typeof(WheelCollider))).steerAngle = 0;
    }

    public virtual void OnDrawGizmosSelected()
    {
        // White draws the tire (width by radius) and yellow the rim (rimWidth by poppedRadius);
        // the four lines of each mark top, bottom, front and back across the width.
        Gizmos.matrix = Matrix4x4.identity;
        Gizmos.color = Color.white;
        Gizmos.DrawLine(this.transform.TransformPoint(-this.width, ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius, 0), this.transform.TransformPoint(this.width, ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius, 0));
        Gizmos.DrawLine(this.transform.TransformPoint(-this.width, -((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius, 0), this.transform.TransformPoint(this.width, -((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius, 0));
        Gizmos.DrawLine(this.transform.TransformPoint(-this.width, 0, ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius), this.transform.TransformPoint(this.width, 0, ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius));
        Gizmos.DrawLine(this.transform.TransformPoint(-this.width, 0, -((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius), this.transform.TransformPoint(this.width, 0, -((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius));
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(this.transform.TransformPoint(-this.rimWidth, this.poppedRadius, 0), this.transform.TransformPoint(this.rimWidth, this.poppedRadius, 0));
        Gizmos.DrawLine(this.transform.TransformPoint(-this.rimWidth, -this.poppedRadius, 0), this.transform.TransformPoint(this.rimWidth, -this.poppedRadius, 0));
        Gizmos.DrawLine(this.transform.TransformPoint(-this.rimWidth, 0, this.poppedRadius), this.transform.TransformPoint(this.rimWidth, 0, this.poppedRadius));
        Gizmos.DrawLine(this.transform.TransformPoint(-this.rimWidth, 0, -this.poppedRadius), this.transform.TransformPoint(this.rimWidth, 0, -this.poppedRadius));
        // Both side circles of each outline are traced in 0.1-radian chords up to about 2 pi.
        for (float circleAngle = 0; circleAngle < 6.28f; circleAngle += 0.1f)
        {
            Gizmos.color = Color.white;
            Gizmos.DrawLine(this.transform.TransformPoint(-this.width, ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius * Mathf.Cos(circleAngle), ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius * Mathf.Sin(circleAngle)), this.transform.TransformPoint(-this.width, ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius * Mathf.Cos(circleAngle + 0.1f), ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius * Mathf.Sin(circleAngle + 0.1f)));
            Gizmos.DrawLine(this.transform.TransformPoint(this.width, ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius * Mathf.Cos(circleAngle), ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius * Mathf.Sin(circleAngle)), this.transform.TransformPoint(this.width, ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius * Mathf.Cos(circleAngle + 0.1f), ((WheelCollider) this.GetComponent(typeof(WheelCollider))).radius * Mathf.Sin(circleAngle + 0.1f)));
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(this.transform.TransformPoint(-this.rimWidth, this.poppedRadius * Mathf.Cos(circleAngle), this.poppedRadius * Mathf.Sin(circleAngle)), this.transform.TransformPoint(-this.rimWidth, this.poppedRadius * Mathf.Cos(circleAngle + 0.1f), this.poppedRadius * Mathf.Sin(circleAngle + 0.1f)));
            Gizmos.DrawLine(this.transform.TransformPoint(this.rimWidth, this.poppedRadius * Mathf.Cos(circleAngle), this.poppedRadius * Mathf.Sin(circleAngle)), this.transform.TransformPoint(this.rimWidth, this.poppedRadius * Mathf.Cos(circleAngle + 0.1f), this.poppedRadius * Mathf.Sin(circleAngle + 0.1f)));
        }
    }

    public virtual void Main()
    {
    }

}
