using UnityEngine;

[System.Serializable]
public class SteeringWheel : MonoBehaviour {

	public VehicleParent vehicle;

	void Update () {
		
		Vector3 angles = this.transform.localEulerAngles;
		// Opposite sign to steer input, turned about z by 63 degrees at full input.
		angles.z = -vehicle.steerInput * 63;
		this.transform.localEulerAngles = angles;
		
	}
	
}
