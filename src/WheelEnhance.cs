/*
 * Controls the physics material of a wheel's capsule collider. Main builds the material and gives
 * its sideways direction grip, and Start reapplies that sideways friction. FixedUpdate copies the
 * parent WheelCollider's steer angle and CarWheelColScript's camber onto this transform and sets
 * forward friction from braking input. Grip values come from the parent's CarWheelColScript, and
 * car must hold a VehicleParent before FixedUpdate runs.
 */
using UnityEngine;

[System.Serializable]
public class WheelEnhance : MonoBehaviour {

	[System.NonSerialized]
	public Transform car;

	
	/// <summary>
	/// The capsule collider uses this material; it must exist before Start, which writes into it.
	/// </summary>
	[System.NonSerialized]
	public PhysicMaterial mat;
	
	[System.NonSerialized]
	public float poppedRadius = 0;

	[System.NonSerialized]
	public float poppedHeight = 0;
		
	void Start (){
	
		mat.dynamicFriction2 = ((transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript)).grip * ( transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript).wideFric * 0.5f;
		mat.staticFriction2 = ((transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript)).grip * ( transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript).wideFric * 0.5f;
		
	}
	
	void FixedUpdate (){
		
		Vector3 angles = this.transform.localEulerAngles;
		// Rotation is written in two passes, y and then z, each from freshly read angles; x keeps
		// its value.
		angles.y = (transform.parent.GetComponent(typeof(WheelCollider)) as WheelCollider ).steerAngle;
		this.transform.localEulerAngles = angles;
		
		angles = this.transform.localEulerAngles;
		angles.z = (transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript ).camber;
		this.transform.localEulerAngles = angles;
		
		// The handbrake on an ebrake wheel sets forward friction to grip * wideFric * 0.5, the
		// same as sideways, so grip 2 and wideFric 1 give 1.0.
		if( ( transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript ).ebrake && Input.GetButton( "EBrake" ) ){
		
			mat.dynamicFriction = ( transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript ).grip * ( transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript ).wideFric * 0.5f;
			mat.staticFriction = ( transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript ).grip * ( transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript ).wideFric * 0.5f;
			
			mat.frictionCombine = PhysicMaterialCombine.Average;
		
		}else if( !( car.GetComponent(typeof(VehicleParent)) as VehicleParent ).autoShift && Input.GetAxis( "Brake" ) > 0 ){
			
			// With manual shifting, brake input scales forward friction: grip 2, wideFric 1 and
			// brake 0.5 give 2 * 1 * 0.3 * 0.5 = 0.3.
			mat.dynamicFriction = ( transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript ).grip * ( transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript ).wideFric * 0.3f * Input.GetAxis( "Brake" );
			mat.staticFriction = ( transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript ).grip * ( transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript ).wideFric * 0.3f * Input.GetAxis( "Brake" );
			
			mat.frictionCombine = PhysicMaterialCombine.Average;
			
		}else{
			
			// Otherwise forward friction is zero, and Minimum combine keeps the combined value at
			// zero whatever the ground material's friction.
			mat.dynamicFriction = 0;
			mat.staticFriction = 0;
			
			mat.frictionCombine = PhysicMaterialCombine.Minimum;
			
		}
		
	}
	
	void Main (){
	
		mat = new PhysicMaterial();
		
		// The secondary friction acts along local right, so the values with the 2 suffix set
		// sideways grip.
		mat.frictionDirection2=Vector3.right;
		
		mat.dynamicFriction2 = ( transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript ).grip * ( transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript ).wideFric * 0.5f;
		mat.staticFriction2 = ( transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript ).grip * ( transform.parent.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript ).wideFric * 0.5f;
		
		mat.bounciness = 0.5f;
		
		mat.bounceCombine = PhysicMaterialCombine.Average;
		
		(GetComponent(typeof(CapsuleCollider)) as CapsuleCollider).material = mat;
	
	}
	
}
