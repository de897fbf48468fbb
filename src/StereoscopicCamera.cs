/*
 * Activates the stereoscopic rig, parents it to the vehicle and sets its local position to the
 * vehicle's camForward point plus this object's world position, with no height offset.
 */
using UnityEngine;

[System.Serializable]
public class StereoscopicCamera : CameraMode {

	public GameObject stereoscopic;

	public override void init ( GameObject vehicle ){
		
		stereoscopic.SetActive(true);
		
		stereoscopic.transform.parent = vehicle.transform;
		
		Vector3 localPos = new Vector3( (vehicle.GetComponent(typeof(VehicleParent)) as VehicleParent).camForward.x, (vehicle.GetComponent(typeof(VehicleParent)) as VehicleParent).camForward.y, (vehicle.GetComponent(typeof(VehicleParent)) as VehicleParent).camForward.z );
		
		stereoscopic.transform.localPosition = localPos + gameObject.transform.position;
		
	}
	
}
