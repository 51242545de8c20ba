/*
 * Switches off its own game object as soon as Start runs.
 */
using UnityEngine;

public class up : MonoBehaviour {
	
	void Start () 
	{
		gameObject.SetActive(false);
	}
	

	
	void Update () {
	
	}
}
