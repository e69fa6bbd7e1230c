/*
 * Registers every EnemyWayPoint in the scene into static tables. The first groups waypoints by
 * pointID into routes ordered by stepID. The second maps each enemy type in the level data to the
 * pointIDs whose supported kinds match that enemy. FindNext and FindNextID move along a route to
 * the smallest stepID above the current one and return to step 0 past the end, while Find fetches
 * an exact step. A rebuild also links each waypoint to the others on its route, and the selection
 * gizmo draws those links. Awake and the gizmo build the tables only while the static list is
 * empty.
 */
using System;
using System.Collections;
using UnityEngine;

using Boo.Lang.Runtime;

[Serializable]
public class EnemyWayPoint : MonoBehaviour
{
	public static UnityScript.Lang.Array waypoints = new UnityScript.Lang.Array();
	public static Hashtable waypointHashtable = new Hashtable();

	public static Hashtable enemyIDHashtable = new Hashtable();
		
	[HideInInspector]
	public UnityScript.Lang.Array connected = new UnityScript.Lang.Array();
	[HideInInspector]
	public float[] distance;
	public int pointID;
	public int stepID;
	public EnemyID[] supportEnemyID;
	public EnemyKind[] supportEnemyKind;

	public float randomRange = 2.0f;
	public float shiftHeight;
	public int enableLevel = 0;

