// Replacement for the community object-pool script's GameObject extensions (real work: CreatePool
// keeps inactive copies of a prefab, Spawn hands out a free copy or makes a new one, Recycle gives a
// copy back; an object that came from no pool is destroyed). Written from the callers in src/.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class ObjectPoolExtensions
{
	/// <summary>Compares objects by reference, so a destroyed object (== null in the engine) still finds its entry.</summary>
	sealed class ByReference : IEqualityComparer<GameObject>
	{
		public bool Equals(GameObject a, GameObject b) { return ReferenceEquals(a, b); }
		public int GetHashCode(GameObject o) { return RuntimeHelpers.GetHashCode(o); }
	}

	static readonly Dictionary<GameObject, List<GameObject>> freeCopies = new Dictionary<GameObject, List<GameObject>>(new ByReference());
	static readonly Dictionary<GameObject, GameObject> prefabOfCopy = new Dictionary<GameObject, GameObject>(new ByReference());

	/// <summary>Makes the prefab poolable and keeps at least initialSize inactive copies of it ready.</summary>
	public static void CreatePool(this GameObject prefab, int initialSize)
	{
		ForgetDestroyed();
		List<GameObject> free;
		if (!freeCopies.TryGetValue(prefab, out free))
			freeCopies[prefab] = free = new List<GameObject>();
		while (free.Count < initialSize)
		{
			GameObject copy = NewCopy(prefab);
			copy.SetActive(false);
			free.Add(copy);
		}
	}

	/// <summary>
	/// An active copy of the prefab at the place, at the root of the scene: a free pooled copy when
	/// there is one, else a new one (kept for the pool if the prefab has one).
	/// </summary>
	public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
	{
		GameObject copy = null;
		List<GameObject> free;
		if (freeCopies.TryGetValue(prefab, out free))
		{
			while (copy == null && free.Count > 0)
			{
				copy = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
				if (copy == null)
					prefabOfCopy.Remove(copy);	// destroyed meanwhile (a scene load, or its parent went)
			}
		}
		if (copy == null)
			copy = free != null ? NewCopy(prefab) : Object.Instantiate(prefab);
		Transform t = copy.transform;
		t.parent = null;
		t.position = position;
		t.rotation = rotation;
		t.localScale = prefab.transform.localScale;
		copy.SetActive(true);
		return copy;
	}

	/// <summary>Deactivates a pooled copy and gives it back to its pool; any other object is destroyed.</summary>
	public static void Recycle(this GameObject obj)
	{
		GameObject prefab;
		List<GameObject> free;
		if (ReferenceEquals(obj, null))
			return;
		if (obj == null)
			prefabOfCopy.Remove(obj);	// already destroyed: nothing to give back
		else if (prefabOfCopy.TryGetValue(obj, out prefab) && freeCopies.TryGetValue(prefab, out free))
		{
			obj.SetActive(false);
			if (!free.Exists(c => ReferenceEquals(c, obj)))
				free.Add(obj);
		}
		else
			Object.Destroy(obj);
	}

	static GameObject NewCopy(GameObject prefab)
	{
		GameObject copy = Object.Instantiate(prefab);
		prefabOfCopy[copy] = prefab;
		return copy;
	}

	/// <summary>Drops the entries of destroyed prefabs and copies (a scene load destroys them).</summary>
	static void ForgetDestroyed()
	{
		List<GameObject> dead = new List<GameObject>();
		foreach (KeyValuePair<GameObject, GameObject> e in prefabOfCopy)
			if (e.Key == null)
				dead.Add(e.Key);
		foreach (GameObject o in dead)
			prefabOfCopy.Remove(o);
		dead.Clear();
		foreach (KeyValuePair<GameObject, List<GameObject>> e in freeCopies)
		{
			e.Value.RemoveAll(c => c == null);
			if (e.Key == null)
				dead.Add(e.Key);
		}
		foreach (GameObject o in dead)
			freeCopies.Remove(o);
	}
}
