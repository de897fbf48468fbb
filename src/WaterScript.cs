/*
 * Each physics step, applies water forces to every collider with a rigidbody inside this trigger:
 * drag against its motion, a push along flow, and lift for vehicles. When ignoreWheelColliders is
 * set, WheelColliders and objects with WheelEnhance are skipped and all three forces are tripled.
 */
using UnityEngine;

[System.Serializable]
public class WaterScript : MonoBehaviour {

	public Vector3 flow;

	public bool ignoreWheelColliders;

	private float forceFactor = 1;
	
	void OnTriggerStay ( Collider trig  ){
	
		forceFactor = ignoreWheelColliders ? 3 : 1;
		
		if( trig.attachedRigidbody ){
		
			if( !ignoreWheelColliders || ( ignoreWheelColliders && ( trig.GetType() != typeof(WheelCollider) ) && !trig.GetComponent(typeof(WheelEnhance)) ) ){
	
				// Drag is 0.1 times one minus the cosine between flow and velocity: 0 when moving
				// with the flow and 0.2 when moving against it.
				trig.attachedRigidbody.AddForceAtPosition( -trig.attachedRigidbody.GetPointVelocity( trig.bounds.center ) * ( 0.1f - ( 0.1f * Vector3.Dot(flow.normalized, trig.attachedRigidbody.GetPointVelocity( trig.bounds.center ).normalized ) ) ) * forceFactor, trig.bounds.center, ForceMode.Acceleration );
	
				// The push continues while the body is slower than the flow or heading more than
				// about 25 degrees away from it (a dot product below 0.9).
				if( trig.attachedRigidbody.GetPointVelocity( trig.bounds.center ).sqrMagnitude < flow.sqrMagnitude || ! ( Vector3.Dot(flow.normalized, trig.attachedRigidbody.GetPointVelocity( trig.bounds.center ).normalized) >= 0.9f ) )
					trig.attachedRigidbody.AddForceAtPosition( flow * 100  * forceFactor, trig.bounds.center );
				
				// Lift is 0.2 g times clamp(2 - density, 0, 2): density 1 gives 0.2 g upward,
				// density 2 or more gives none, and no lift is applied when the flow points down.
				if( trig.attachedRigidbody.GetComponent(typeof(VehicleParent)) && flow.y >= 0 )
					trig.attachedRigidbody.AddForceAtPosition( -Physics.gravity * 0.2f * Mathf.Clamp( 2 - ( trig.attachedRigidbody.GetComponent(typeof(VehicleParent)) as VehicleParent ).density, 0, 2 ) * forceFactor, trig.bounds.center, ForceMode.Acceleration );
				
			}
			
		}
		
	}

}
