/*
 * On-screen virtual joysticks for touch or mouse input. FixedUpdate reads each touch and treats
 * the lower-right quarter of the screen as a stick for steering and throttle. When automatic
 * shifting is off, it treats the lower-left quarter as a gear shifter. Positions are kept in
 * screen pixels, and OnGUI converts them to the 0 to 1 viewport coordinates that GUITexture
 * transforms use. target comes from ControlMode.init, and steeringMode lets a subclass take over
 * steering.
 */
using UnityEngine;

[System.Serializable]
public class StickControl : ControlMode {

	public GUITexture leftArea;
	
	public GUITexture rightArea;
	
	public GUITexture leftStick;
	
	public GUITexture rightStick;
	
	/// <summary>
	/// Rest centre of the left stick in pixels; the right stick's centre mirrors it at Screen.width
	/// minus the X value.
	/// </summary>
	private float markedPositionX;

	private float markedPositionY;
	
	private float currentPositionX;

	private float currentPositionY;
	
	/// <summary>
	/// Current knob of the right stick in pixels; the unsuffixed pair is the left knob.
	/// </summary>
	private float currentPositionX2;

	private float currentPositionY2;
	
	[HideInInspector]
	public bool steeringMode;
	
	private bool isSet;
	
	/// <summary>
	/// Set after one shift and cleared only when every touch and the mouse button are released, so
	/// a held finger shifts one gear, not one gear per physics step.
	/// </summary>
	private bool isGearing;

	/// <summary>
	/// The stick areas sit under parent objects that are switched on here; the left one is shown
	/// only with manual shifting.
	/// </summary>
	public virtual void Start () {
	
		rightArea.transform.parent.gameObject.SetActive(true);
		
		if( !CurrentSettings.toggleAutoShift )
			leftArea.transform.parent.gameObject.SetActive(true);
			
	}

	void OnGUI () {
	
		leftArea.transform.position = new Vector3( markedPositionX / Screen.width,
												markedPositionY / Screen.height,
													leftArea.transform.position.z );
		
		rightArea.transform.position = new Vector3( ( Screen.width - markedPositionX ) / Screen.width,
												markedPositionY / Screen.height,
													rightArea.transform.position.z );
		
		leftStick.transform.position = new Vector3( currentPositionX / Screen.width,
												currentPositionY / Screen.height,
													leftStick.transform.position.z );
													
		rightStick.transform.position = new Vector3( currentPositionX2 / Screen.width,
												currentPositionY2 / Screen.height,
													rightStick.transform.position.z );
		
	}
	
	/// <summary>
	/// Shows or hides the same stick parents as Start, then the base HUD objects.
	/// </summary>
	public override void setHUDState( bool state ){
	
		rightArea.transform.parent.gameObject.SetActive(state);
		
		if( !CurrentSettings.toggleAutoShift )
			leftArea.transform.parent.gameObject.SetActive(state);
			
		base.setHUDState(state);
		
	}

