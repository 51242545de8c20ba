using UnityEngine;

public class Fire : MonoBehaviour {
	public AudioClip bah;
	public GameObject shoot;
	AudioSource audio;
	// Use this for initialization
	void Start () {
		// AudioSource is fetched only if sound is on at Start. Otherwise shots stay silent for
		// this object's lifetime.
		if (script_for_leaderboard.issound) {
			audio = GetComponent<AudioSource> ();	
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			fire ();
		}
	}

	public void fire(){
		GameObject shot = Instantiate (shoot) ;
		shot.transform.position = transform.position;
		if (audio != null) {
			audio.PlayOneShot (bah);
		}
	}
}
