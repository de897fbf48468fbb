using UnityEngine;

[System.Serializable]
public class LoadingScene : MonoBehaviour {

	public static string levelToLoad;
	
	/// <summary>
	/// In the LoadingScene level, goes on to the level that was asked for.
	/// </summary>
	void Start () {
	
		Application.LoadLevel( levelToLoad );
		
	}
	
}
