using UnityEngine;

public class BuzzAnimation : MonoBehaviour
{
	public void End()
	{
		gameObject.Recycle();
	}
}
