using UnityEngine;

/// <summary>
/// Keeps the three objects alive across scene loads and logs a launch event.
/// </summary>
public class forObjc : MonoBehaviour {
	public GameObject load;
	public GameObject video;
	public GameObject market;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(load);
		DontDestroyOnLoad(video);
		DontDestroyOnLoad(market);
		MyAnalytics.MainAnalytics(
			"game_launched",
			string.Empty);
		
	}
	
	// Update is called once per frame
	void Update () {
		
   }
}
