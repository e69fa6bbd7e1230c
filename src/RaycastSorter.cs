using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Orders ray hits from the nearest to the farthest.
/// </summary>
public class RaycastSorter : IComparer
{
	public int Compare(object a, object b)
	{
		return ((RaycastHit)a).distance.CompareTo(((RaycastHit)b).distance);
	}
}
