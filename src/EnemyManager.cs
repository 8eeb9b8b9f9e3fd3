/*
 * Spawns a queue of twenty enemy tanks, at most four alive and one spawn in progress at a time.
 * Update counts down SpawnTime of scaled time and starts SpawnEnemy for the head of Tanks. The
 * coroutine shows an effect at the next spawn point, waits a second, then takes the enemy from the
 * pool and moves it from Tanks to Enemys. CheckLevelComplete ends the level once both lists are
 * empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour
{
	public static EnemyManager Instance;
	public List<Enemy> Enemys;
	public List<TankInfor> Tanks;
	public List<GameObject> EnemyPrefabs;
	public List<Vector2> SpawnPoints;
	public bool Lock;
	public float SpawnTime = 3f;
	float _time;
	int _spawnIndex;
	bool _spawning;

	void Awake()
	{
		Instance = this;
		for (int i = 0; i < 20; i++)
		{
			// Every fourth tank, five in all, is special; the type is Enemy1 to Enemy4, since
			// Range excludes its max.
			Tanks.Add(new TankInfor { Tank = "Enemy" + Random.Range(1, 5), Level = "1", IsSpecial = i % 4 == 3 });
		}
	}

	void Update()
	{
		if (_spawning || Tanks.Count == 0 || Enemys.Count >= 4)
		{
			return;
		}
		_time -= Time.deltaTime;
		if (_time <= 0)
		{
			_time = SpawnTime;
			StartCoroutine(SpawnEnemy(Tanks[0]));
		}
	}

	IEnumerator SpawnEnemy(TankInfor tank)
	{
		_spawning = true;
		Vector2 pos = SpawnPoints[_spawnIndex];
		_spawnIndex = (_spawnIndex + 1) % SpawnPoints.Count;
		GameObject effect = ManagerController.Instance.InitTankPrefab.Spawn(pos);
		yield return new WaitForSeconds(1f);
		Enemy enemy = EnemyPrefabs.Find(e => e.name == tank.Tank).Spawn(pos).GetComponent<Enemy>();
		enemy.InitEnemy(int.Parse(tank.Level), tank.IsSpecial);
		Enemys.Add(enemy);
		Tanks.Remove(tank);
		effect.Recycle();
		_spawning = false;
	}

	public void CheckLevelComplete()
	{
		if (Tanks.Count == 0 && Enemys.Count == 0)
		{
			ManagerController.Instance.LevelComplete();
		}
	}
}
