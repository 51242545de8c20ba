using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(AudioSource))]
public class HUD2 : MonoBehaviour {

	public Sprite[] HeartSpr;
	public Image HeartUI;
	public bool LeftBar;
	Heart heart;
	void Start () {
	
		heart = GameObject.Find ("Earth").GetComponent<Heart> ();
	}
	
	// Update is called once per frame
	void Update () {
		// The health sprite freezes at game over. curHealth must index HeartSpr.
		if (!Heart.isgameover) {

		HeartUI.sprite = HeartSpr [heart.curHealth];
}

		// Runs after the health update, so a left bar shows MoveMonster.level.
		if (LeftBar) {
			HeartUI.sprite = HeartSpr [MoveMonster.level];

		}
	}
}
