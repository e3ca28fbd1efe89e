using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class precache : MonoBehaviour
{
	public Transform[] preCacheSP;
	public Transform[] preCacheMP;
	public Transform cachePrefab;
	[NonSerialized]
	public static string cacheLoad = string.Empty;
	private Transform cache;

	public void Awake()
	{
		// Only playable levels (index above LEVELSTART) build the cache. Elsewhere the component
		// disables itself.
		if (Application.loadedLevel > global.LEVELSTART)
		{
			global.PRECACHING = true;
			this.cache = (Transform) UnityEngine.Object.Instantiate(this.cachePrefab, new UnityEngine.Vector3(-25f, 25f, 25f), UnityEngine.Quaternion.identity);
			// The level's prefabs for single or multi player are made once under the cache.
			foreach (Transform prefab in global.SINGLEPLAYER ? this.preCacheSP : this.preCacheMP)
				((Transform) UnityEngine.Object.Instantiate(prefab, this.cache.position, UnityEngine.Quaternion.identity)).parent = this.cache;
		}
		else
		{
			this.enabled = false;
		}
	}

	// After the level's first frame the cache goes with what it holds, and play can begin.
	public new IEnumerator Start()
	{
		yield return null;
		UnityEngine.Object.Destroy(this.cache.gameObject);
		global.PRECACHING = false;
	}
}
