/*
 * Forwards trigger contacts from the tank's sensor to the Enemy component above it, through
 * TriggerEnter and TriggerExit messages.
 */
using UnityEngine;

public class EnemyCollition : MonoBehaviour
{
	/// <summary>
	/// True only for the first 0.3 seconds after Start. During that window, contacts with tanks,
	/// the player and the castle are not forwarded.
	/// </summary>
	bool _isMoveOver = true;

	void Start()
	{
		Invoke("MoveOver", 0.3f);
	}
	void MoveOver()
	{
		_isMoveOver = false;
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (_isMoveOver)
		{
			if (collider.tag == "Brick" ||
			    collider.tag == "Border" ||
			    collider.tag == "Water" ||
			    collider.tag == "Stone")
			{
				SendMessageUpwards("TriggerEnter", collider);
			}
		}
		else
		{
			if (collider.tag == "Brick" ||
			    collider.tag == "Border" ||
			    collider.tag == "Water" ||
			    collider.tag == "Stone" ||
			    collider.tag == "Castle" ||
			    collider.tag == "Player" ||  (collider.tag == "Enemy" && collider.gameObject != transform.parent.gameObject))
			{
				SendMessageUpwards("TriggerEnter", collider);
			}
		}
	}

	void OnTriggerExit2D(Collider2D collider)
	{
		// Every exit is forwarded. Removing an unlisted collider leaves _colliders unchanged.
		SendMessageUpwards("TriggerExit", collider);
	}
}
