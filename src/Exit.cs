/*
 * Starts background music from a prefab, raises MoveMonster.speed by increaseAmount every 20
 * seconds, toggles the music with PressMusic and quits on Escape.
 */
using UnityEngine;
using UnityEngine.UI;

public class Exit : MonoBehaviour {
	public GameObject music;
	public float increaseAmount = 0.25f;
	GameObject go;
	bool isactive = true;
	// Use this for initialization
	void Start () {
		
		InvokeRepeating("IncreaseSpeed", 20.0f, 20.0f);
		Instantiate (music);
		go = GameObject.Find ("Music(Clone)");
	}

	public void PressMusic(){
		Debug.Log ("dfsf");
		isactive = !isactive;
		go.SetActive (isactive);
	}

	void  Update () {
		if (Input.GetKey(KeyCode.Escape) )
		{
			Application.Quit();
		}
		}
	void IncreaseSpeed()
	{
		MoveMonster.speed += increaseAmount;
	}
	}
