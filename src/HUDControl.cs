/*
 * Connects the HUD gauges to the camera and to the vehicle. Start gives both gauges the camera
 * object, and setTarget pushes a new vehicle into the static targets of Speedometer, Tachometer
 * and this class.
 */
using UnityEngine;
using System;

[Serializable]
public class HUDControl : MonoBehaviour
{
    [NonSerialized]
    public static GameObject target;

    public GameObject speedometer;
    public GameObject tachometer;

    public GameObject currentCamera;

    public virtual void Start()
    {
        ((Tachometer)tachometer.GetComponent(typeof(Tachometer))).cameraScript = currentCamera;
        ((Speedometer)speedometer.GetComponent(typeof(Speedometer))).cameraScript = currentCamera;
    }

    public virtual void setTarget(GameObject newTarget)
    {
        Speedometer.target = newTarget;
        Tachometer.target = newTarget;

        target = newTarget;
    }
}
