using UnityEngine;

public class MoveMonster : MonoBehaviour {
    public GameObject explosion;
	public bool notB;
	public GameObject Health;
	public static float speed =2f;
	public Vector2 velocity = new Vector2(2,0);
	public int scoreValue=1;
	public static int count = 0;
	public static int x = 0;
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
		transform.Translate(new Vector3(speed,0,0)*Time.deltaTime);
		transform.position = new Vector3(transform.position.x,transform.position.y,-8);
	}
  void OnCollisionEnter2D(Collision2D other) {
	Instantiate(explosion,transform.position,transform.rotation);

	 Die();
	 
	 	  if(notB){
  		Health.GetComponent<Heart>().curHealth ++;
  }
  			  if(count==10){
  				x =1;
				Instantiate (piu);
				}
				  
				  			  if(count==20){
  				x =2;
				Instantiate (piu);
				}
				  
				  			  if(count==30){
  				x =3;
				Instantiate (piu);
				}
				  
				  			  if(count ==40){
  				x =4;
				Instantiate (piu);
				}
				  
								  			  if(count ==50){
  				x =5;
				Instantiate (piu);
				}
								  			  if(count ==60){
  				x =6;
				Instantiate (piu);
				}
								  			  if(count ==70){
  				x =7;
				Instantiate (piu);
				}
								  			  if(count ==80){
  				x =8;
				Instantiate (piu);
				}
								  			  if(count==90){
  				x =9;
				Instantiate (piu);
				}
								  			  if(count ==100){
  				x =10;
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
		count ++;
		if(x==0){
			ScoreManager.score += 1;
		}
		if(x==1){
			ScoreManager.score += 2;
		}
		if(x==2){
			ScoreManager.score += 4;
		}
				if(x==3){
			ScoreManager.score += 8;
		}
				if(x==4){
			ScoreManager.score += 16;
		}
				if(x==5){
			ScoreManager.score += 32;
		}
				if(x==6){
			ScoreManager.score += 64;
		}
				if(x==7){
			ScoreManager.score += 128;
		}
				if(x==8){
			ScoreManager.score += 256;
		}
				if(x==9){
			ScoreManager.score += 512;
		}
				if(x==10){
			ScoreManager.score += 1024;
		}
	
  }
}
