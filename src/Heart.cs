/*
 * Tracks the earth object's health. Each collision costs one point unless an immortality charge is
 * left to spend. Once health falls to zero, a one-time game-over step sends an analytics event by
 * score bucket, saves the best score to PlayerPrefs and flags a leaderboard upload. After that,
 * Die runs every frame, moving the earth toward the boom point and destroying the enemy object.
 * The static isgameover flag is what keeps the one-time step from repeating.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class Heart : MonoBehaviour {
	public int maxHealth = 5;
	public GameObject earth;

	public bool Earth;

	public GameObject w;
	public  GameObject EnemyManager;

	public int curHealth;
	public GameObject BoomEarth;
	public Transform boom;
	public GameObject live;
	/// <summary>
	/// Counts collisions taken without damage. It is loaded from the "immortal" preference in
	/// Awake, set by Immortality when a purchase lands, and lowered by one for each hit it absorbs.
	/// </summary>
	public int immortality2;

	/// <summary>
	/// Static, so the last loaded or saved best score stays across scene loads within one run.
	/// </summary>
	public static int savescore = 0;

	public AudioClip bah;
	private AudioSource audio;
	public GameObject gameover;

	public GameObject Music;

	public Button Continuebtn;
	public Color btncl1;
	public Color btncl2;
    private int maxScore;



	 void Awake(){
		// The current inspector value is the fallback when no "immortal" key is stored.
		immortality2 = PlayerPrefs.GetInt ("immortal",immortality2);
		audio = GetComponent<AudioSource> ();

	}

	public static bool isgameover;
    void Start()
    {
		isgameover = false; 
    }

	private void LoadResultServer() {

		script_for_leaderboard.isinsert = true;
	}


	// Update is called once per frame
	void Update () {
		// Both lookups repeat every frame, so Music and EnemyManager hold whatever exists right
		// now, or null.
		Music = GameObject.Find ("Music(Clone)");
		EnemyManager = GameObject.FindGameObjectWithTag ("Enemy");

		if (curHealth > maxHealth) {
			curHealth = maxHealth;
		}

		// While alive, the game-over flag is cleared each frame, so a later death runs the
		// one-time step again.
		if (curHealth > 0) {
			isgameover = false;
			forRate.israteenter = false;
		}

		if (curHealth <= 0) {
			
			// This branch runs every frame, so the guard keeps the analytics, save and upload to
			// once per death.
			if (!isgameover) {
				
				isgameover = true;

				// The first bound above the score picks the event: a score of 120 fails the checks
				// from <10 to <100 and sends "score_less_150".
				if (ScoreManager.score < 10) {
					MyAnalytics.MainAnalytics ("score_less_10", string.Empty);
				} else if (ScoreManager.score < 50) {
					MyAnalytics.MainAnalytics ("score_less_50", string.Empty);
				} else if (ScoreManager.score < 100) {
					MyAnalytics.MainAnalytics ("score_less_100", string.Empty);
				} else if (ScoreManager.score < 150) {
					MyAnalytics.MainAnalytics ("score_less_150", string.Empty);
				} else if (ScoreManager.score < 200) {
					MyAnalytics.MainAnalytics ("score_less_200", string.Empty);
				} else if (ScoreManager.score < 300) {
					MyAnalytics.MainAnalytics ("score_less_300", string.Empty);
				} else if (ScoreManager.score < 500) {
					MyAnalytics.MainAnalytics ("score_less_500", string.Empty);
				} else if (ScoreManager.score < 1000) {
					MyAnalytics.MainAnalytics ("score_less_1000", string.Empty);
				} else if (ScoreManager.score < 1500) {
					MyAnalytics.MainAnalytics ("score_less_1500", string.Empty);
				} else if (ScoreManager.score < 2000) {
					MyAnalytics.MainAnalytics ("score_less_2000", string.Empty);
				} else if (ScoreManager.score < 5000) {
					MyAnalytics.MainAnalytics ("score_less_5000", string.Empty);
				} else if (ScoreManager.score < 10000) {
					MyAnalytics.MainAnalytics ("score_less_10000", string.Empty);
				} else {
					MyAnalytics.MainAnalytics ("score_more_10000", string.Empty);
				}




				string key2 = "score";

				// The stored score is text, so it is parsed; without the key, savescore keeps its
				// previous value.
				if (PlayerPrefs.HasKey (key2)) // ПРОВЕРКА СОХРАНЕНИЯ ПО КЛЮЧУ
				{
					savescore = Convert.ToInt32(PlayerPrefs.GetString (key2));
				}

                // Takes the highest of the current score, the saved one and the leaderboard's
                // number. With 40, 75 and 60 it is 75, which is not above savescore, so nothing is
                // written.
                maxScore = Math.Max(Math.Max(ScoreManager.score, savescore), script_for_leaderboard.userscorenumber);


                Debug.Log(ScoreManager.score + " score " + savescore + " sciresave ");

                if (maxScore > savescore) {
                    
                    string key = "score";
                    string value = maxScore.ToString();
					PlayerPrefs.SetString (key, value);
					// A second entry is written whose key and value both pass through
					// Shifr.Encrypt with the same fixed arguments.
					PlayerPrefs.SetString (Shifr.Encrypt (key, "PASSPHRASE_PLACEHOLDER", "SALT_PLACEHOLDER", "SHA1", 2, "16CHARSLONG12345", 256), Shifr.Encrypt (value, "PASSPHRASE_PLACEHOLDER", "SALT_PLACEHOLDER", "SHA1", 2, "16CHARSLONG12345", 256));
					PlayerPrefs.Save ();
					savescore = maxScore;
				}

				Debug.Log (ScoreManager.score + " score " + savescore + " sciresave ");
				//отправляем результат на сервер если авторизован 

				if (scriptFB.MyUser != string.Empty) {
					LoadResultServer ();
					// Find misses the music while the player has switched it off.
					if (Music != null) {
						Music.SetActive(false);
					}
				}
			}

			Die ();
		}



	}



	void OnCollisionEnter2D (Collision2D other){
		// With no charges, the colliding object is destroyed, health drops by one, Live's
		// immortality is zeroed and MoveMonster's level and count restart. With charges, the hit
		// only spends one charge.
		if (immortality2 == 0) {
			Destroy (other.gameObject);
			live.GetComponent<Live> ().immortality = 0;
			curHealth--;
			MoveMonster.level = 0;
			MoveMonster.count = 0;
		}
		if (immortality2 > 0) {
			immortality2--;
		}
		// The hit sound plays on every collision, charged or not, when issound is set.
		if (script_for_leaderboard.issound) {
			audio.PlayOneShot (bah);
		}
	}


	/// <summary>
	/// Runs every frame while health is at or below zero.
	/// </summary>
	void Die(){
		// Only at -300 or lower are the explosion shown and the earth hidden, and 100 added to the
		// score; the addition repeats each frame while this holds.
		if (curHealth <= -300) {
			BoomEarth.SetActive (true);
			earth.SetActive (false);           
			ScoreManager.score = ScoreManager.score+100;
		}

		// Lerp with Time.deltaTime moves the earth a small fraction of the way from this object
		// toward boom each frame.
		earth.transform.position = Vector3.Lerp (transform.position, boom.position, Time.deltaTime);
		w.transform.localScale = new Vector3 (0.3485445F, 0.3485445F, 0.3485445F);
		// The continue button takes btncl1 while forVideo.countenter is zero, and btncl2
		// otherwise.
		if (forVideo.countenter == 0) {
			Continuebtn.GetComponent<Image> ().color = btncl1;
		} else {
			Continuebtn.GetComponent<Image> ().color = btncl2;
		}
		Destroy (EnemyManager);
		gameover.GetComponent<AudioSource> ().enabled = true;
	}
}
