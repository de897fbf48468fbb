using UnityEngine;

/// <summary>
/// The vehicle's own controller, on its root with a Rigidbody. Turns the player's input and the
/// controls' modifiers into motion, and keeps the state that the cameras, gauges and HUDs read.
/// </summary>
[System.Serializable]
public class VehicleParent : MonoBehaviour {

	public WheelCollider[] wheels;
	
	public AudioSource engine;
	
	public AudioSource hitSource;
	
	public float minPitch = 0.5f;
	
	public float maxPitch = 2;
	
	public float maxSteer = 30;
	
	public int maxGears = 5;
	
	public float camZoom;
	
	public float camAngleChange;
	
	public Vector3 camForward = new Vector3( 0, 1, 0 );
	
	public Vector3 camBack = new Vector3( 0, 1, -1 );
	
	public bool camRoll = true;
	
	public bool rollCrash;
	
	public float density = 1;
	
	[HideInInspector]
	public bool autoShift = true;
	
	// -1 is reverse, 0 neutral.
	[HideInInspector]
	public int gear;
	
	[HideInInspector]
	public float steerInput;
	
	[HideInInspector]
	public float steerModifier;
	
	[HideInInspector]
	public float accelModifier;
	
	// Above the brake axis it holds the car; -1 leaves the brake to the axis.
	[HideInInspector]
	public float brakeModifier;
	
	[HideInInspector]
	public bool boosting;
	
	[HideInInspector]
	public float forwardSpeed;
	
	[HideInInspector]
	public float sideSpeed;
	
	[HideInInspector]
	public float velMag;
	
	[HideInInspector]
	public bool oneGrounded;
	
	[HideInInspector]
	public Vector3 normalAverage = Vector3.up;
	
	[HideInInspector]
	public GameObject norm;
	
	[HideInInspector]
	public float volumeFactor = 1;
	
	[HideInInspector]
	public bool inWater;
	
	[HideInInspector]
	public bool crashing;
	
	private bool inWaterStay;
	
