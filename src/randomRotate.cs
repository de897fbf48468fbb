using UnityEngine;

/// <summary>
/// randomRotate script
/// </summary>

public class randomRotate : MonoBehaviour {
	
	private Quaternion rotTarget;
	public float rotateEverySecond 		= 1.0f;
	
	// Use this for initialization
	public void Start () {
		
		randomRot();
		InvokeRepeating( "randomRot", 0f, rotateEverySecond);
	}
	
	// Update is called once per frame
	public void Update () {
		
		// The blend factor grows with elapsed time, so turning speeds up until Lerp clamps it at
		// 1.
		transform.rotation = Quaternion.Lerp(transform.rotation, rotTarget, Time.time * Time.deltaTime);
	}
	
	public void randomRot(){
		
		rotTarget = Random.rotation;
	}
	
}