	public virtual void FixedUpdate () {
	
		// With nothing pressed the sticks snap back; on a 1280x720 screen both centres sit 180 px
		// above the bottom, the left at x 180 and the right at x 1100, and the inputs return to
		// zero.
		if( Input.touchCount == 0 && !Input.GetMouseButton(0) ){
	
			markedPositionY = Screen.height/4;
		
			markedPositionX = markedPositionY;
		
			currentPositionX = markedPositionX;

			currentPositionY = markedPositionY;

			currentPositionX2 = Screen.width - markedPositionX;

			currentPositionY2 = markedPositionY;
			
			if( target ){
			
				if( !steeringMode )( target.GetComponent(typeof(VehicleParent)) as VehicleParent ).steerModifier = 0;
				
				(target.GetComponent(typeof(VehicleParent)) as VehicleParent ).accelModifier = 0;
				
			}
			
			isGearing = false;
		
		}
	
		// Loops over all touches; with no touches but the left mouse button held, the condition
		// allows exactly one pass, which uses the mouse position.
		for ( var i = 0; i < Input.touchCount || ( i == 0 && Input.GetMouseButton(0) ); i++ ){
		
			Vector3 touchPosition;
		
			if( Input.touchCount > 0 )
				touchPosition = Input.GetTouch(i).position;
			else
				touchPosition = Input.mousePosition;

			// The lower-right quarter drives the right stick, whose knob is held inside a circle
			// with a radius of half of leftStick's texture width.
			if( touchPosition.x > Screen.width/2 && touchPosition.y < Screen.height/2 ){

				
				if( !steeringMode )	currentPositionX2 = touchPosition.x;
			
				currentPositionY2 = touchPosition.y;
				
				var stickPos = new Vector2( currentPositionX2, currentPositionY2);
				
				var markPos = new Vector2(Screen.width - markedPositionX, markedPositionY );
					
				var distance = Vector2.Distance( stickPos, markPos );
				
				if( distance > leftStick.texture.width/2 ){
		
					// Vector2.Angle is unsigned, so the sign is taken from the vertical offset
					// before the knob is placed on the circle at that angle.
					var angle = Vector2.Angle(  new Vector2(currentPositionX2 - ( Screen.width - markedPositionX ), currentPositionY2- markedPositionY ), new Vector2(1,0) );
					
					if( currentPositionY2- markedPositionY < 0 )
						angle*=-1;
					
					// With radius 64, centre (1100, 180) and a touch at (1200, 180), the distance
					// of 100 exceeds 64 and the angle is 0, so the knob moves to x 1164.
					if( !steeringMode )	currentPositionX2 = Screen.width - markedPositionX + Mathf.Cos( angle * Mathf.Deg2Rad ) * leftStick.texture.width/2;
					
					currentPositionY2 = markedPositionY + Mathf.Sin( angle * Mathf.Deg2Rad ) * leftStick.texture.width/2;
					
				}
				
				if( target ){
				
					if( !steeringMode ){
					
						// Knob offset divided by the radius; the example above gives 64 / 64 = 1.
						var sInput = ( currentPositionX2 - ( Screen.width - markedPositionX ) ) / ( leftStick.texture.width/2 );
						
						// Only the upper end is capped, because the circle clamp already keeps the
						// value at about -1 or higher.
						sInput = sInput >= 1 ? 1 : sInput;
						
						( target.GetComponent(typeof(VehicleParent)) as VehicleParent ).steerModifier = sInput;
					
					}
					
					var aInput = ( currentPositionY2 - markedPositionY ) / ( leftStick.texture.width/2
					);
					
					aInput = aInput >= 1 ? 1 : aInput;

					( target.GetComponent(typeof(VehicleParent)) as VehicleParent ).accelModifier = aInput;
					
				}
				

			}
			
			// A touch in the lower-left quarter shifts once: above the left centre it moves up a
			// gear, at or below the centre it moves down.
			if( touchPosition.x < Screen.width/2 && !CurrentSettings.toggleAutoShift && !isGearing && touchPosition.y < Screen.height/2 ){
				
				isGearing = true;
				
				currentPositionY = touchPosition.y;
				
				// Vertical knob travel is limited to half the texture height on each side of the
				// centre.
				if( currentPositionY - markedPositionY > leftStick.texture.height/2 ){
					
					currentPositionY = markedPositionY + leftStick.texture.height/2;
					
				}else if( markedPositionY - currentPositionY > leftStick.texture.height/2 ){
				
					currentPositionY = markedPositionY - leftStick.texture.height/2;
				
				}
				
				if( touchPosition.y > markedPositionY ){
					
					(target.GetComponent(typeof(VehicleParent)) as VehicleParent ).gear = (target.GetComponent(typeof(VehicleParent)) as VehicleParent ).gear + 1;
					
					// Upshifts stop at maxGears, and downshifts stop at -1 below.
					if( (target.GetComponent(typeof(VehicleParent)) as VehicleParent ).gear > (target.GetComponent(typeof(VehicleParent)) as VehicleParent ).maxGears )
						(target.GetComponent(typeof(VehicleParent)) as VehicleParent ).gear = (target.GetComponent(typeof(VehicleParent)) as VehicleParent ).maxGears;
				
				}else{
					
					(target.GetComponent(typeof(VehicleParent)) as VehicleParent ).gear = (target.GetComponent(typeof(VehicleParent)) as VehicleParent ).gear - 1;
					
					if( (target.GetComponent(typeof(VehicleParent)) as VehicleParent ).gear < -1 )
						(target.GetComponent(typeof(VehicleParent)) as VehicleParent ).gear = -1;
					
				}
				
			}
			
		}
		
	}
	
}
