using UnityEngine;

/// <summary>
/// The test HUD: the target's speed and gear, and the race mode's broadcast.
/// </summary>
[System.Serializable]
public class HUDScript : MonoBehaviour {

	public Transform target;
	
	private VehicleParent targetScript;
	
	public void Start () {
	
		if( target )
			targetScript = target.GetComponent(typeof(VehicleParent)) as VehicleParent;
			
	}
	
	void OnGUI () {
	
		if( targetScript ){
		
			// velMag is in metres per second.
			if( ControlScript.metricUnits )
				GUI.Label( new Rect( 0, 0, 128, 32 ), ( targetScript.velMag * 3.6f ).ToString("0") + " km/h" );
			else
				GUI.Label( new Rect( 0, 0, 128, 32 ), ( targetScript.velMag * 2.237f ).ToString("0") + " mph" );
			
			GUI.Label( new Rect( 0, 32, 128, 32 ), "Gear: " + ( targetScript.gear < 0 ? "R" : targetScript.gear == 0 ? "N" : targetScript.gear.ToString() ) );
			
			GUI.Label( new Rect( 0, 64, 128, 32 ), CurrentSettings.broadcast );
			
		}
		
	}
	
}
