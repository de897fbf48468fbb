using UnityEngine;

[System.Serializable]
public class SteeringWheel : MonoBehaviour {

	public VehicleParent vehicle;

	void Update () {
		
		Quaternion rotation = this.transform.localRotation;
		// Opposite sign to steer input, scaled by 63 degrees in radians. Full input writes about
		// -1.1 into the z component.
		rotation.z = -vehicle.steerInput * Mathf.Deg2Rad * 63;
		this.transform.localRotation = rotation;
		
	}
	
}
