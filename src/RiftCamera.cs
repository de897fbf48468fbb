/*
 * Activates the rift rig, parents it to the vehicle and places it at the vehicle's camForward
 * point lowered by 0.2, plus this object's world position.
 */
using UnityEngine;

[System.Serializable]
public class RiftCamera : CameraMode {

	public GameObject rift;

	public override void init ( GameObject vehicle ){
		
		rift.SetActive(true);
		
		rift.transform.parent = vehicle.transform;
		
		// For example, camForward (0, 1, 2) with this object at the origin gives the local
		// position (0, 0.8, 2).
		Vector3 localPos = new Vector3( (vehicle.GetComponent(typeof(VehicleParent)) as VehicleParent).camForward.x, (vehicle.GetComponent(typeof(VehicleParent)) as VehicleParent).camForward.y - 0.2f, (vehicle.GetComponent(typeof(VehicleParent)) as VehicleParent).camForward.z );
		
		rift.transform.localPosition = localPos + gameObject.transform.position;
		
	}
	
}