	public static int FindNextID(int pointID, int stepID)
	{
		// 99 works as the "none found" mark, so only stepIDs below 99 are ever chosen. Example:
		// with steps 0, 2 and 5, stepID 2 gives 5, and stepID 5 gives 0. An unknown pointID
		// returns 99 itself.
		int nextID = 99;
		if(waypointHashtable.Contains(pointID)){
			foreach(object a in (UnityScript.Lang.Array) waypointHashtable[pointID])
			{
				EnemyWayPoint waypoint = (EnemyWayPoint) a;
				if(waypoint.stepID > stepID)
				{
					if(waypoint.stepID < nextID)
					{
						nextID = waypoint.stepID;
					}
				}
			}
			if(nextID == 99)return 0;
		}
		return nextID;
	}
	public static EnemyWayPoint FindNext(int pointID, int stepID)
	{
		EnemyWayPoint nextWayPoint = null;
		int nextID = 99;
		if(waypointHashtable.Contains(pointID)){
			foreach(object a in (UnityScript.Lang.Array) waypointHashtable[pointID])
			{
				EnemyWayPoint waypoint = (EnemyWayPoint) a;
				if(waypoint.stepID > stepID)
				{
					if(waypoint.stepID < nextID)
					{
						nextID = waypoint.stepID;
						nextWayPoint = waypoint;
					}
				}
			}
			// Past the last step the route restarts at step 0. Find returns null if the route has
			// no step 0, and an unknown pointID also gives null.
			if(nextID == 99)return Find(pointID, 0);
		}
		return nextWayPoint;
	}
	public static EnemyWayPoint Find(int pointID, int stepID)
	{
		if(waypointHashtable.Contains(pointID)){
			foreach(object a in (UnityScript.Lang.Array) waypointHashtable[pointID])
			{
				EnemyWayPoint waypoint = (EnemyWayPoint) a;			
				if(waypoint.stepID == stepID)
				{
					return waypoint;
				}
			}
		}
		return null;
	}
	[ContextMenu("Update Waypoints")]
	public virtual void UpdateWaypoints ()
	{
		// Both tables are reset first, because the rebuild appends into existing route arrays and
		// enemy lists, which would otherwise gain repeated entries.
		waypointHashtable = new Hashtable();
		enemyIDHashtable = new Hashtable();
		RebuildWaypointList();
	}
	public virtual void Awake ()
	{
		if(waypoints.length == 0)RebuildWaypointList();		
	}
	public virtual void OnDrawGizmos ()
	{
		Gizmos.DrawIcon(transform.position, "Waypoint.tif");
	}
	public virtual void OnDrawGizmosSelected ()
	{
		// The gizmo may run in the editor before Awake, so it builds the tables on demand.
		if(waypoints.length == 0)RebuildWaypointList();
		foreach(object a in connected)
		{
			EnemyWayPoint waypoint = (EnemyWayPoint) a;
			// A line is red when a collider blocks the path between the two points. Otherwise
			// green marks the next step, yellow the previous one, and magenta any other gap.
			if(Physics.Linecast(transform.position, waypoint.transform.position))
			{
				Gizmos.color = Color.red;
				Gizmos.DrawLine(transform.position, waypoint.transform.position);
			}else{
				Gizmos.color = (waypoint.stepID - stepID == 1 ? Color.green:(waypoint.stepID - stepID == -1 ? Color.yellow:Color.magenta));
				Gizmos.DrawLine(transform.position, waypoint.transform.position);
			}

		}
	}
	public virtual void RebuildWaypointList ()
	{
		waypoints = new UnityScript.Lang.Array(UnityEngine.Object.FindObjectsOfType(typeof(EnemyWayPoint)));
		int[] levelData = null;
		// The level data is read as a flat int array: index 4 holds the number of enemy entries.
		// Each entry is 7 ints long and starts at index 5 with the enemy type, so j = 2 reads
		// index 19.
		levelData = LevelData.getLevelData(ConstInstance.MAX_SUBLEVEL);
		foreach(object a in waypoints)
		{
			EnemyWayPoint waypoint = (EnemyWayPoint) a;			
			// Waypoints locked above the current sub-level are kept out of the tables. They stay
			// in waypoints, though, so they still receive connections.
			if(waypoint.enableLevel > ConstInstance.subLevelSelectIndex)continue;
			if(!waypointHashtable.Contains(waypoint.pointID)){
				waypointHashtable.Add(waypoint.pointID,new UnityScript.Lang.Array());
			}		
			(waypointHashtable[waypoint.pointID] as UnityScript.Lang.Array).Add(waypoint);
			
			// A pointID is added once for each matching supported kind, so it can appear more than
			// once under one enemy type.
			for(int i=0; i<waypoint.supportEnemyKind.Length; i++)
			{				
				for(int j=0; j<levelData[4];j++)
				{
					int enemyType = levelData[5+j*7];
					int[] enemyData = LevelData.getEnemyData(enemyType);
					if(enemyData[5] == (int)waypoint.supportEnemyKind[i])
					{
						if(!enemyIDHashtable.Contains(enemyType))enemyIDHashtable.Add(enemyType,new UnityScript.Lang.Array());
						(enemyIDHashtable[enemyType] as UnityScript.Lang.Array).Add(waypoint.pointID);
					}
				}
			}
		}
		if(Debug.isDebugBuild)
		{
			foreach(int k in waypointHashtable.Keys){
				Debug.Log(name + ", key=" + k + ", value=" +waypointHashtable[k]);
			}
			foreach(int k in enemyIDHashtable.Keys){
				Debug.Log("enemyID=" + k + ", value=" +enemyIDHashtable[k]);
			}
		}
		// Connections are computed only after the whole list is set, since each waypoint scans all
		// of waypoints.
		foreach(object a in waypoints)
		{
			EnemyWayPoint waypoint = (EnemyWayPoint) a;			
			waypoint.RecalculateConnectedWaypoints();
		}		
	}
	public virtual void RecalculateConnectedWaypoints ()
	{
		connected = new UnityScript.Lang.Array();
		foreach(object a in waypoints)
		{
			EnemyWayPoint waypoint = (EnemyWayPoint) a;
			// Connections are symmetric: every waypoint sharing a pointID links to all the others,
			// regardless of step order.
			if(waypoint == this)continue;
			if(pointID == waypoint.pointID){
				connected.Add(waypoint);
			}
		}
		if(Debug.isDebugBuild)
		{
			// Distances are filled in only in debug builds. Otherwise the array keeps whatever it
			// held before.
			distance = new float[connected.length];
			for(int i = 0;i<distance.Length;i++)
			{
				EnemyWayPoint waypoint = (EnemyWayPoint) connected[i];
				distance[i] = Vector3.Distance(transform.position, waypoint.transform.position);
			}
		}
	}	
	public static void clear()
	{
		// Emptying waypoints makes the next Awake rebuild all three tables.
		waypoints.Clear();
		waypointHashtable.Clear();
		enemyIDHashtable.Clear();
	}
	public virtual void Main ()
	{
	}
}
