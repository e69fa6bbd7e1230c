using System;
using UnityEngine;

/// <summary>
/// Small helpers: random numbers (the int form leaves out its maximum) and the removal of what was
/// attached under an object at run time (bullet marks and other instantiated clones), which leaves the
/// object's own parts.
/// </summary>
public class GameUtility
{
	public static int Rand(int min, int max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	public static float Rand(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	public static void DelUnderTransform(Transform parent)
	{
		foreach (Transform child in parent)
		{
			if (child.name.EndsWith("(Clone)"))
				UnityEngine.Object.Destroy(child.gameObject);
			else
				DelUnderTransform(child);
		}
	}
}
