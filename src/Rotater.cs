/*
 * Spins its transform in place each frame, either at constant rates per axis or, in manual mode,
 * by mouse movement.
 */
using UnityEngine;
using System;

[Serializable]
public class Rotater : MonoBehaviour
{
    public float xSpeed = 1;
    public float ySpeed = 1;
    public float zSpeed = 1;
    public bool manual;

    public virtual void Update()
    {
        if (!manual)
        {
            // ySpeed drives rotation about the X axis and xSpeed about the Y axis; the rates are
            // degrees per second since they are scaled by deltaTime.
            transform.RotateAround(transform.position, Vector3.right, ySpeed * Time.deltaTime);
            transform.RotateAround(transform.position, Vector3.up, xSpeed * Time.deltaTime);
            transform.RotateAround(transform.position, Vector3.forward, zSpeed * Time.deltaTime);
        }
        else
        {
            // Manual mode turns by the mouse's movement.
            if (Input.GetAxis("Mouse X") != 0) transform.RotateAround(transform.position, Vector3.up, Input.GetAxis("Mouse X") * xSpeed * Time.deltaTime);
            if (Input.GetAxis("Mouse Y") != 0) transform.RotateAround(transform.position, Vector3.right, Input.GetAxis("Mouse Y") * ySpeed * Time.deltaTime);
        }
    }
}
