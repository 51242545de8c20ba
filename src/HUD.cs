using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(AudioSource))]
public class HUD : MonoBehaviour {

	public Sprite[] HeartSpr;
	public Image HeartUI;
	public bool LeftBar;
	public bool RightBar;
	Heart heart;
	public bool player;
	MoveMonster move;
	void Start () {
	
		heart = GameObject.Find ("Earth").GetComponent<Heart> ();
	}
	
	// Update is called once per frame
	void Update () {
		// ScoreManager.rank must index HeartSpr; both flags show the same sprite.
		if (player) {
			HeartUI.sprite = HeartSpr [ScoreManager.rank];
		}
		if (RightBar) {
			HeartUI.sprite = HeartSpr [ScoreManager.rank];
		}
	}
}
