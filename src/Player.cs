/*
 * The player's tank. Each joystick move event sets a direction, and Update keeps moving that way
 * until StopMove. Fire spends one of NumBullet shots and DestroyBullet gives one back, up to
 * MaxNumBullet. Level and HasGun pick the animation. KillPlayer, unless shielded, takes a life,
 * resets upgrades, sends the tank back to its start and ends the game at zero lives.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Player : BasicPlayerMove
{
	public Animator _ani;
	public JoytickControl Joytick;
	public List<Collider2D> _collitions;
	public int Life;
	public int Level;
	public bool HasGun;
	public bool HasShield;
	public bool CanAttack;
	public int NumBullet;
	public int MaxNumBullet;
	public float BulletSpeed;
	bool _isMove;

	public Player()
	{
		Life = 3;
		Level = 1;
		CanAttack = true;
		NumBullet = 1;
		MaxNumBullet = 1;
		BulletSpeed = 3f;
	}

	public override void Update()
	{
		base.Update();
		if (_isMove)
		{
			Move(JoytickDirection);
		}
	}

	public void OnJoytickMove()
	{
		Vector2 delta = Joytick.Delta;
		if (delta.x == 0 && delta.y == 0)
		{
			return;
		}
		// The larger axis wins and a tie goes vertical: delta (3, 3) gives Up, (-4, 2) gives Left.
		if (System.Math.Abs(delta.x) > System.Math.Abs(delta.y))
		{
			JoytickDirection = delta.x > 0 ? MoveDirection.Right : MoveDirection.Left;
		}
		else
		{
			JoytickDirection = delta.y > 0 ? MoveDirection.Up : MoveDirection.Down;
		}
		DPadControl.Instance.Set((int)JoytickDirection);
		_isMove = true;
	}

	public void StopMove()
	{
		_isMove = false;
		DPadControl.Instance.Reset();
	}

	public void ChangeAnimation()
	{
		_ani.Play("Player" + Level + (HasGun ? "-Gun" : ""));
	}

	public void Fire()
	{
		if (!CanAttack || NumBullet <= 0)
		{
			return;
		}
		NumBullet--;
		Bullet bullet = ManagerController.Instance.BulletPrefab.Spawn(transform.position).GetComponent<Bullet>();
		bullet.SetTag("PlayerBullet");
		bullet.Direct = CurrentDirection;
		bullet.CanDestroyStone = HasGun;
		bullet.transform.eulerAngles = _ani.transform.eulerAngles;
		bullet.GetComponent<Rigidbody2D>().velocity = GetDirectionVector(CurrentDirection) * BulletSpeed;
		SoundController.Intance.PlayerSoundEffect(1);
	}

	public void DestroyBullet()
	{
		if (NumBullet < MaxNumBullet)
		{
			NumBullet++;
		}
	}

	/// <summary>
	/// Being an iterator, none of this runs unless the caller starts it as a coroutine or iterates
	/// it.
	/// </summary>
	public IEnumerator KillPlayer()
	{
		if (HasShield)
		{
			yield break;
		}
		Life--;
		ManagerController.Instance.LifeView.text = Life.ToString();
		Level = 1;
		MaxNumBullet = 1;
		// A count of 0, with a shot still in flight, stays 0, so that shot's DestroyBullet brings
		// it back to 1.
		if (NumBullet > 1)
		{
			NumBullet = 1;
		}
		ChangeAnimation();
		transform.DOKill();
		moving = true;
		transform.position = ManagerController.Instance.PlayerPos;
		if (Life <= 0)
		{
			ManagerController.Instance.GameOver();
		}
	}
}
