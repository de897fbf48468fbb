using UnityEngine;

[System.Serializable]
public class CarWheelScript : MonoBehaviour {

	[HideInInspector]
	public Transform car;
	
	[HideInInspector]
	public VehicleParent carScript;
	
	/// <summary>
	/// Finds the vehicle from the wheel's place in it, before CarWheelColScript.Start reads it.
	/// </summary>
	void Main () {
	
		car = transform.root;
		
		carScript = car.GetComponent(typeof(VehicleParent)) as VehicleParent;
		
	}
	
}
