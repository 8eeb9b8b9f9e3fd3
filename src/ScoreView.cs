/*
 * A floating score: SetInfor places and fills the text, then returns it to the pool one second
 * later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreView : MonoBehaviour
{
	public void SetInfor(Vector3 position, int score)
	{
		transform.position = position;
		GetComponent<Text>().text = score.ToString();
		Invoke("Hide", 1f);
	}

	void Hide()
	{
		gameObject.Recycle();
	}
}
