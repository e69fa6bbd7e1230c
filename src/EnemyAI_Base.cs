using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

/// <summary>
/// The base of the enemies' AI (EnemyAI_Forward, _UP, _Zombie, _Fly, _Pathing, _Boss), added to an
/// enemy by class name. It holds the enemy's AI data set (AI_Data, and the rows of the wait and the
/// attack action lists, filled by setAIData from LevelData), the route it walks (the waypoints of
/// enemyWayPointID, step by step), the moves along it, the turn toward the player, the pause and the
/// flash: a flash grenade stuns a flashable enemy for the blast's time, less flashedTimeReduction for
/// each earlier flash, and never less than flashedTimeMin.
/// </summary>
[Serializable]
public class EnemyAI_Base : MonoBehaviour
{
	public static Transform target;

	public bool isflashable;
	public float flashedTimeMin;
	public float flashedTimeReduction;
	public int enemyID;
	public int enemyWayPointID;
	public bool isPaused;
	public bool isFlashed;

	public Array AI_Data = new Array();
	public Array AI_Attack_Wait_Action = new Array();
	public Array AI_Attack_Action = new Array();

	protected GameControlBase gameControl;
	protected AIAnimation_Base aiAnimation;
	protected float[] temp_data;
	protected float[] temp_wait_action;
	protected float[] temp_attack_action;
	protected Array tempArray;
	protected int last_action;
	protected int preStatus = -1;
	protected int preAction = -1;
	protected bool isFlashedReset;
	protected float flashTime;
	protected int flashCount;
	protected EnemyWayPoint curWayPoint;
	protected int enemyWayPointStepID;
	protected Vector3 waypointPosition;
	protected bool isFaceMove = true;
	protected float minumumStopRange = 0.3f;
	protected float rotationSpeed = 5f;

	/// <summary>
	/// Reads the enemy's AI data set (LevelData.ENEMY_DATA_AI_DATA of its enemy row).
	/// </summary>
	public virtual void setAIData()
	{
		int set = LevelData.getEnemyData(enemyID)[LevelData.ENEMY_DATA_AI_DATA];
		AI_Data = new Array(LevelData.AI_Data_List[set]);
		AI_Attack_Wait_Action = new Array();
		foreach (float[] row in LevelData.AI_Wait_Action_List[set]) AI_Attack_Wait_Action.Add(new Array(row));
		AI_Attack_Action = new Array();
		foreach (float[] row in LevelData.AI_Attack_Action_List[set]) AI_Attack_Action.Add(new Array(row));
		aiAnimation = new AIAnimation_Forward(animation);
	}

	// The enemy starts at its route's step 0, within the waypoint's random range.
	public virtual void Start()
	{
		GameObject player = GameObject.FindWithTag("Player");
		target = player.transform;
		gameControl = player.GetComponentInChildren(typeof(GameControlBase)) as GameControlBase;
		enemyWayPointStepID = 0;
		curWayPoint = EnemyWayPoint.Find(enemyWayPointID, 0);
		transform.position = getWayPointPosition(curWayPoint);
		preStatus = -1;
		preAction = -1;
	}

	public virtual void Update() { }
	public virtual void OnDestroy() { }
	public virtual void Main() { }
	public virtual void resetActionData() { }
	public virtual void resetALL() { resetActionData(); }
	public virtual void goNext() { PickNextWaypoint(true); }
	public virtual void setPathData(int type) { }

	// True when the enemy stands at its fighting place (only those that have one answer).
	public virtual bool Stop() { return false; }

	public virtual void Pause() { isPaused = true; }
	public virtual void Resume() { isPaused = false; }

	protected virtual Vector3 getWayPointPosition(EnemyWayPoint waypoint)
	{
		float range = waypoint.randomRange;
		return waypoint.transform.position + new Vector3(UnityEngine.Random.Range(-range, range), waypoint.shiftHeight, UnityEngine.Random.Range(-range, range));
	}

	/// <summary>
	/// Takes the route's next step. isForward: the enemy faces where it goes and moves with its forward
	/// action; otherwise it keeps facing the player (backing away, or charging at it).
	/// </summary>
	public virtual void PickNextWaypoint(bool isForward)
	{
		EnemyWayPoint next = EnemyWayPoint.FindNext(enemyWayPointID, enemyWayPointStepID);
		enemyWayPointStepID = next.stepID;
		waypointPosition = getWayPointPosition(next);
		isFaceMove = isForward;
		if (isForward)
			aiAnimation.setMoveAction((int)temp_data[1]);
		bool toPlayer = Vector3.Dot(waypointPosition - transform.position, target.position - transform.position) >= 0;
		aiAnimation.setDirection((isForward || toPlayer) ? AIAnimation_Base.DIRECTION_FORWARD : AIAnimation_Base.DIRECTION_BACKWARD);
	}

	// Moves on the ground toward the waypoint; true once there.
	public virtual bool doMove(float speed)
	{
		Vector3 goal = waypointPosition;
		goal.y = transform.position.y;
		return moveTo(goal, speed);
	}

	public virtual bool do3DMove(float speed)
	{
		return moveTo(waypointPosition, speed);
	}

	public virtual bool GetUpMove(float speed) { return do3DMove(speed); }
	public virtual bool GetDownMove(float speed) { return do3DMove(speed); }

	protected virtual bool moveTo(Vector3 goal, float speed)
	{
		Vector3 offset = goal - transform.position;
		if (offset.magnitude <= minumumStopRange)
			return true;
		RotateTowards(isFaceMove ? goal : target.position);
		string state = aiAnimation.getState(aiAnimation.getMoveAction());
		if (!animation.IsPlaying(state))
			animation.CrossFade(state, AIAnimation_Base.crossFadeTime);
		transform.position += offset.normalized * Mathf.Min(speed * Time.deltaTime, offset.magnitude);
		return false;
	}

	// Turns about the vertical axis toward a point.
	public virtual void RotateTowards(Vector3 position)
	{
		Vector3 direction = position - transform.position;
		direction.y = 0;
		if (direction.magnitude < 0.1f)
			return;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
	}

	public virtual void setFlashTime(float time)
	{
		if (!isflashable || time <= 0)
			return;
		// A new stun lets the AI save the state it breaks into.
		if (!isFlashed)
		{
			preStatus = -1;
			preAction = -1;
		}
		flashTime = Mathf.Max(flashTime, Mathf.Max(flashedTimeMin, time - flashedTimeReduction * flashCount));
		++flashCount;
		isFlashed = true;
		isFlashedReset = true;
	}

	// Counts the stun down; the AI puts back its saved state once isFlashed is false.
	public virtual void updateFlashStatus()
	{
		flashTime -= Time.deltaTime;
		if (flashTime <= 0)
		{
			flashTime = 0;
			isFlashed = false;
		}
	}
}
