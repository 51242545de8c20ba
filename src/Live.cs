using UnityEngine;

/// <summary>
/// Holds the shield charges. They are kept under "immortal", which Heart.Awake and
/// Immortality.Update read.
/// </summary>
public class Live : MonoBehaviour {
	public int immortality;

	void Awake () {
		immortality = PlayerPrefs.GetInt ("immortal", immortality);
	}

	void Update () {
		if (PlayerPrefs.GetInt ("immortal", 0) != immortality) {
			PlayerPrefs.SetInt ("immortal", immortality);
			PlayerPrefs.Save ();
		}
	}
}
