/*
 * Each GUI pass reads the shared static target vehicle, turns the needle in proportion to speed,
 * and places the gauge for a first- or third-person view.
 */
using UnityEngine;
using System;

[Serializable]
public class Speedometer : MonoBehaviour
{
    [NonSerialized]
    public static GameObject target;

    public GameObject marker;

    [HideInInspector]
    public GameObject cameraScript;

    public Vector3 thirdPersonCameraPosition;
    public Vector3 firstPersonCameraPosition;
    public bool firstPersonMode = true;

    public virtual void OnGUI()
    {
        int pos = ((CameraScript)cameraScript.GetComponent(typeof(CameraScript))).pos;

        // Because && binds tighter than ||, control modes 1 and 2 always use the third-person
        // position, and mode 0 uses it only when camera pos is 0.
        if (pos == 0 && CurrentSettings.controlMode == 0 || CurrentSettings.controlMode == 1 || CurrentSettings.controlMode == 2) firstPersonMode = false;
        else firstPersonMode = true;

        if (target)
        {
            VehicleParent car = (VehicleParent)target.GetComponent(typeof(VehicleParent));

            // Grounded cars use the larger of forward and side speed; airborne cars use the whole
            // velocity magnitude.
            float mph = (car.oneGrounded ? Mathf.Max(Mathf.Abs(car.forwardSpeed), Mathf.Abs(car.sideSpeed)) : car.velMag) * 0.03926f;

            float rot = Mathf.Abs(mph) * 90;

            if (!firstPersonMode) transform.localPosition = thirdPersonCameraPosition;
            else transform.localPosition = firstPersonCameraPosition;

            marker.transform.localRotation = Quaternion.Euler(0, 0, -rot);

            CurrentSettings.currentGear = ((VehicleParent)target.GetComponent(typeof(VehicleParent))).gear;
        }
    }
}
