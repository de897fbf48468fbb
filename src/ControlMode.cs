/*
 * Base input scheme: init stores the vehicle as target, activates and initialises the optional
 * camera mode, registers itself with the required pause menu, then switches on every HUD object in
 * uiElements.
 */
using UnityEngine;

[System.Serializable]
public class ControlMode : MonoBehaviour {

	public CameraMode cameraMode;
	
	protected GameObject target;
	
	public GameObject[] uiElements;
	
	public PauseMenu pauseMenu;
	
	public virtual void init ( GameObject vehicle ){
		
		target = vehicle;
		
		if( cameraMode ){
		
			cameraMode.gameObject.SetActive(true);
			
			cameraMode.init( vehicle );
			
		}
		
		pauseMenu.controlMode = this;
		
		setHUDState( true );
		
	}
	
	public virtual void setHUDState( bool state ){
	
		foreach( GameObject ui in uiElements )
			ui.SetActive(state);
		
	}
	
}
