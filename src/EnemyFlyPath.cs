/*
 * Gathers every EnemyFlyPath in the scene into a static table keyed by path type, whose values are
 * tables keyed by path ID, and picks a random path of one type for a moving transform. Awake fills
 * the tables only while the static list is empty. The context-menu command rebuilds them from a
 * fresh table, and clear empties both. FindNext turns the type into an inside/outside test, and
 * getRandomPath returns a shuffled path whose offset target passes it.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using Paladin.Util;

[Serializable]
public class EnemyFlyPath : MonoBehaviour
{
	public static string PATH_TAG_DUMMY = "Tag_PathDummy";
	public static int PATH_TYPE_MOVE_IN = 0;
	public static int PATH_TYPE_MOVE_AROUND = 1;
	public static int PATH_TYPE_MOVE_OUT = 2;
	public int pathType;
	public int pathID;		
	public Vector2 pathOffset;
	public int enableLevel;

	public static UnityScript.Lang.Array paths = new UnityScript.Lang.Array();
	public static Hashtable pathHashtable = new Hashtable();
	
	public static object FindNext(int type, Transform transform, Rect bound)
	{
		if(pathHashtable ==null)return null;
		bool inside = false;
		if(type == PATH_TYPE_MOVE_IN)
			inside = true;
		else if(type == PATH_TYPE_MOVE_AROUND)
			inside = true;
		else if(type == PATH_TYPE_MOVE_OUT)
			inside = false;
		return getRandomPath(type, transform, bound, inside);
	}
	public static object getRandomPath(int type, Transform transform, Rect bound, bool inside)
	{
		Hashtable hashtable = (Hashtable) pathHashtable[type];
		int[] keyArray = new int[hashtable.Count];
		int index = 0;
		foreach(int i in hashtable.Keys)
		{
			keyArray[index] = i;
			index++;
		}
		
		// Shuffling the keys means the first passing path is a random pick among all that qualify.
		keyArray = Utility.Shuffle(keyArray);
		for(int i=0; i<keyArray.Length; i++)
		{
			EnemyFlyPath path = (EnemyFlyPath) hashtable[keyArray[i]];
			// Example: a transform at (3,0,0) with offset (1,2) gives a target of (4,2,0), which
			// clears the y-below-1 skip.
			Vector3 position = transform.position + new Vector3(path.pathOffset.x,path.pathOffset.y,0);
			if(position.y < 1)continue;
			// The target is turned into screen pixels, so bound is a pixel rect, and Contains
			// checks only x and y.
			if(bound.Contains(Camera.main.WorldToScreenPoint(position)) == inside)
			{
				return path;
			}
		}
		// When no path passes, the first shuffled key is used, so the fallback is still random.
		return hashtable[keyArray[0]];

	}
	[ContextMenu("Update FlyPaths")]
	public virtual void UpdateFlyPaths ()
	{
		// A fresh table is needed because the rebuild adds into the existing one, and
		// Hashtable.Add throws on a pathID already present.
		pathHashtable = new Hashtable();
		RebuildPathList();
	}
	public virtual void Awake ()
	{
		if(paths.length == 0)RebuildPathList();			
	}
	public virtual void RebuildPathList ()
	{
		paths = new UnityScript.Lang.Array(UnityEngine.Object.FindObjectsOfType(typeof(EnemyFlyPath)));
		foreach(object a in paths)
		{
			EnemyFlyPath path = (EnemyFlyPath) a;			
			// Paths locked above the current sub-level stay in paths but are left out of the
			// lookup tables.
			if(path.enableLevel > ConstInstance.subLevelSelectIndex)continue;
			if(!pathHashtable.Contains(path.pathType)){
				pathHashtable.Add(path.pathType,new Hashtable());
			}		
			(pathHashtable[path.pathType] as Hashtable).Add(path.pathID,path);			
		}
		if(Debug.isDebugBuild)
		{
			foreach(int i in pathHashtable.Keys){
				Hashtable hashtable = (Hashtable) pathHashtable[i];
				foreach(int j in hashtable.Keys)
				{
					EnemyFlyPath path = (EnemyFlyPath) hashtable[j];
					if(Debug.isDebugBuild){
						Debug.Log(path.name + ", type=" + i + ", pathID=" + j + ", dummy=" + FindDummy(path.transform));
					}
				}
			}
		}
	}
	/// <summary>
	/// This is a depth-first search that returns the first transform tagged PATH_TAG_DUMMY, which
	/// may be the start itself. It returns null when no such transform exists.
	/// </summary>
	public static Transform FindDummy(Transform path)
	{
		if(path.tag == PATH_TAG_DUMMY)
			return path;
		else if(path.childCount == 0)
			return null;
		
		Transform child1 = null;
		foreach(Transform child in path.transform)
		{
			child1 = FindDummy(child);
			if(child1!=null)
				return child1;
		}
		return child1;
	}
	public virtual Transform getDummy ()
	{
		return null;
	}	
	public static void clear()
	{
		// With paths emptied, the next Awake rebuilds the tables.
		paths.Clear();
		pathHashtable.Clear();
	}
	public virtual void Main ()
	{
	}
}
