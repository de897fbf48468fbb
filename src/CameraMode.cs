/*
 * Base camera behaviour whose init override attaches a camera rig to a spawned vehicle.
 */
using UnityEngine;

[System.Serializable]
public class CameraMode : MonoBehaviour {
	
	public virtual void init ( GameObject vehicle ){}
	
}