	void FixedUpdate () {
	
		// Triggers come after the step, so inWater tells of the last one.
		inWater = inWaterStay;
		inWaterStay = false;
	
		steerInput = Mathf.Clamp( Input.GetAxis( ControlScript.steerAxisStatic ) + steerModifier, -1, 1 );
		
		float accelInput = Mathf.Clamp( Input.GetAxis( ControlScript.accelAxisStatic ) + Input.GetAxis( ControlScript.gasAxisStatic ) + accelModifier, -1, 1 );
		
		float brakeInput = Mathf.Clamp01( Mathf.Max( Input.GetAxis( ControlScript.brakeAxisStatic ), brakeModifier ) );
		
		forwardSpeed = Vector3.Dot( rigidbody.velocity, transform.forward );
		sideSpeed = Vector3.Dot( rigidbody.velocity, transform.right );
		velMag = rigidbody.velocity.magnitude;
		
		oneGrounded = false;
		
		Vector3 normalSum = Vector3.zero;
		
		int drivenGrounded = 0;
		
		foreach( WheelCollider wheel in wheels ){
		
			CarWheelColScript wheelScript = wheel.GetComponent(typeof(CarWheelColScript)) as CarWheelColScript;
			
			if( wheelScript.steered )
				wheel.steerAngle = steerInput * maxSteer * ( wheelScript.inverseSteer ? -1 : 1 );
			
			WheelHit hit;
			
			if( wheel.GetGroundHit( out hit ) ){
			
				oneGrounded = true;
				
				normalSum += hit.normal;
				
				if( wheelScript.driven ) drivenGrounded++;
				
			}
			
		}
		
		normalAverage = oneGrounded ? normalSum.normalized : Vector3.up;
		
		// Each gear spans 15 units of forward speed. Reverse or first is taken at a standstill by
		// the way the throttle points.
		if( autoShift ){
		
			if( Mathf.Abs( forwardSpeed ) < 1 && accelInput != 0 )
				gear = accelInput < 0 ? -1 : 1;
			else if( gear > 0 )
				gear = Mathf.Clamp( (int)( forwardSpeed / 15 ) + 1, 1, maxGears );
				
		}
		
		if( oneGrounded ){
		
			// Forward gears drive by the throttle, reverse backs up by its size, neutral gives
			// nothing. Each grounded driven wheel adds 4 units a second.
			float drive = gear > 0 ? accelInput : gear < 0 ? -Mathf.Abs( accelInput ) : 0;
			
			rigidbody.AddForce( transform.forward * drive * 4 * drivenGrounded - rigidbody.velocity * 0.1f, ForceMode.Acceleration );
			
			// The tyres hold it sideways.
			rigidbody.velocity -= transform.right * Vector3.Dot( rigidbody.velocity, transform.right );
			
			// A full brake takes 30 units of speed a second, enough to hold it against the throttle.
			rigidbody.velocity -= rigidbody.velocity.normalized * Mathf.Min( rigidbody.velocity.magnitude, brakeInput * 30 * Time.fixedDeltaTime );
			
			// Turns in proportion to forward speed, as a 2.5 unit wheelbase would.
			rigidbody.angularVelocity = transform.up * ( steerInput * maxSteer * Mathf.Deg2Rad * Vector3.Dot( rigidbody.velocity, transform.forward ) / 2.5f );
			
		}else{
		
			rigidbody.angularVelocity = ( transform.right * Input.GetAxis( ControlScript.flipAxisStatic ) - transform.forward * Input.GetAxis( ControlScript.rollAxisStatic ) ) * 2;
			
		}
		
		boosting = Input.GetButton( ControlScript.boostButtonStatic );
		
		if( boosting )
			rigidbody.AddForce( transform.forward * 10, ForceMode.Acceleration );
		
		// Revs run from 0 to 1 across the gear's 15 units of speed.
		float revs = Mathf.Clamp01( Mathf.Abs( forwardSpeed ) / 15 - ( Mathf.Max( gear, 1 ) - 1 ) );
		
		engine.pitch = Mathf.Lerp( minPitch, maxPitch, revs ) * Time.timeScale;
		
		engine.volume = volumeFactor;
		
		norm.transform.position = transform.position;
		norm.transform.rotation = Quaternion.LookRotation( transform.forward, normalAverage );
	
	}
	
	/// <summary>
	/// Buttons: shifting without autoShift, respawn at the spawn point, reset upright where it is,
	/// and restart of the level.
	/// </summary>
	void Update () {
	
		if( !autoShift ){
		
			if( Input.GetButtonDown( ControlScript.upShiftButtonStatic ) && gear < maxGears ) gear++;
			
			if( Input.GetButtonDown( ControlScript.downShiftButtonStatic ) && gear > -1 ) gear--;
			
		}
		
		if( Input.GetButtonDown( ControlScript.respawnButtonStatic ) ){
		
			transform.position = ControlScript.spawnPoint;
			transform.rotation = Quaternion.Euler( ControlScript.spawnRot );
			
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			
		}
		
		if( Input.GetButtonDown( ControlScript.resetButtonStatic ) ){
		
			transform.rotation = Quaternion.Euler( 0, transform.eulerAngles.y, 0 );
			
			rigidbody.angularVelocity = Vector3.zero;
			
		}
		
		if( Input.GetButtonDown( ControlScript.restartButtonStatic ) )
			Application.LoadLevel( Application.loadedLevelName );
	
	}
	
	void OnTriggerStay ( Collider trig ){
	
		if( trig.GetComponent(typeof(WaterScript)) ) inWaterStay = true;
		
	}
	
	/// <summary>
	/// Makes norm, which sits at the vehicle and looks along its forward over the ground normal.
	/// </summary>
	void Main () {
	
		norm = new GameObject();
		
	}
	
}
