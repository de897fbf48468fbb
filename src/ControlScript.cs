/*
 * Copies the inspector-set input names, the unit choice and the tire mark settings into static
 * fields in Start, so other scripts can read them without holding a reference to this component.
 * Each frame and each physics step it also refreshes two scaled timing values. Until Start has
 * run, the statics keep their defaults (null strings and zeros), so a reader that runs earlier
 * sees empty values. If more than one instance exists, the last Start to run overwrites the shared
 * values.
 */
using UnityEngine;

[System.Serializable]
public class ControlScript : MonoBehaviour {

	/// <summary>
	/// Frame time in milliseconds, for example about 16.7 at 60 fps; DemoController also writes
	/// this every frame.
	/// </summary>
	public static float delta;

	/// <summary>
	/// Physics step in hundredths of a second, so a 0.01 s step gives 1.
	/// </summary>
	public static float fixedDelta;
	
	public static Vector3 spawnPoint;
	
	public static Vector3 spawnRot;
	
	public static Transform cam;
	
	public bool useMetricUnits;
	
	public static bool metricUnits;
	
	public static Transform tireMark;
	
	public Transform tireMarkObject;
	
	public static int tireMarkLength;
	
	public int tireMarkLengthSet = 100;
	
	public static int tireMarkQuality;

	public int tireMarkQualitySet = 10;
	
	public static int tireMarkTime;
	
	public int tireMarkTimeSet = 10000;
	
	//Init axis and buttons
	
	public static string accelAxisStatic;
	public static string gasAxisStatic;
	public static string brakeAxisStatic;
	public static string steerAxisStatic;
	public static string flipAxisStatic;
	public static string rollAxisStatic;
	
	public static string boostButtonStatic;
	public static string ebrakeButtonStatic;
	
	public static string upShiftButtonStatic;
	public static string downShiftButtonStatic;

	public static string camAxisXStatic;
	public static string camAxisYStatic;
	
	public static string changeCamModeButtonStatic;
	public static string changeCamPosButtonStatic;
	
	public static string lookBackButtonStatic;
	
	public static string resetButtonStatic;
	
	public static string respawnButtonStatic;
	
	public static string restartButtonStatic;
	
	//Inspector variables
	
	public string accelAxis = "Accel";
	public string gasAxis = "Gas";
	public string brakeAxis = "Brake";
	
	public string steerAxis = "Horizontal";
	public string flipAxis = "Vertical";
	public string rollAxis = "Roll";
	
	public string boostButton = "Boost";
	
	public string ebrakeButton = "EBrake";
	
	public string upShiftButton = "UpShift";
	public string downShiftButton = "DownShift";

	public string camAxisX = "CameraX";
	public string camAxisY = "CameraY";
	
	public string changeCamModeButton = "Camera Mode";
	public string changeCamPosButton = "Camera Pos";
	
	public string lookBackButton = "Fire2";
	
	public string resetButton = "Reset";
	
	public string respawnButton = "Respawn";

	public string restartButton = "Restart";
	
	public static Material[] boostMaterials;

	/// <summary>
	/// Each static gets a copy of its inspector value once, so editing an inspector field later in
	/// play does not reach the static.
	/// </summary>
	void Start () {
	
		Application.targetFrameRate = 0;
	
		accelAxisStatic = accelAxis;
		gasAxisStatic = gasAxis;
		brakeAxisStatic = brakeAxis;
		steerAxisStatic = steerAxis;
		flipAxisStatic = flipAxis;
		rollAxisStatic = rollAxis;
		
		boostButtonStatic = boostButton;
		ebrakeButtonStatic = ebrakeButton;
		
		upShiftButtonStatic = upShiftButton;
		downShiftButtonStatic = downShiftButton;
		
		camAxisXStatic = camAxisX;
		camAxisYStatic = camAxisY;
		
		changeCamModeButtonStatic = changeCamModeButton;
		changeCamPosButtonStatic = changeCamPosButton;
		
		lookBackButtonStatic = lookBackButton;
		
		resetButtonStatic = resetButton;
		
		respawnButtonStatic = respawnButton;

		restartButtonStatic = restartButton;
		
		// The unit flag and the tire mark settings are published the same way as the input names;
		// the defaults are 100, 10 and 10000.
		metricUnits = useMetricUnits;
		
		tireMark = tireMarkObject;
		
		tireMarkLength = tireMarkLengthSet;
		
		tireMarkQuality = tireMarkQualitySet;
		
		tireMarkTime = tireMarkTimeSet;
	
	}

	void Update () {
		
		// Recomputed every frame, so readers always see the last frame's duration.
		delta = Time.deltaTime *1000;

	}

	void FixedUpdate () {
	
		fixedDelta = Time.fixedDeltaTime * 100;
		
	}
	
}
