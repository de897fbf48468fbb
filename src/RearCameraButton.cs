/*
 * Holding the button sets the camera's CameraScript modeModifier to 1, and releasing it sets it
 * back to 0.
 */
using UnityEngine;
using System;

[Serializable]
public class RearCameraButton : MonoBehaviour
{
    public GameObject currentCamera;
    
    public virtual void OnPress(bool isPressed)
    {
        if (isPressed) ((CameraScript) currentCamera.GetComponent(typeof(CameraScript))).modeModifier = 1;
        else ((CameraScript) currentCamera.GetComponent(typeof(CameraScript))).modeModifier = 0;
    }
}
