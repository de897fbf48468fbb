/*
 * Keeps this object directly above the target at its own height, copies only the target's yaw and
 * keeps its own other two angles; it does nothing while target is unset.
 */
using UnityEngine;

[System.Serializable]
public class MinimapController : MonoBehaviour {

	[HideInInspector]
	public GameObject target;
	
	void Update () {
	
		if( target ){

		transform.position = new Vector3( target.transform.position.x, this.transform.position.y, target.transform.position.z );
		
		transform.rotation = Quaternion.Euler( this.transform.rotation.eulerAngles.x, target.transform.rotation.eulerAngles.y, this.transform.rotation.eulerAngles.z );
		
		}
		
	}
	
}
