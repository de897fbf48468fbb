/*
 * Switches on the chase camera, points its CameraScript at the vehicle and lengthens its distance
 * by the vehicle's camZoom; every init call adds camZoom again.
 */
using UnityEngine;

[System.Serializable]
public class StandardCamera : CameraMode {

	public GameObject standard;

	public override void init ( GameObject vehicle ){
	
		standard.SetActive(true);
	
		(standard.GetComponent(typeof( CameraScript )) as CameraScript).target = vehicle.transform;
		
		(standard.GetComponent(typeof( CameraScript )) as CameraScript).distance = (standard.GetComponent(typeof( CameraScript )) as CameraScript).distance + (vehicle.GetComponent(typeof(VehicleParent)) as VehicleParent).camZoom;
		
	}
	
}
