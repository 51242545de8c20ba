/*
 * Moves a monster sideways and reacts to hits. A collision spawns an explosion and scores the kill
 * through Die. Every tenth kill, up to the hundredth, then raises the shared level and spawns piu.
 * A trigger contact only destroys it, and with notB set it also flips the camera and canvas. The
 * static speed, count and level are shared by every monster and outlive scene loads, so Restart
 * resets them.
 */
using UnityEngine;

public class MoveMonster : MonoBehaviour {
    public GameObject explosion;
	public bool notB;
	public GameObject Health;
	public static float speed =2f;
	public Vector2 velocity = new Vector2(2,0);
	public int scoreValue=1;
	public static int count = 0;
	public static int level = 0;
	public static int player = 0;
	public int maxPlayer = 10;
	public GameObject canvas;
	public GameObject piu;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	if (player>=maxPlayer){
			player = maxPlayer;
	}
	if(notB){
			canvas = GameObject.Find("HUD(player)");
		}

			if(speed>=5){
			speed=5;
		}
		// Speed is in units per second along the local x axis; z is then pinned to -8 so the
		// monster keeps its depth.
		transform.Translate(new Vector3(speed,0,0)*Time.deltaTime);
		transform.position = new Vector3(transform.position.x,transform.position.y,-8);
	}
  void OnCollisionEnter2D(Collision2D other) {
	Instantiate(explosion,transform.position,transform.rotation);

	 // Die runs first, so count already includes this kill: the tenth kill makes count 10 and
	 // still scores at level 0, and level 1 applies from the eleventh.
	 Die();
	 
	 	  if(notB){
  		Health.GetComponent<Heart>().curHealth ++;
  }
  			  if(count==10){
  				level =1;
				Instantiate (piu);
				}
				  
				  			  if(count==20){
  				level =2;
				Instantiate (piu);
				}
				  
				  			  if(count==30){
  				level =3;
				Instantiate (piu);
				}
				  
				  			  if(count ==40){
  				level =4;
				Instantiate (piu);
				}
				  
								  			  if(count ==50){
  				level =5;
				Instantiate (piu);
				}
								  			  if(count ==60){
  				level =6;
				Instantiate (piu);
				}
								  			  if(count ==70){
  				level =7;
				Instantiate (piu);
				}
								  			  if(count ==80){
  				level =8;
				Instantiate (piu);
				}
								  			  if(count==90){
  				level =9;
				Instantiate (piu);
				}
								  			  if(count ==100){
  				level =10;
				Instantiate (piu);
				}

  }
    void OnTriggerEnter2D(Collider2D other) {
   	Destroy(gameObject);
   	
   	  if(notB){
   	Camera.main.transform.rotation *= Quaternion.Euler (0, 0, 180);
   	canvas.transform.rotation *= Quaternion.Euler(0,0,180);
   	
   }
  }
	void Die()
    {
		
		Destroy(gameObject);
		// Destroy is deferred to the end of the frame, so the scoring below still runs. Each level
		// doubles the points: level 3 adds 8, level 10 adds 1024.
		count ++;
		if(level==0){
			ScoreManager.score += 1;
		}
		if(level==1){
			ScoreManager.score += 2;
		}
		if(level==2){
			ScoreManager.score += 4;
		}
				if(level==3){
			ScoreManager.score += 8;
		}
				if(level==4){
			ScoreManager.score += 16;
		}
				if(level==5){
			ScoreManager.score += 32;
		}
				if(level==6){
			ScoreManager.score += 64;
		}
				if(level==7){
			ScoreManager.score += 128;
		}
				if(level==8){
			ScoreManager.score += 256;
		}
				if(level==9){
			ScoreManager.score += 512;
		}
				if(level==10){
			ScoreManager.score += 1024;
		}
	
  }
}
