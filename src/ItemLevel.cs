/*
 * A level-select entry: SetLevel shows its number, and a click stores it under the State pref and
 * loads GameScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemLevel : MonoBehaviour
{
	public int Level;
	public Text TxtLevel;

	public void SetLevel(int level)
	{
		Level = level;
		TxtLevel.text = level.ToString();
	}

	public void ClickLevel()
	{
		PlayerPrefs.SetInt("State", Level);
		Application.LoadLevel("GameScene");
	}
}
