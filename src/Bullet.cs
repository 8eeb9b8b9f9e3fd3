/*
 * Runs a pooled bullet from flight to impact. A trigger hit is filtered by tag and by the bullet's
 * side, then applied: enemy hits, player death, or cancelling a player bullet. The bullet then
 * stops, shows its child collider and the hit effect, and is recycled after a short wait. The
 * child's BulletCollider breaks bricks and stones. A Castle hit ends the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bullet : MonoBehaviour
{
	public GameObject Child;
	public MoveDirection Direct;
	public int BulletIndex;
	public bool CanDestroyStone;
	readonly List<Collider2D> _colliders = new List<Collider2D>();
	void Start()
	{
		// Start runs once per component, so a recycled bullet keeps this parent on later spawns.
		this.transform.SetParent(ManagerController.Instance.GameMap);
	}
	bool _isEffect;
	bool _move = true;
	/// <summary>
	/// The child must carry the same tag, because BulletCollider reads its own tag to decide
	/// whether stones may break.
	/// </summary>
	public void SetTag(string t)
	{
		tag = t;
		Child.tag = t;
	}
	/// <summary>
	/// Re-arms a reused bullet: the collider is on, the child is hidden, and one stop is allowed
	/// again.
	/// </summary>
	void OnEnable()
	{
		_isEffect = false;
		_move = true;
		GetComponent<BoxCollider2D>().enabled = true;
		Child.gameObject.SetActive(false);
	}

	IEnumerator OnTriggerEnter2D(Collider2D collider)
	{
		// Untagged, Water and Gift colliders never stop a bullet.
		if (collider.tag != "Untagged" &&
			collider.tag != "Water" &&
			collider.tag != "Gift")
		{
			// A player bullet is not stopped by the player, and an enemy bullet is not stopped by
			// enemies.
			if ((tag == "PlayerBullet" &&
				collider.tag != "Player") ||
				(tag == "EnemyBullet" &&
				collider.tag != "Enemy"))
			{
				if (tag == "PlayerBullet")
				{
					ManagerController.Instance.Player1.DestroyBullet();
					if (collider.tag == "Enemy")
					{
						collider.GetComponent<Enemy>().Kill();
					}
				}
				else if (tag == "EnemyBullet")
				{
					if (collider.tag == "Player")
					{
						ManagerController.Instance.BuzzEffect2.Spawn(collider.transform.position);
						StartCoroutine(ManagerController.Instance.Player1.KillPlayer());
					}
					else if (collider.tag == "PlayerBullet")
					{
						collider.gameObject.SetActive(false);
					}
				}

				Child.gameObject.SetActive(true);
				ManagerController.Instance.BuzzEffect.Spawn(transform.position);
				GetComponent<BoxCollider2D>().enabled = false;
				// The guard makes the nudge and stop happen only once per flight, even if more
				// triggers arrive before recycling.
				if (_move)
				{
					_move = false;

					if (CanDestroyStone)
					{
						if (Direct == MoveDirection.Left)
						{
							// Stone-breaking bullets move half a block further along their
							// direction before stopping.
							transform.position += new Vector3(-ManagerController.Instance.BlockSize / 2, 0);
						}
						else if (Direct == MoveDirection.Right)
						{
							transform.position += new Vector3(ManagerController.Instance.BlockSize / 2, 0);
						}
						else if (Direct == MoveDirection.Up)
						{
							transform.position += new Vector3(0, ManagerController.Instance.BlockSize / 2);
						}
						else if (Direct == MoveDirection.Down)
						{
							transform.position += new Vector3(0, -ManagerController.Instance.BlockSize / 2);
						}
					}
					GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				}
				// The wait lasts two frames' worth of the current frame time, which gives the
				// enabled child time to register its own trigger hits.
				yield return new WaitForSeconds(Time.deltaTime * 2);
				gameObject.Recycle();
			}
		}
		// This check lies outside the side filter and is reached after the wait and the Recycle
		// call.
		if(collider.tag == "Castle")
		{
			SoundController.Intance.PlayerSoundEffect(2);
			collider.GetComponent<Castle>().Gameover();
		}
	}
}
