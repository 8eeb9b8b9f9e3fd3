/*
 * A power-up the player collects by trigger contact: it hides itself, plays sound 4 and runs its
 * effect as a coroutine on ManagerController, since Unity runs no coroutines on an inactive
 * object. SetType picks both the effect and its sprite.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Gift : MonoBehaviour
{
	public int Type;
	public float Duration = 10f;

	public void SetType(int type)
	{
		Type = type;
		GetComponent<SpriteRenderer>().sprite = ManagerController.Instance.ImgsGift[type];
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.tag == "Player")
		{
			gameObject.SetActive(false);
			SoundController.Intance.PlayerSoundEffect(4);
			ManagerController.Instance.StartCoroutine(TakeEffect(ManagerController.Instance.Player1));
		}
	}

	IEnumerator TakeEffect(Player player)
	{
		ManagerController manager = ManagerController.Instance;
		// Types 0 to 2 last Duration seconds, 10 by default, then undo themselves; types 3 to 6
		// are permanent, and any other value does nothing.
		switch (Type)
		{
			case 0:
				player.HasShield = true;
				yield return new WaitForSeconds(Duration);
				player.HasShield = false;
				break;
			case 1:
				EnemyManager.Instance.Lock = true;
				foreach (Enemy enemy in EnemyManager.Instance.Enemys)
				{
					enemy.transform.DOPause();
				}
				yield return new WaitForSeconds(Duration);
				EnemyManager.Instance.Lock = false;
				foreach (Enemy enemy in EnemyManager.Instance.Enemys)
				{
					enemy.transform.DOPlay();
				}
				break;
			case 2:
				manager.RepairStone();
				yield return new WaitForSeconds(Duration);
				foreach (Block rock in manager.RocksProtect)
				{
					rock.gameObject.SetActive(false);
				}
				foreach (ManagerController.PosInfor pos in manager.RockPos)
				{
					manager.Blocks[pos.Row, pos.Coll].Reset();
				}
				break;
			case 3:
				player.Level++;
				// From Level 1 the second upgrade reaches 3 and grants a second bullet once, also
				// adding it to the current count.
				if (player.Level >= 3 && player.MaxNumBullet < 2)
				{
					player.MaxNumBullet = 2;
					player.NumBullet++;
				}
				player.ChangeAnimation();
				break;
			case 4:
				// ToArray iterates a copy, so changes to Enemys during the loop don't break it;
				// Kill repeats until each enemy's Level is 0.
				foreach (Enemy enemy in EnemyManager.Instance.Enemys.ToArray())
				{
					while (enemy.Level > 0)
					{
						enemy.Kill();
					}
				}
				break;
			case 5:
				player.Life++;
				manager.LifeView.text = player.Life.ToString();
				break;
			case 6:
				player.HasGun = true;
				player.ChangeAnimation();
				break;
		}
	}
}
