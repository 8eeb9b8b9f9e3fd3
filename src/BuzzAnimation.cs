/*
 * Recycles its effect object 0.3 seconds after each enable.
 */
using UnityEngine;

public class BuzzAnimation : MonoBehaviour
{
	void OnEnable()
	{
		Invoke("End", 0.3f);
	}
	public void End()
	{
		gameObject.Recycle();
	}
}
