using UnityEngine;

/// <summary>
/// The game's settings and shared state. The car-selection screen sets them; until then they keep
/// these values.
/// </summary>
public class CurrentSettings {

	public static bool toggleAutoShift = true;
	
	public static int controlMode;
	
	public static int vehicleSelected;
	
	public static GameObject currentVehicle;
	
	public static int currentGear;
	
	// The race mode's countdown, shown by the HUD.
	public static string broadcast = "";
	
}
