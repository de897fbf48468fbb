/*
 * Runs a timed splash sequence: the watermark waits entryTime, fades in, holds for staticTime and
 * fades out, then the tip fades in and holds for exitTime before nextscene loads. Each fade
 * finishes before the next step starts.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Splash screen script
/// </summary>

public class Splashscreen : MonoBehaviour {
	
	public GUITexture watermark;
	public GUITexture tipObject;
	public float fadeTime				= 1.0f;
	public float entryTime 				= 0.5f;
	public float exitTime				= 0.25f;
	public float staticTime 			= 0.25f;
	public string nextscene 			= "demoscene";
	
	public IEnumerator Start () {
		
		// Alpha is zeroed first so the watermark stays hidden during the entry wait.
		Color watermarkColor = watermark.color;
		watermarkColor.a = 0;
		watermark.color = watermarkColor;
		yield return new WaitForSeconds(entryTime);
		yield return StartCoroutine(FadeGUITexture(watermark, fadeTime, Fade.In));
		yield return new WaitForSeconds(staticTime);
		yield return StartCoroutine(FadeGUITexture(watermark, fadeTime, Fade.Out));
		
		Color tipColor = tipObject.color;
		tipColor.a = 0;
		tipObject.color = tipColor;
		yield return StartCoroutine(FadeGUITexture(tipObject, fadeTime, Fade.In));
		yield return new WaitForSeconds(exitTime);
		
		if(!string.IsNullOrEmpty(nextscene) && nextscene != string.Empty)
				Application.LoadLevel(nextscene);
	}
	
	public IEnumerator FadeGUITexture(GUITexture guiObject, float timer, Fade fadeType) {
		float start = fadeType == Fade.In ? 0.0f : 1.0f;
		float end = fadeType == Fade.In ? 1.0f : 0.0f;
		float i = 0.0f;
		// With timer 1.0 at 60 fps, i grows about 0.017 a frame, so a fade lasts roughly 60
		// frames.
		float step = 1.0f/timer;
		
		while (i < 1.0f) {
			i += step * Time.deltaTime;
			Color color = guiObject.color;
			// Halving caps alpha at 0.5, and Lerp clamps i, so a last-frame overshoot still ends
			// at exactly 0 or 0.5.
			color.a = Mathf.Lerp(start, end, i)*0.5f;
			guiObject.color = color;
			yield return null;
		}
	}
}
