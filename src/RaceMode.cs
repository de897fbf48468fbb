/*
 * Base for race rules: init stores the vehicle, and subclasses override the empty physics and GUI
 * hooks.
 */
using UnityEngine;

[System.Serializable]
public class RaceMode : MonoBehaviour {

	protected GameObject target;
	
	public virtual void init( GameObject newTarget ){
		
		target = newTarget;
		
	}
	
	public virtual void FixedUpdate(){}
	
	public virtual void OnGUI(){}
	
}
