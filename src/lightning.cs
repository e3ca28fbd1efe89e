/*
 * Each frame has a 1-in-250 chance to show the renderer for 0.1 seconds while playing a random
 * strike sound.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class lightning : MonoBehaviour
{
	public AudioClip[] strikeSound;

	public lightning()
	{
	}

	public virtual void Awake()
	{
		renderer.enabled = false;
		
	}

	public virtual void Update()
	{
		int roll = Random.Range(0, 250);
		if (roll == 125)
		{
			StartCoroutine_Auto(Strike());
		}
	}

	public virtual IEnumerator Strike()
	{
		// The integer range excludes 3, so strikeSound needs at least three clips.
		audio.PlayOneShot(strikeSound[Random.Range(0, 3)]);
		renderer.enabled = true;
		yield return new WaitForSeconds(0.1f);
		renderer.enabled = false;
	}

	public virtual void Main()
	{
	}
}
