using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Reuses disabled instances of prefab in last-in, first-out order and creates new ones only when
/// none are waiting.
/// </summary>
public class SimpleObjectPool : MonoBehaviour
{
	public GameObject prefab;

	Stack<GameObject> inactiveInstances = new Stack<GameObject>();

	public GameObject GetObject()
	{
		GameObject spawnedGameObject;

		// if there is an inactive instance of the prefab ready to return, return
		// that, otherwise create a new instance
		if (inactiveInstances.Count > 0)
		{
			spawnedGameObject = inactiveInstances.Pop();
		}
		else
		{
			spawnedGameObject = GameObject.Instantiate(prefab);

			// add the PooledObject component to the prefab so we know where to
			// return it later
			PooledObject pooledObject = spawnedGameObject.AddComponent<PooledObject>();
			pooledObject.pool = this;
		}

		// put the instance in the root of the scene and enable it
		spawnedGameObject.transform.SetParent(null);
		spawnedGameObject.SetActive(true);

		// The instance is returned at scene root, so callers must reparent it themselves.
		return spawnedGameObject;
	}

	public void ReturnObject(GameObject toReturn)
	{
		PooledObject pooledObject = toReturn.GetComponent<PooledObject>();

		// if the instance came from this pool, return it to the pool
		if (pooledObject != null && pooledObject.pool == this)
		{
			// set the parent back to this object's transform and disable it
			toReturn.transform.SetParent(transform);
			// Parked disabled under the pool until the next GetObject pops it.
			toReturn.SetActive(false);

			// add the instance to the collection of inactive instances
			inactiveInstances.Push(toReturn);
		}
		// otherwise, just destroy it
		else
		{
			Debug.LogWarning(toReturn.name + " was returned to a pool it wasn't spawned from! Destroying.");
			// Objects from another pool, or from no pool, are destroyed instead of stored.
			Destroy(toReturn);
		}
	}
}
