/*
 * Shows the destroyed sprite, then passes control to the manager's game over.
 */
using UnityEngine;

public class Castle : MonoBehaviour
{
	public Sprite ImgDie;
	public void Gameover()
	{
		GetComponent<SpriteRenderer>().sprite = ImgDie;
		ManagerController.Instance.GameOver();
	}
}
