/*
 * Spawns the chosen vehicle and connects it to the scene. Start publishes the spawn point,
 * rotation and camera to ControlScript statics. The first LateUpdate picks the prefab from
 * CurrentSettings.vehicleSelected, or overrideVehicle if set, instantiates it, and hands it to the
 * active control mode, test HUD, HUD gauges, race mode and minimap. The loaded flag limits this to
 * one run.
 */
using UnityEngine;
using System;

[Serializable]
public class TrackController : MonoBehaviour
{
    GameObject vehicle;
    bool loaded = false;

    GameObject newVehicle;

    public GameObject[] vehicles;

    public Vector3 spawnPointSet = new Vector3(0, 7, 0);
    public Vector3 spawnRotation = Vector3.forward;

    public Transform mainCam;
    bool automaticShift = true;

    public float fallLimit = -300;

    public RaceMode raceMode;

    public GameObject hudControl;

    public Transform testHud;

    public GameObject overrideVehicle;

    public ControlMode[] controlModes;

    public MinimapController minimap;

    public virtual void Start()
    {
        ControlScript.spawnPoint = spawnPointSet;
        ControlScript.spawnRot = spawnRotation;
        ControlScript.cam = mainCam;
    }

    public virtual void LateUpdate()
    {
        if (!loaded)
        {
            // The physics step follows timeScale: at scale 1 a fixed step is 0.01 s, which is 100
            // steps per second.
            Time.fixedDeltaTime = Time.timeScale * 0.01f;
            ControlScript.delta = Time.deltaTime * 1000;

            automaticShift = CurrentSettings.toggleAutoShift;

            vehicle = vehicles[CurrentSettings.vehicleSelected];

            if (overrideVehicle) vehicle = overrideVehicle;

            newVehicle = (GameObject)Instantiate(vehicle, spawnPointSet, Quaternion.Euler(spawnRotation));
            ((VehicleParent)newVehicle.GetComponent(typeof(VehicleParent))).autoShift = automaticShift;

            newVehicle.transform.localRotation = Quaternion.Euler(spawnRotation);

            CurrentSettings.currentVehicle = newVehicle;
            // controlModes is indexed by CurrentSettings.controlMode, so it needs an entry for
            // every mode value.
            controlModes[CurrentSettings.controlMode].gameObject.SetActive(true);
            controlModes[CurrentSettings.controlMode].init(newVehicle);

            if (testHud)
            {
                ((HUDScript)testHud.GetComponent(typeof(HUDScript))).target = newVehicle.transform;
                testHud.gameObject.SetActive(true);
            }

            // setTarget fills the static targets that Speedometer and Tachometer read.
            if (hudControl) ((HUDControl)hudControl.GetComponent(typeof(HUDControl))).setTarget(newVehicle);

            if (raceMode)
            {
                raceMode.gameObject.SetActive(true);
                raceMode.init(newVehicle);
            }

            loaded = true;

            minimap.target = newVehicle;
        }
    }
}
