/*
 * Each press flips the referenced camera's CameraScript pos between 0 and 1, and any nonzero value
 * becomes 0.
 */
using UnityEngine;
using System;

[Serializable]
public class CameraButton : MonoBehaviour
{
    public GameObject currentCamera;
    
    public virtual void OnPress()
    {
        ((CameraScript) currentCamera.GetComponent(typeof(CameraScript))).pos = ((CameraScript) currentCamera.GetComponent(typeof(CameraScript))).pos == 0 ? 1 : 0;
    }
}
