using System;
using UnityEngine;

[Serializable]
public class precache : MonoBehaviour
{
	public Transform[] preCacheSP;
	public Transform[] preCacheMP;
	public Transform cachePrefab;
	[NonSerialized]
	public static string cacheLoad = string.Empty;

	public void Awake()
	{
		// Only playable levels (index above LEVELSTART) build the cache. Elsewhere the component
		// disables itself.
		if (Application.loadedLevel > global.LEVELSTART)
		{
			global.PRECACHING = true;
			UnityEngine.Object.Instantiate(this.cachePrefab, new UnityEngine.Vector3((float) -25, (float) 25, (float) 25), UnityEngine.Quaternion.identity);
		}
		else
		{
			this.enabled = false;
		}
	}
}
