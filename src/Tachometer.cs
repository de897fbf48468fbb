/*
 * Each GUI pass maps the target vehicle's engine pitch to a needle angle and places the gauge for
 * the current view, using the same rule as Speedometer.
 */
using UnityEngine;
using System;

[Serializable]
public class Tachometer : MonoBehaviour
{
    [NonSerialized]
    public static GameObject target;

    public GameObject marker;

    [HideInInspector]
    public GameObject cameraScript;

    public Vector3 thirdPersonCameraPosition;
    public Vector3 firstPersonCameraPosition;
    public bool firstPersonMode = false;

    public virtual void OnGUI()
    {
        int pos = ((CameraScript)cameraScript.GetComponent(typeof(CameraScript))).pos;

        if (pos == 0 && CurrentSettings.controlMode == 0 || CurrentSettings.controlMode == 1 || CurrentSettings.controlMode ==2) firstPersonMode = false;
        else firstPersonMode = true;

        if (target)
        {
            VehicleParent car = (VehicleParent)target.GetComponent(typeof(VehicleParent));

            // Pitch is normalised over the timeScale-scaled range from minPitch to maxPitch and
            // then doubled, so a pitch equal to maxPitch×timeScale gives 2, which is 180 degrees.
            float rpm = (car.engine.pitch - car.minPitch * Time.timeScale) / (car.maxPitch * Time.timeScale - car.minPitch * Time.timeScale) * 2;

            float rot = Mathf.Abs(rpm) * 90;

            if (!firstPersonMode) transform.localPosition = thirdPersonCameraPosition;
            else transform.localPosition = firstPersonCameraPosition;

            // At timeScale 0 the divisor above is zero, so the needle keeps its last angle while
            // paused.
            if (Time.timeScale != 0) marker.transform.localRotation = Quaternion.Euler(0, 0, -rot);
        }
    }
}
