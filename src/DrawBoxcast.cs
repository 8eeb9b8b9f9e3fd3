/*
 * Requires a BoxCollider2D, but its Start and trigger handlers are empty.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class DrawBoxcast : MonoBehaviour
{
	void Start()
	{

	}
	void OnTriggerExit2D(Collider2D coll)
	{

	}
	void OnTriggerEnter2D(Collider2D coll)
	{

	}
}
