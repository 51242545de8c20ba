using UnityEngine;

public class Explosion : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Called every frame; the object goes about 0.65 s after its first Update.
		Destroy(gameObject, .65f); 
	}
}
