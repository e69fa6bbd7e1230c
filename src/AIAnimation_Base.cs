using System;
using UnityEngine;

/// <summary>
/// Maps an enemy AI's action ids to the states of the enemy's Animation and keeps what the AI asks
/// about them: the action last played (getState records it), the clip used while moving, and the
/// moving direction (forward, or backward while facing the player), which fixDirection locks while
/// the enemy stands and fights. A backward move plays the move state's "_back" state when the model
/// has one.
/// </summary>
[Serializable]
public class AIAnimation_Base
{
	public static float animationSpeed = 1f;
	public static float crossFadeTime = 0.3f;
	public static int DIRECTION_FORWARD = 0;
	public static int DIRECTION_BACKWARD = 1;

	protected Animation animation;
	protected string[] stateNames;
	protected int flashedAction;
	protected int flashResumeAction;
	protected int currentAction = -1;
	protected int moveAction;
	protected int direction;
	protected bool isFixDirection;

	public AIAnimation_Base(Animation animation, string[] stateNames, int flashedAction, int flashResumeAction)
	{
		this.animation = animation;
		this.stateNames = stateNames;
		this.flashedAction = flashedAction;
		this.flashResumeAction = flashResumeAction;
	}

	public virtual string getState(int action)
	{
		currentAction = action;
		string state = stateNames[action];
		if (action == moveAction && direction == DIRECTION_BACKWARD && animation[state + "_back"] != null)
			state += "_back";
		animation[state].speed = animationSpeed;
		return state;
	}

	public virtual float getLength(int action)
	{
		return animation[stateNames[action]].length / animationSpeed;
	}

	public virtual int getDirection() { return direction; }

	public virtual void setDirection(int dir)
	{
		if (!isFixDirection) direction = dir;
	}

	public virtual void fixDirection(bool isFix) { isFixDirection = isFix; }
	public virtual int getCurrentAction() { return currentAction; }
	public virtual int getFlashedAction() { return flashedAction; }
	public virtual int getFlashResumeAction() { return flashResumeAction; }
	public virtual int getMoveAction() { return moveAction; }
	public virtual void setMoveAction(int action) { moveAction = action; }
}
