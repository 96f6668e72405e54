// Stand-in for Path-o-logical's SpawnPool: spawns copies of its prefabs (the inspector's list, reusing despawned ones) under itself; Despawn deactivates and keeps them.
using System.Collections.Generic;
using UnityEngine;

public class SpawnPool : MonoBehaviour
{
	public string poolName = "";
	// the inspector's per-prefab pool list (here the prefabs alone), keyed in prefabs by name
	public Transform[] prefabList = new Transform[0];
	public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

	readonly Dictionary<Transform, Transform> spawned = new Dictionary<Transform, Transform>();
	readonly Dictionary<Transform, Stack<Transform>> despawned = new Dictionary<Transform, Stack<Transform>>();

	void Awake()
	{
		if (string.IsNullOrEmpty(poolName))
			poolName = gameObject.name;
		PoolManager.Pools[poolName] = this;
		foreach (Transform prefab in prefabList)
			if (prefab != null) prefabs[prefab.name] = prefab;
	}

	void OnDestroy()
	{
		SpawnPool registered;
		if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this)
			PoolManager.Pools.Remove(poolName);
	}

	public Transform Spawn(Transform prefab)
	{
		return Spawn(prefab, prefab.position, prefab.rotation);
	}

	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		Stack<Transform> idle;
		Transform inst = null;
		if (despawned.TryGetValue(prefab, out idle))
			while (idle.Count > 0 && inst == null)
				inst = idle.Pop();
		if (inst == null)
			inst = (Transform)Instantiate(prefab, pos, rot);
		inst.parent = transform;
		inst.position = pos;
		inst.rotation = rot;
		spawned[inst] = prefab;
		inst.gameObject.SetActive(true);
		return inst;
	}

	public void Despawn(Transform instance)
	{
		Transform prefab;
		if (!spawned.TryGetValue(instance, out prefab))
		{
			Debug.LogWarning("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
			return;
		}
		spawned.Remove(instance);
		instance.gameObject.SetActive(false);
		Stack<Transform> idle;
		if (!despawned.TryGetValue(prefab, out idle))
			despawned[prefab] = idle = new Stack<Transform>();
		idle.Push(instance);
	}
}
