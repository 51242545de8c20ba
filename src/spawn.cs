using UnityEngine;

public class spawn : MonoBehaviour {
	
	public GameObject[] enemy;
	public float spawnTime;
	public Transform[] spawnPoint;
	
	void Awake ()
	{
		InvokeRepeating ("Spawn", spawnTime, spawnTime);
		//спавн вызывается циклически
	}
	
	void Spawn ()
	{
		int spawnPointIndex = Random.Range (0,spawnPoint.Length);
		//получаем случайный индекс позиции спавна
		int enemyPointIndex = Random.Range (0, enemy.Length);
		Instantiate (enemy[enemyPointIndex], spawnPoint[spawnPointIndex].position, spawnPoint[spawnPointIndex].rotation);
		//создаем врага в определенной месте спавна
	}

    void Update()
    {
        // InvokeRepeating keeps the interval it was given, so a new one is scheduled anew.
        if (MoveMonster.speed == 3f && spawnTime != 0.5f)
        {
            spawnTime = 0.5f;
            CancelInvoke ("Spawn");
            InvokeRepeating ("Spawn", spawnTime, spawnTime);
        }

        if (MoveMonster.speed == 4f && spawnTime != 0.1f)
        {
            spawnTime = 0.1f;
            CancelInvoke ("Spawn");
            InvokeRepeating ("Spawn", spawnTime, spawnTime);
        }
    }
}
