/*
 * Spawns one vehicle on the first LateUpdate, gives it to the main camera and the test HUD, and
 * moves it back to the world origin whenever it falls below fallLimit. Start publishes the spawn
 * pose and the camera to ControlScript's statics. Update and FixedUpdate keep ControlScript's
 * timing values current while this controller runs.
 */
using UnityEngine;

[System.Serializable]
public class DemoController : MonoBehaviour {

	private GameObject newVehicle;
	
	public GameObject vehicle;
	
	public Vector3 spawnPointSet = new Vector3(0, 7, 0);
	
	public Vector3 spawnRotation = Vector3.forward;
	
	public Transform mainCam;
	
	public bool automaticShift = true;
	
	public float fallLimit = -300;
	
	public Transform testHud;
	
	private bool started = false;
	
	void Start(){
		
		ControlScript.spawnPoint = spawnPointSet;
		ControlScript.spawnRot = spawnRotation;
		ControlScript.cam = mainCam;
		
	}
	
	void Update(){
		
		ControlScript.delta = Time.deltaTime *1000;
		
		if( newVehicle )
			if( newVehicle.transform.position.y < fallLimit ){
				
				newVehicle.rigidbody.MovePosition( Vector3.zero );
				
				newVehicle.rigidbody.MoveRotation( Quaternion.identity );
				
				newVehicle.rigidbody.velocity = Vector3.zero;
				
				newVehicle.rigidbody.angularVelocity = Vector3.zero;
				
			}
					
	}
	
	void FixedUpdate(){
		
		ControlScript.fixedDelta = Time.fixedDeltaTime * 100;
		
	}
	
	void LateUpdate(){
	
		// The started guard makes the spawn run once, during the first frame's LateUpdate, after
		// the Start of objects already in the scene.
		if( !started ){			
			// The physics step follows timeScale: at a scale of 1 the step is 0.01 s, so
			// ControlScript.fixedDelta becomes 1.
			Time.fixedDeltaTime = Time.timeScale * 0.01f;
			
			automaticShift = CurrentSettings.toggleAutoShift;
			
			newVehicle = (GameObject)Instantiate( vehicle, spawnPointSet, Quaternion.Euler( spawnRotation ) );
			
			(newVehicle.GetComponent(typeof( VehicleParent )) as VehicleParent ).autoShift = automaticShift;	
						
			// The camera then targets the new vehicle, and its distance grows by the vehicle's
			// camZoom on top of its inspector value.
			newVehicle.transform.localRotation = Quaternion.Euler( spawnRotation );
			
			(mainCam.GetComponent(typeof( CameraScript )) as CameraScript).target = newVehicle.transform;
		
			(mainCam.GetComponent(typeof( CameraScript )) as CameraScript).distance = (mainCam.GetComponent(typeof( CameraScript )) as CameraScript).distance + (newVehicle.GetComponent(typeof(VehicleParent)) as VehicleParent).camZoom;
			
			mainCam.gameObject.SetActive(true);
			
			// HUDScript.Start is called by hand after target is set, so the HUD initialises
			// against the spawned vehicle.
			testHud.gameObject.SetActive(true);
			
			(testHud.GetComponent(typeof( HUDScript )) as HUDScript).target = newVehicle.transform;
			
			(testHud.GetComponent(typeof( HUDScript )) as HUDScript).Start();
			
			started = true;
			
		}
		
	}
	
}
