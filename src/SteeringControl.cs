/*
 * Tilt steering built on the touch sticks: the device's roll relative to its pose at Start becomes
 * the vehicle's steerModifier, while the base class still handles throttle and shifting.
 */
using UnityEngine;

[System.Serializable]
public class SteeringControl : StickControl {

	private float startingAngle;

	public override void Start () {
	
		// Stops the base class from steering with the right stick and from zeroing steering on
		// release.
		steeringMode = true;
	
		startingAngle = RotationYXAngle360Degree( Input.acceleration );
		
	}

	public override void FixedUpdate () {
	
		base.FixedUpdate();
	
		if( target ){
		
			var steerAngle = RotationYXAngle360Degree( Input.acceleration ) - startingAngle;
		
			// The difference is wrapped into the range -180 to 180 so that crossing the atan2 seam
			// does not flip the steering.
			if( steerAngle > 180 ) steerAngle -= 360;
			if( steerAngle < -180 ) steerAngle += 360;
		
			// Doubled: 30 degrees of tilt asks for 60; with maxSteer 45 this clamps to 45, and
			// steerModifier becomes 45 / 45 = 1.
			steerAngle*=2;
		
		var maxSteer = (target.GetComponent(typeof(VehicleParent)) as VehicleParent).maxSteer;
		
			if( Mathf.Abs(steerAngle) > maxSteer ){

				if( steerAngle > 0 ){
			
					steerAngle = maxSteer;
				
				}else{
				
					steerAngle = -maxSteer;
				
				}
			
			}
		
			(target.GetComponent(typeof(VehicleParent)) as VehicleParent ).steerModifier = steerAngle/ maxSteer;
			
		}
		
	}
	
	public float RotationYXAngle360Degree(Vector3 currentAcc){
        
        return Mathf.Rad2Deg * Mathf.Atan2(currentAcc.y, currentAcc.x);
        
    }
}
