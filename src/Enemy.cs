/*
 * Drives an enemy tank. Its movement is a loop of DOTween steps, each two blocks long. Each step
 * waits one physics tick, then checks the colliders that EnemyCollition reported ahead. If the way
 * is clear the tank moves; if it is blocked, ChangeDirect lets a subclass choose a new direction.
 * A repeating timer sets an attack flag, and the shot is fired at the next step boundary. Kill
 * lowers Level. At zero the tank leaves the manager's list and adds to the score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Enemy : MonoBehaviour
{
	public int Score;
	public int EScore;
	public float MoveSpeed;
	public int PercentUp;
	public int PercentRight;
	public int PercentLeft;
	public int PercentDown;
	
	bool _isSpecial;
	public string EnemyName;
	public float AttackSpeed;
	public int Level;
	public float BulletSpeed;
	public MoveDirection Direct;
	public List<Collider2D> _colliders;
	List<Vector3> _directAngles;
	/// <summary>
	/// These are defaults from a C# constructor; Unity serialized values may override them on
	/// instantiation.
	/// </summary>
	public Enemy()
	{
		MoveSpeed = 0.21f;
		PercentUp = 10;
		PercentRight = 35;
		PercentLeft = 60;
		PercentDown = 100;
		AttackSpeed = 2.0f;
		Level = 1;
		BulletSpeed = 1.5f;
		
		_colliders = new List<Collider2D>();
		_directAngles = new List<Vector3>()
	{
		new Vector3(0, 0, 0),
		new Vector3(0, 0, 180),
		new Vector3(0, 0, -90),
		new Vector3(0, 0, 90),
	};
	}
	void Start()
	{
		ChangeDirect();
		// After the first AttackSpeed seconds, and every AttackSpeed seconds after that, the tank
		// is armed to fire once.
		InvokeRepeating("SetAttack", AttackSpeed, AttackSpeed);
	}
	/// <summary>
	/// This is reached via SendMessageUpwards from EnemyCollition. The check keeps a collider from
	/// being listed twice.
	/// </summary>
	void TriggerEnter(Collider2D collider)
	{
		if (!_colliders.Contains(collider))
		{
			_colliders.Add(collider);
		}
	}
	void TriggerExit(Collider2D collider)
	{
		_colliders.Remove(collider);
	}
	/// <summary>
	/// Animator states are named "EnemyName-level", for example Enemy2 at level 3 plays "Enemy2-3".
	/// Special tanks always play the "-5" state.
	/// </summary>
	public void InitEnemy(int level, bool special)
	{
		transform.SetParent(ManagerController.Instance.GameMap);
		Level = level;
		_isSpecial = special;
		if (_isSpecial)
		{
			if (EnemyName == "Enemy4")
			{
				Level = 4;
			}
			GetComponent<Animator>().Play(EnemyName + "-" + 5);
		}
		else
		{
			GetComponent<Animator>().Play(EnemyName + "-" + level);
		}

	}
	[ContextMenu("Kill Enermy")]
	public void Kill()
	{
		Level--;
		// Only the first hit on a special tank spawns a gift, because the flag is cleared here.
		if (_isSpecial)
		{
			_isSpecial = false;
			ManagerController.Instance.CreateGift();
		}
		if (Level <= 0)
		{			
			ManagerController.Instance.BuzzEffect2.Spawn(transform.position);
			SoundController.Intance.PlayerSoundEffect(2);
			gameObject.SetActive(false);
			// Tweens are killed so that a pending MoveComplete cannot restart movement on the
			// disabled tank.
			transform.DOKill();
			EnemyManager.Instance.Enemys.Remove(this);
			EnemyManager.Instance.CheckLevelComplete();

			ManagerController.Instance.ScorePrefab.Spawn().GetComponent<ScoreView>().SetInfor(transform.position, EScore);
			ManagerController.Score += EScore;
		}
		else
		{
			// A surviving tank switches to the animation for its remaining level.
			GetComponent<Animator>().Play(EnemyName + "-" + Level);
			SoundController.Intance.PlayerSoundEffect(3);
		}

	}
	void Move(MoveDirection direct)
	{
		switch (direct)
		{
			case MoveDirection.Up:
				StartCoroutine(MoveUp());
				break;
			case MoveDirection.Down:
				StartCoroutine(MoveDown());
				break;
			case MoveDirection.Left:
				StartCoroutine(MoveLeft());
				break;
			case MoveDirection.Right:
				StartCoroutine(MoveRight());
				break;

		}
	}
	IEnumerator MoveUp()
	{
		Direct = MoveDirection.Up;
		transform.eulerAngles = _directAngles[0];
		// Waiting a fixed step after rotating lets trigger enter and exit calls update _colliders
		// for the new facing before the check.
		yield return new WaitForFixedUpdate();
		if (_colliders.CheckCount())
		{
			// Each step covers two BlockSize units in MoveSpeed seconds, for example 0.21 s by
			// default. It chains into MoveComplete when done.
			transform.DOMoveY(transform.position.y + ManagerController.Instance.BlockSize * 2, MoveSpeed).SetEase(Ease.Linear).OnComplete(MoveComplete);
			// While the manager's Lock is set, a new step starts paused.
			if (EnemyManager.Instance.Lock)
			{
				gameObject.transform.DOPause();
			}
		}
		else
		{

			// A blocked way calls ChangeDirect again. Each retry waits one fixed step, until a
			// free direction is found.
			ChangeDirect();
		}
	}
	IEnumerator MoveDown()
	{
		Direct = MoveDirection.Down;
		transform.eulerAngles = _directAngles[1];
		yield return new WaitForFixedUpdate();
		if (_colliders.CheckCount())
		{
			transform.DOMoveY(transform.position.y - ManagerController.Instance.BlockSize * 2, MoveSpeed).SetEase(Ease.Linear).OnComplete(MoveComplete);
			if (EnemyManager.Instance.Lock)
			{
				gameObject.transform.DOPause();
			}
		}
		else
		{

			ChangeDirect();
		}
	}
	IEnumerator MoveLeft()
	{
		Direct = MoveDirection.Left;
		transform.eulerAngles = _directAngles[3];

		yield return new WaitForFixedUpdate();
		if (_colliders.CheckCount())
		{
			transform.DOMoveX(transform.position.x - ManagerController.Instance.BlockSize * 2, MoveSpeed).SetEase(Ease.Linear).OnComplete(MoveComplete);
			if (EnemyManager.Instance.Lock)
			{
				gameObject.transform.DOPause();
			}
		}
		else
		{

			ChangeDirect();
		}
	}
	IEnumerator MoveRight()
	{
		Direct = MoveDirection.Right;
		transform.eulerAngles = _directAngles[2];
		yield return new WaitForFixedUpdate();
		if (_colliders.CheckCount())
		{
			transform.DOMoveX(transform.position.x + ManagerController.Instance.BlockSize * 2, MoveSpeed).SetEase(Ease.Linear).OnComplete(MoveComplete);
			if (EnemyManager.Instance.Lock)
			{
				gameObject.transform.DOPause();
			}
		}
		else
		{

			ChangeDirect();
		}
	}
	void MoveComplete()
	{
		if (_attack)
		{
			_attack = false;
			Attack();
		}
		// There is a 15 in 200 chance (7.5%) that the tank turns even when the way ahead is clear.
		if (Random.Range(0, 200) < 15)
		{
			ChangeDirect();
		}
		else if (_colliders.CheckCount())
		{
			Move(Direct);
		}
		else
		{
			ChangeDirect();
		}
	}
	/// <summary>
	/// The base version does not change Direct. Subclasses set it first, then call this to fire any
	/// pending shot and start moving.
	/// </summary>
	public virtual void ChangeDirect()
	{	
		if (_attack)
		{
			_attack = false;
			Attack();
		}
	
		Move(Direct);
	}

	bool _attack;
	void SetAttack()
	{
		_attack = true;
	}
	public void Attack()
	{
		// The bullet takes the tank's position, facing and current Direct, so it flies the way the
		// tank last faced.
		Bullet bullet = ManagerController.Instance.BulletPrefab.Spawn().GetComponent<Bullet>();
		bullet.transform.position = transform.position;
		bullet.CanDestroyStone = false;
		if(Direct == MoveDirection.Up)
		{
			bullet.GetComponent<Rigidbody2D>().velocity = Vector2.up * BulletSpeed;
		}else 	if(Direct == MoveDirection.Down)
		{
			bullet.GetComponent<Rigidbody2D>().velocity = Vector2.down * BulletSpeed;
		}else 	if(Direct == MoveDirection.Left)
		{
			bullet.GetComponent<Rigidbody2D>().velocity = Vector2.left * BulletSpeed;
		}else 	if(Direct == MoveDirection.Right)
		{
			bullet.GetComponent<Rigidbody2D>().velocity = Vector2.right * BulletSpeed;
		}
		bullet.transform.eulerAngles = transform.eulerAngles;
		bullet.SetTag("EnemyBullet");
	}
}
