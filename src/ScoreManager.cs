/*
 * Tracks the run score and a player rank from 1 to 10, and shows one of three score texts. Each
 * frame, the rank derived from the score is stored under the player preference key whenever it
 * rises. The text chosen by first, second or three is refreshed at the same time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

	public static  int score =0;
	public static int hiscore;

	private Text text;
	public   bool first;
	public   bool second;
	public   bool three;
	public static int player=0;
	public static int rank=0;
	public static bool isbest;
	public static bool insertscore;
	void Awake ()
	{
		// set up the reference
		text = GetComponent <Text> ();
		// The static score outlives scene loads, so each freshly loaded ScoreManager starts the
		// run at zero.
		score = 0;
	}
	void Start(){
		rank = PlayerPrefs.GetInt ("player", rank);
	}
	void Update ()
	{
		
				// player never drops below rank, and rank copies player when it is 1 to 10. The
				// thresholds below then raise player; score 350 makes player 3, which reaches rank
				// and storage on the next frame.
				if (player <= rank) {
			player = rank;
	}
		if(PlayerPrefs.GetInt("player",0)<rank){
		PlayerPrefs.SetInt("player",rank); }

		if (player==1) {
			rank = 1;
		
		}
		if (player==2) {
			rank = 2;
			
		}
		if (player==3) {
			rank = 3;
			
		}
		if (player==4) {
			rank = 4;
			
		}if (player==5) {
			rank = 5;
			
		}if (player==6) {
			rank = 6;
			
		}if (player==7) {
			rank = 7;
			
		}if (player==8) {
			rank = 8;
			
		}if (player==9) {
			rank = 9;
			
		}if (player==10) {
			rank = 10;
			
		}
		if (score >= 50) {
			player =1;
		}
		if (score >= 100) {
			player =2;
		}
		if (score >= 300) {
			player =3;
		}
		if (score >= 1000) {
			player =4;
		}
		if (score >= 3000) {
			player =5;
		}
		if (score >= 10000) {
			player =6;
		}
		if (score >= 30000) {
			player =7;
		}
		if (score >= 100000) {
			player =8;
		}
		if (score >= 300000) {
			player =9;
		}
		if (score >= 1000000) {
			player = 10;
		}
		if (first) {
			text.text =  "  " + score ;
		}

		if (second) {
						if (score >= Heart.savescore) {
								text.text = "New Best Score: " + score;
				isbest = true;
						} else {
				isbest= false;
								text.text = "Best Score: " + Heart.savescore.ToString ();

						}
				}

		if (three) {
				
						if (score < Heart.savescore) {
								text.text =  "Score: " + score ;

						} else {
				text.text = string.Empty;
								
						}
				}
		
	}
void SaveScore (){
				text.text = "Best : " + Heart.savescore.ToString ();
		}


}
