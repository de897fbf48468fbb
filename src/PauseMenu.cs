/*
 * Handles the pause menu buttons. OnClick shows the menu, hides the HUD and freezes time with
 * timeScale 0, and OnBack reverses all three.
 */
using UnityEngine;
using System;

[Serializable]
public class PauseMenu : MonoBehaviour
{
    public GameObject ngui;
    [HideInInspector]
    public ControlMode controlMode;
    
    public virtual void OnClick()
    {
        ngui.SetActive(true);
        controlMode.setHUDState(false);
        Time.timeScale = 0;
    }

    public virtual void OnBack()
    {
        ngui.SetActive(false);
        controlMode.setHUDState(true);
        Time.timeScale = 1;
    }

    public virtual void OnExit()
    {
        Application.Quit();
    }

    public virtual void OnSelection()
    {
        // Time scale is restored before loading because Time.timeScale carries over across scene
        // loads.
        Time.timeScale = 1;
        LoadingScene.levelToLoad = "CarSelection";
        Application.LoadLevel("LoadingScene");
    }
}
