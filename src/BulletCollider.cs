/*
 * Runs on the bullet's child object once it is shown on impact, and clears the blocks it overlaps.
 */
using UnityEngine;

public class BulletCollider : MonoBehaviour
{
	public Bullet Bullet;
	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.tag == "Brick" ||
			collider.tag == "Border" || 
			collider.tag == "Stone" ||
			collider.tag == "EnemyBullet" ||
			collider.tag == "Enemy" ||
			collider.tag == "Player")
		{
			if(collider.tag == "Brick")
			{
				// The brick is also taken out of the player's collision list, so that list never
				// keeps a disabled brick.
				collider.gameObject.SetActive(false);
				if(ManagerController.Instance.Player1._collitions.Contains(collider))
				{
					ManagerController.Instance.Player1._collitions.Remove(collider);
				}
			}
			// Stones break only for player bullets flagged CanDestroyStone; enemy bullets always
			// clear that flag.
			if(tag == "PlayerBullet" &&
				collider.tag == "Stone" &&
				Bullet.CanDestroyStone)
			{
				collider.gameObject.SetActive(false);
			}
		}
	}
}
