/*
 * Pools inactive copies per prefab: Spawn reuses the most recently recycled copy or instantiates
 * one and records its prefab, then moves and activates it; Recycle deactivates a copy and files it
 * back under that prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ObjectPool
{
	static readonly Dictionary<GameObject, List<GameObject>> _recycled = new Dictionary<GameObject, List<GameObject>>();
	static readonly Dictionary<GameObject, GameObject> _prefabs = new Dictionary<GameObject, GameObject>();

	public static GameObject Spawn(this GameObject prefab)
	{
		return Spawn(prefab, prefab.transform.position);
	}

	public static GameObject Spawn(this GameObject prefab, Vector3 position)
	{
		List<GameObject> list;
		GameObject obj;
		_recycled.GetValueOrDefault(prefab)?.RemoveAll(o => o == null); // pooled objects are destroyed with their scene
		if (_recycled.TryGetValue(prefab, out list) && list.Count > 0)
		{
			obj = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
		}
		else
		{
			obj = Object.Instantiate(prefab);
			_prefabs[obj] = prefab;
		}
		obj.transform.position = position;
		obj.SetActive(true);
		return obj;
	}

	public static void Recycle(this GameObject obj)
	{
		obj.SetActive(false);
		GameObject prefab;
		// Objects not made by Spawn are only deactivated, never pooled.
		if (!_prefabs.TryGetValue(obj, out prefab))
		{
			return;
		}
		if (!_recycled.ContainsKey(prefab))
		{
			_recycled[prefab] = new List<GameObject>();
		}
		// Keeps a twice-recycled object from being listed twice and then handed out to two
		// callers.
		if (!_recycled[prefab].Contains(obj))
		{
			_recycled[prefab].Add(obj);
		}
	}
}
