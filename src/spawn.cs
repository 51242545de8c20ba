using UnityEngine;

public class spawn : MonoBehaviour {
	
	public GameObject[] enemy;
	public float spawnTime;
	public Transform[] spawnPoint;
	float interval; // the interval Spawn is scheduled with
	
	void Awake ()
	{
		interval = spawnTime;
		InvokeRepeating ("Spawn", spawnTime, spawnTime);
		//спавн вызывается циклически
	}
	
	void Spawn ()
	{
		// The upper bound is exclusive, so every spawn point can be picked; an empty array throws.
		int spawnPointIndex = Random.Range (0,spawnPoint.Length);
		//получаем случайный индекс позиции спавна
		int enemyPointIndex = Random.Range (0, enemy.Length);
		Instantiate (enemy[enemyPointIndex], spawnPoint[spawnPointIndex].position, spawnPoint[spawnPointIndex].rotation);
		//создаем врага в определенной месте спавна
	}

    void Update()
    {
        // Exact float comparison: only speeds of exactly 3 or 4 change the rate, and other speeds
        // keep the last one.
        if (MoveMonster.speed == 3f)
        {
            spawnTime = 0.5f;
        }

        if (MoveMonster.speed == 4f)
        {
            spawnTime = 0.1f;
        }

        // InvokeRepeating keeps the interval it was given, so a new one is scheduled anew.
        if (spawnTime != interval)
        {
            interval = spawnTime;
            CancelInvoke ("Spawn");
            InvokeRepeating ("Spawn", spawnTime, spawnTime);
        }
    }
}
