/*
 * Drives a chase camera that trails a vehicle through a chain of four helper transforms, and also
 * offers an in-car view. Main creates the helpers and records the starting field of view. Start
 * then parents them into a rig: an orientation node at the car, a pitch and yaw pivot, a boom
 * pushed back by distance, and a final tilt, so Main must run first. Update reads stick and button
 * input and picks the view mode, look-back state and pivot angles. FixedUpdate decides whether the
 * rig is locked to the car's heading, orients it and eases the camera toward the rig's end, while
 * OnTriggerStay pulls the camera in front of trigger geometry lying between it and the car.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraScript : MonoBehaviour
{

    private float delta;

    private float fixedDelta;

    public Transform target;

    /// <summary>
    /// When true, the chase view uses the alternate scheme in Update, where stick Y tilts the pivot
    /// and stick X swings it by modeAngle; it can be toggled only while pos is 0.
    /// </summary>
    public bool mode;

    /// <summary>
    /// 0 selects the chase rig; any other value parents the camera to the vehicle, and pos 1 also
    /// places it at the vehicle's camForward or camBack point.
    /// </summary>
    public int pos;

    /// <summary>
    /// True while the rig follows the car's own heading; false lets it drift toward the direction
    /// of travel in FixedUpdate.
    /// </summary>
    private bool locked = true;

    public float distance = 9;

    /// <summary>
    /// Resting boom length captured in Start; distance eases back to it after a crash sound ends.
    /// </summary>
    private float initialDistance;

    private float initialFOV;

    public float boostFOV = 80;

    public float angle = 25;

    public float angle2 = -15;

    public float modeAngle = 135;

    public float modeAngle2 = 40;

    public float inCarAngle = 60;

    private Transform follower;

    private GameObject tempFollow;

    private Transform follower2;

    private GameObject tempFollow2;

    private Transform follower3;

    private GameObject tempFollow3;

    private Transform follower4;

    private GameObject tempFollow4;

    private Transform perspective;

    private GameObject tempPerspective;

    /// <summary>
    /// Blend rate for the unlocked orientation. It is zeroed whenever locked changes and ramped
    /// back toward 1 in Update, so switching states starts slowly instead of snapping.
    /// </summary>
    private float lerpSpeed;

    private Vector3 upDirection;

    /// <summary>
    /// Unsmoothed up vector used as the ground probe direction; upDirection is its smoothed
    /// counterpart used for orientation.
    /// </summary>
    private Vector3 upDirectionLerpless;

    /// <summary>
    /// Heading the rig looks along while unlocked; it is reset to the car's forward while locked,
    /// so unlocking starts from there.
    /// </summary>
    private Vector3 unlockedDirection;

    private float lockDirLerp;

    /// <summary>
    /// Stick-driven multiplier for position follow speed, kept between 1 and 10.
    /// </summary>
    private float moveLerp = 1;

    /// <summary>
    /// Either 0.2 or 1; it slows position and rotation follow during calm airborne moments.
    /// </summary>
    private float moveLerp2 = 1;

    private bool lookForward = true;

    private bool wantsLookForward = true;

    private VehicleParent targetScript;

    private Vector2 camAxis;

    private bool lookBackButton;

    private bool lookBackButtonDown;

    /// <summary>
    /// A value of 1 forces the look-back button to read as both held and pressed every frame.
    /// </summary>
    public int modeModifier;

    public virtual void Start()
    {
        if (this.target)
        {
            this.targetScript = (VehicleParent) this.target.GetComponent(typeof(VehicleParent));
            // camAngleChange raises the pivot pitch and lowers the tilt by the same amount; for
            // example, a change of 5 turns 25 and -15 into 30 and -20.
            this.angle += this.targetScript.camAngleChange;
            this.angle2 -= this.targetScript.camAngleChange;
            // Relies on Main having created the followers; each later follower hangs below the
            // previous one, so their rotations compound down the chain.
            this.follower.localPosition = Vector3.zero;
            this.follower.localEulerAngles = Vector3.zero;
            this.follower2.parent = this.follower;
            this.follower2.localPosition = Vector3.zero;
            this.follower2.localEulerAngles = new Vector3(this.angle, 0, 0);
            this.follower3.parent = this.follower2;
            // The boom places follower3 distance units behind the pivot, 9 by default.
            this.follower3.localPosition = new Vector3(0, 0, -this.distance);
            this.initialDistance = this.distance;
            this.follower3.localEulerAngles = Vector3.zero;
            this.follower4.parent = this.follower3;
            this.follower4.localPosition = Vector3.zero;
            this.follower4.localEulerAngles = new Vector3(this.angle2, 0, 0);
            this.upDirection = this.target.up;
            this.upDirectionLerpless = this.upDirection;
            this.unlockedDirection = this.target.forward;
        }
    }

    public virtual void Update()
    {
        this.delta = ControlScript.delta;
        // Diagonal input is capped to the unit circle: raw (1, 1) has length 1.41 and becomes
        // about (0.71, 0.71), while (0.5, 0) stays as it is.
        this.camAxis = new Vector2(Input.GetAxis(ControlScript.camAxisXStatic), Input.GetAxis(ControlScript.camAxisYStatic)).normalized * Mathf.Clamp01(new Vector2(Input.GetAxis(ControlScript.camAxisXStatic), Input.GetAxis(ControlScript.camAxisYStatic)).magnitude);
        this.lookBackButton = Input.GetButton(ControlScript.lookBackButtonStatic);
        this.lookBackButtonDown = Input.GetButtonDown(ControlScript.lookBackButtonStatic);
        if (this.modeModifier == 1)
        {
            this.lookBackButtonDown = true;
            this.lookBackButton = true;
        }
        if (this.target)
        {
            // While the hit sound plays during a crash, the boom target shortens by 1 at rate
            // delta; once the sound stops it drifts back at only 0.01 times delta. Without a hit
            // source the length snaps straight back.
            if (this.targetScript.hitSource)
                this.distance = Mathf.Lerp(this.distance, !(this.targetScript.hitSource.isPlaying && this.targetScript.crashing) ? this.initialDistance : this.initialDistance - 1, this.delta * ((!this.targetScript.hitSource.isPlaying) ? 0.01f : 1));
            else
                this.distance = this.initialDistance;
            // The boom's z moves toward -distance at one tenth of delta per frame, smoothing both
            // kinds of change.
            this.follower3.localPosition = new Vector3(0, 0, Mathf.Lerp(this.follower3.localPosition.z, -this.distance, this.delta * 0.1f));
        }
        // Rises by 0.005 times delta per frame, so with delta 1 it takes 200 frames to climb from
        // 0 to 1.
        this.lerpSpeed = Mathf.Min(1, this.lerpSpeed + this.delta * 0.005f);
        if (this.target)
        {
            // The field of view below then eases toward boostFOV while boosting, and otherwise
            // back to the recorded starting value.
            if (UnityEngine.Input.GetButtonDown(ControlScript.changeCamModeButtonStatic) && this.pos == 0)
                this.mode = !this.mode;
            ((Camera) this.GetComponent(typeof(Camera))).fieldOfView = Mathf.Lerp(((Camera) this.GetComponent(typeof(Camera))).fieldOfView, (!this.targetScript.boosting) ? this.initialFOV : this.boostFOV, 0.003f * this.delta);
            if (this.pos == 0)
            {
                // The factor is 0.2 times the camera-to-car distance, clamped to 0.3..1: 9 units
                // gives 1 and 2 units gives 0.4. Any non-chase view uses a fixed 0.35.
                this.targetScript.volumeFactor = Mathf.Min(1, Mathf.Max(0.3f, Vector3.Distance(this.transform.position, this.target.position) * 0.2f));
                if (!this.mode)
                {
                    // Stick position swings the pivot around the car. With Y at or above 0, the
                    // yaw is X times a 90-degree range that shrinks by up to half as Y grows (X 1,
                    // Y 0 gives 90; both 0.71 give about 41). Pulling Y down mirrors this around
                    // 180, so straight down faces backward.
                    float yaw = this.camAxis.y >= 0 ? this.camAxis.x * (90 - 90 * Mathf.Abs(this.camAxis.y) * 0.5f) : 180 - this.camAxis.x * (90 - 90 * Mathf.Abs(this.camAxis.y) * 0.5f);
                    Vector3 pivotAngles = this.follower2.localEulerAngles;
                    pivotAngles.y = yaw;
                    this.follower2.localEulerAngles = pivotAngles;
                    pivotAngles = this.follower2.localEulerAngles;
                    pivotAngles.x = this.angle;
                    this.follower2.localEulerAngles = pivotAngles;
                    Vector3 tiltAngles = this.follower4.localEulerAngles;
                    tiltAngles.x = this.angle2;
                    this.follower4.localEulerAngles = tiltAngles;
                }
                else
                {
                    Vector3 pivotAngles = this.follower2.localEulerAngles;
                    // In the alternate mode, Y nudges pitch by up to 10 degrees and tilt by up to
                    // modeAngle2, and X swings yaw by up to modeAngle, turned 180 when facing
                    // back.
                    pivotAngles.x = this.angle + this.camAxis.y * 10;
                    this.follower2.localEulerAngles = pivotAngles;
                    Vector3 tiltAngles = this.follower4.localEulerAngles;
                    tiltAngles.x = this.angle2 - this.camAxis.y * this.modeAngle2;
                    this.follower4.localEulerAngles = tiltAngles;
                    pivotAngles = this.follower2.localEulerAngles;
                    pivotAngles.y = this.camAxis.x * this.modeAngle - ((!this.lookForward || this.lookBackButton) ? 180 : 0);
                    this.follower2.localEulerAngles = pivotAngles;
                }
            }
            else
                this.targetScript.volumeFactor = 0.35f;
            // Back-view triggers are: the look-back button held in chase view or pressed in-car;
            // stick X released while already facing back; or the stick pulled down without full
            // sideways input in the default chase scheme.
            if (this.lookBackButton && this.pos == 0 || this.lookBackButtonDown && this.pos > 0 || !this.lookForward && this.camAxis.x == 0 || !(this.camAxis.y >= 0) && !(Mathf.Abs(this.camAxis.x) >= 1) && !this.mode && this.pos == 0)
            {
                // forwardSpeed below -1 records a wish to face backward.
                if (!(this.targetScript.forwardSpeed >= -1))
                    this.wantsLookForward = false;
                // Yaw is forced to 180 only with no sideways input or in alternate mode, offset by
                // X times modeAngle in that mode; otherwise the stick-derived yaw set above stays.
                if (Mathf.Abs(this.camAxis.x) == 0 || this.mode)
                {
                    float lookYaw = 180 + ((!this.mode) ? 0 : this.camAxis.x * this.modeAngle);
                    Vector3 lookAngles = this.follower2.localEulerAngles;
                    lookAngles.y = lookYaw;
                    this.follower2.localEulerAngles = lookAngles;
                }
            }
            // Facing forward is requested again by forwardSpeed above 1, by the stick pushed up in
            // the default chase scheme, or by a look-back press in-car while facing back, which
            // makes that press a toggle.
            if (this.targetScript.forwardSpeed > 1 || !(this.camAxis.y <= 0) && !this.mode && this.pos == 0 || this.pos > 0 && this.lookBackButtonDown && !this.lookForward)
                this.wantsLookForward = true;
            // The wish takes effect only while locked or in-car; an unlocked chase camera always
            // faces forward.
            if (this.locked || this.pos > 0)
                this.lookForward = this.wantsLookForward;
            else
                this.lookForward = true;
            if (UnityEngine.Input.GetButtonDown(ControlScript.changeCamPosButtonStatic))
            {
                // pos toggles between 0 and 1, and the near clip plane drops to 0.01 inside the
                // car.
                this.pos = this.pos != 0 ? 0 : 1;
                ((Camera) this.GetComponent(typeof(Camera))).nearClipPlane = this.pos <= 0 ? 0.03f : 0.01f;
            }
        }
    }

    public virtual void FixedUpdate()
    {
        this.fixedDelta = ControlScript.fixedDelta;
        if (this.target)
        {
            // The perspective helper sits at the car and slowly turns toward norm's forward,
            // giving a smoothed parent for the in-car camera.
            this.perspective.position = this.target.position;
            this.perspective.rotation = Quaternion.Lerp(this.perspective.rotation, Quaternion.LookRotation(this.targetScript.norm.transform.forward, this.target.up), 0.1f * this.fixedDelta);
            if (this.pos == 0)
            {
                // Chase view reactivates the rig and detaches the camera, because its position is
                // computed in world space below.
                this.follower.gameObject.SetActive(true);
                this.follower2.gameObject.SetActive(true);
                this.follower3.gameObject.SetActive(true);
                this.follower4.gameObject.SetActive(true);
                this.transform.parent = null;
                // Lock while grounded; while looking back, out of water and not crashing; while
                // airborne but calm (squared angular velocity under 1, up vector dot world up
                // above 0.8, vertical speed under 30, dry and not crashing); or while the stick is
                // moved with no crash and low spin.
                if (this.targetScript.oneGrounded || !this.lookForward && !this.targetScript.inWater && !this.targetScript.crashing || (!this.targetScript.oneGrounded && (!(this.target.rigidbody.angularVelocity.sqrMagnitude >= 1) && !(Vector3.Dot(Vector3.up, this.target.up) <= 0.8f) && (!(Mathf.Abs(this.target.rigidbody.velocity.y) >= 30) && !this.targetScript.inWater && !this.targetScript.crashing)) || (this.camAxis.x != 0 || this.camAxis.y != 0) && !this.targetScript.crashing && !(this.target.rigidbody.angularVelocity.sqrMagnitude >= 1)))
                {
                    // Each change of locked zeroes lerpSpeed so the new orientation blends in
                    // gradually.
                    if (!this.locked)
                        this.lerpSpeed = 0;
                    this.locked = true;
                }
                else
                {
                    if (this.locked)
                        this.lerpSpeed = 0;
                    this.locked = false;
                }
                // 0.2 only when locked, airborne, with no stick or look-back input and the camera
                // facing within dot 0.7 of the car's forward; otherwise 1.
                this.moveLerp2 = (this.locked && !this.targetScript.oneGrounded && this.camAxis.x == 0 && this.camAxis.y == 0 && !this.lookBackButton && !(Vector3.Dot(this.target.forward, this.transform.forward) <= 0.7f)) ? 0.2f : 1;
                // Without camera roll, or when crashing a vehicle without rollCrash, the rig stays
                // level: up eases to world up and the follower takes only the car's yaw. Otherwise
                // up follows normalAverage and the follower matches norm's full rotation. In both
                // cases the follower sits on the car's centre of mass.
                if (!this.targetScript.camRoll || !this.targetScript.rollCrash && this.targetScript.crashing)
                {
                    this.upDirection = Vector3.Lerp(this.upDirection, Vector3.up, 0.01f * this.fixedDelta);
                    this.upDirectionLerpless = Vector3.up;
                    this.follower.rotation = Quaternion.Lerp(this.follower.rotation, Quaternion.AngleAxis(this.target.eulerAngles.y, Vector3.up), this.fixedDelta * 0.1f);
                    this.follower.position = this.target.TransformPoint(this.target.rigidbody.centerOfMass);
                }
                else
                {
                    this.upDirection = Vector3.Lerp(this.upDirection, this.targetScript.normalAverage, 0.01f * this.fixedDelta);
                    this.upDirectionLerpless = this.targetScript.normalAverage;
                    this.follower.rotation = Quaternion.Lerp(this.follower.rotation, this.targetScript.norm.transform.rotation, this.fixedDelta * 0.1f);
                    this.follower.position = this.target.TransformPoint(this.target.rigidbody.centerOfMass);
                }
                // The heading blends fast (0.1) when travel is mostly horizontal (absolute dot
                // with up under 0.7) or the heading is far off the velocity (dot under 0.2), and
                // slowly (0.01) on steep, already aligned climbs or falls.
                this.lockDirLerp = (Mathf.Abs(Vector3.Dot(this.target.rigidbody.velocity.normalized, Vector3.up)) < 0.7f || !(Vector3.Dot(this.unlockedDirection, this.target.rigidbody.velocity.normalized) >= 0.2f)) ? 0.1f : 0.01f;
                // Below speed 5 (squared 25) the heading is left untouched, so a nearly stopped
                // car's velocity cannot swing it.
                if (!(this.target.rigidbody.velocity.sqrMagnitude <= 25))
                {
                    if (this.locked)
                        this.unlockedDirection = this.target.forward;
                    else
                        this.unlockedDirection = Vector3.Lerp(this.unlockedDirection, this.target.rigidbody.velocity.normalized, this.lockDirLerp * this.fixedDelta);
                }
                // When unlocked, the follower turns toward the travel heading at lerpSpeed,
                // layered on top of the car-based rotation set above.
                if (!this.locked)
                    this.follower.rotation = Quaternion.Lerp(this.follower.rotation, Quaternion.LookRotation(this.unlockedDirection, this.upDirection), this.lerpSpeed * this.fixedDelta);
                // Sideways stick speeds up position follow: X 0 gives 1, X 0.5 gives 5, and X 1
                // gives 10.
                this.moveLerp = Mathf.Clamp(Mathf.Abs(this.camAxis.x) * 10, 1, 10);
                if (this.targetScript.oneGrounded)
                {
                    // A small speed-scaled wobble of pivot pitch: sin(40t) times 0.05 degrees, at
                    // full amplitude from forwardSpeed 80 and half at 40. Update rewrites this
                    // pitch on its next pass.
                    float wobbleX = this.follower2.localEulerAngles.x + Mathf.Sin(Time.time * 40) * 0.05f * Mathf.Min(1, Mathf.Abs(this.targetScript.forwardSpeed / 80));
                    Vector3 pivotAngles = this.follower2.localEulerAngles;
                    pivotAngles.x = wobbleX;
                    this.follower2.localEulerAngles = pivotAngles;
                }
                RaycastHit raycastHit = new RaycastHit();
                float groundDistance;
                // Probe down along the unsmoothed up vector for up to 3 units, only while locked.
                // A miss, the unlocked state and Spikes-tagged objects all count as 3, which means
                // no lift.
                if (Physics.Raycast(this.transform.position, -this.upDirectionLerpless, out raycastHit, 3) && this.locked)
                {
                    if (raycastHit.collider.tag != "Spikes")
                        groundDistance = raycastHit.distance;
                    else
                        groundDistance = 3;
                }
                else
                    groundDistance = 3;
                // The camera is first lifted along normalAverage by 3 minus the ground distance (a
                // hit at 1 gives lift 2). It is then eased per axis, in follower4's space, toward
                // follower4.localPosition, which Start set to zero. Rates clamp to 0.1..1: x uses
                // 0.001 and y 0.01, both times moveLerp2, while z uses 0.01 without it. With
                // velMag 20, fixedDelta 1 and multipliers 1, x gives 0.1 and y and z give 0.2.
                this.transform.position = this.follower4.TransformPoint(Mathf.Lerp(this.follower4.InverseTransformPoint(this.transform.position + this.targetScript.normalAverage * Mathf.Max(0, Mathf.Min(3, 3 - groundDistance))).x, this.follower4.localPosition.x, Mathf.Max(0.1f, Mathf.Min(1, 0.001f * this.moveLerp * this.moveLerp2 * this.targetScript.velMag * this.fixedDelta))), Mathf.Lerp(this.follower4.InverseTransformPoint(this.transform.position + this.targetScript.normalAverage * Mathf.Max(0, Mathf.Min(3, 3 - groundDistance))).y, this.follower4.localPosition.y, Mathf.Max(0.1f, Mathf.Min(1, 0.01f * this.moveLerp * this.moveLerp2 * this.targetScript.velMag * this.fixedDelta))), Mathf.Lerp(this.follower4.InverseTransformPoint(this.transform.position + this.targetScript.normalAverage * Mathf.Max(0, Mathf.Min(3, 3 - groundDistance))).z, this.follower4.localPosition.z, Mathf.Max(0.1f, Mathf.Min(1, 0.01f * this.moveLerp * this.targetScript.velMag * this.fixedDelta))));
                // The camera aims along follower4's forward, bent toward the car by half the lift
                // (no bend in alternate mode with vertical stick), around upDirection. Writing
                // localRotation sets the world rotation because the parent was cleared above.
                this.transform.localRotation = Quaternion.Lerp(this.transform.rotation, Quaternion.LookRotation(this.follower4.forward + (this.target.position - this.transform.position) * Mathf.Max(0, Mathf.Min(3, 3 - groundDistance)) * (!this.mode || this.camAxis.y == 0 ? 0.5f : 0), this.upDirection), this.moveLerp2 * Mathf.Max(0.1f, Mathf.Min(1, 0.001f * this.targetScript.velMag * this.fixedDelta)));
            }
            else
            {
                // In-car views hide the rig and parent the camera to the smoothed perspective
                // helper for vehicles with at most one wheel, and otherwise directly to the
                // vehicle.
                this.follower.gameObject.SetActive(false);
                this.follower2.gameObject.SetActive(false);
                this.follower3.gameObject.SetActive(false);
                this.follower4.gameObject.SetActive(false);
                this.transform.parent = this.targetScript.wheels.Length <= 1 ? this.perspective : this.target;
                if (this.pos == 1)
                    if (!this.lookForward || this.lookBackButton)
                        this.transform.localPosition = this.targetScript.camBack;
                    else
                        this.transform.localPosition = this.targetScript.camForward;
                // The stick looks around by up to inCarAngle, turned 180 when facing back. The
                // rate divides out timeScale so turning keeps a real-time pace in slow motion, and
                // Ceil makes it 0 while paused; timeScale 0.5 doubles it to 0.2 times fixedDelta.
                // Max avoids division by zero.
                this.transform.localRotation = Quaternion.Lerp(this.transform.localRotation, Quaternion.Euler(new Vector3(this.camAxis.y * -this.inCarAngle, this.camAxis.x * this.inCarAngle + ((!this.lookForward || this.lookBackButton) ? 180 : 0), 0)), 0.1f * this.fixedDelta / Mathf.Max(0.0001f, Time.timeScale) * Mathf.Ceil(Time.timeScale));
            }
        }
    }

    public virtual void OnTriggerStay(Collider trig)
    {
        // In chase view, for triggers not on layer 4, cast from the car toward the camera against
        // just this collider. A hit short of the camera that is not part of the car moves the
        // camera onto the hit point, so that surface cannot sit in front of the view.
        if (this.pos == 0 && this.target && trig.gameObject.layer != 4)
        {
            Ray ray = new Ray();
            ray.origin = this.target.position;
            ray.direction = this.transform.position - this.target.position;
            RaycastHit raycastHit = new RaycastHit();
            if (trig.Raycast(ray, out raycastHit, Vector3.Distance(this.transform.position, this.target.position)) && !raycastHit.collider.transform.IsChildOf(this.target))
                this.transform.position = raycastHit.point;
        }
    }

    public virtual void Main()
    {
        // initialFOV is the value the field of view eases back to whenever the vehicle is not
        // boosting.
        this.initialFOV = ((Camera) this.GetComponent(typeof(Camera))).fieldOfView;
        this.tempFollow = new GameObject();
        this.follower = this.tempFollow.transform;
        this.tempFollow2 = new GameObject();
        this.follower2 = this.tempFollow2.transform;
        this.tempFollow3 = new GameObject();
        this.follower3 = this.tempFollow3.transform;
        this.tempFollow4 = new GameObject();
        this.follower4 = this.tempFollow4.transform;
        this.tempPerspective = new GameObject();
        this.perspective = this.tempPerspective.transform;
    }

}
