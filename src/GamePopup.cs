/*
 * Shows one of three popup panels; HidePoupup closes them all, restores normal time and hides the
 * ad banner, and the game-over and win panels first update the high score.
 */
using UnityEngine;

public class GamePopup : MonoBehaviour
{
	public GameObject Pause;
	public GameObject Gameover;
	public GameObject Win;

	public void HidePoupup()
	{
		Pause.SetActive(false);
		Gameover.SetActive(false);
		Win.SetActive(false);
		Time.timeScale = 1;
		QuangCao.HideBanner();
	}

	public void ShowPause()
	{
		QuangCao.ShowBanner();
		Pause.SetActive(true);
	}

	public void ShowGameover()
	{
		ManagerController.Instance.CheckHighScore();
		Gameover.SetActive(true);
	}

	public void ShowWin()
	{
		ManagerController.Instance.CheckHighScore();
		Win.SetActive(true);
	}
}
