/*
 * Removes destroyed or inactive colliders from the list in place, then tells whether none are
 * left.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ColliderExtensions
{
	public static bool CheckCount(this List<Collider2D> colliders)
	{
		colliders.RemoveAll(c => c == null || !c.gameObject.activeInHierarchy);
		return colliders.Count == 0;
	}
}
