using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class EnemyAI_UP : EnemyAI_Base
{
	/// <summary>
	/// Indexes into temp_data, the float copy of AI_Data; every slot holds a float, so action ids
	/// and counts are cast back to int where used.
	/// </summary>
	public static int ITEM_ID_START_ACTION = 0;         /*[AI_Param_Constant(1,"start AI with this action",0,&DATA_TYPE_ANIMATION_ACTION,true)]*/
	public static int ITEM_ID_FORWARD_ACTION = 1;       /*[AI_Param_Constant(2,"this action while moving forward",0,&DATA_TYPE_ANIMATION_ACTION,true)]*/
	public static int ITEM_ID_FORWARD_SPEED = 2;        /*[AI_Param_Constant(3,"move forward speed",5.0,&DATA_TYPE_Float,true)]*/
	public static int ITEM_ID_ATTACK_WAIT_TIME = 3;     /*[AI_Param_Constant(4,"until this time to attack",1,&DATA_TYPE_Float,true)]*/
	public static int ITEM_ID_ATTACK_PERIOD = 4;        /*[AI_Param_Constant(5,"finish this attack need time",1,&DATA_TYPE_Float,true)]*/
	public static int ITEM_ID_ATTACK_COUNT = 5;         /*[AI_Param_Constant(6,"attack #n times",1,&DATA_TYPE_Integer,true)]*/
	public static int ITEM_ID_BACKWARD_ACTION = 6;      /*[AI_Param_Constant(7,"this action while moving backward",0,&DATA_TYPE_ANIMATION_ACTION,true)]*/
	public static int ITEM_ID_BACKWARD_SPEED = 7;       /*[AI_Param_Constant(8,"move backward speed",5.0,&DATA_TYPE_Float,true)]*/


	/// <summary>
	/// State machine order: INIT, FORWARD (rise), WAIT_ATTACK, ATTACK, BACKWARD (sink), RUNAWAY
	/// (removal). FLASH is entered only from WAIT_ATTACK or ATTACK.
	/// </summary>
	private static int AI_STATUS_INIT = 0;
	private static int AI_STATUS_FORWARD = 1;
	private static int AI_STATUS_WAIT_ATTACK = 2;
	private static int AI_STATUS_ATTACK = 3;
	private static int AI_STATUS_BACKWARD = 4;
	private static int AI_STATUS_RUNAWAY = 5;
	private static int AI_STATUS_FLASH = 6;


	/// <summary>
	/// Step cursor shared by the wait and attack sequences: action_index picks the entry,
	/// action_status is 0 to start it and 1 to watch it, action_time counts time inside the entry
	/// and action_totaltime counts time for the whole state.
	/// </summary>
	private int action_index;
	private int action_status;
	private float action_time;
	private float action_totaltime;

	private int ai_status = AI_STATUS_INIT;
	
	/// <summary>
	/// Grows by one per finished attack period and per flash during ATTACK; once it reaches
	/// ITEM_ID_ATTACK_COUNT the enemy sinks away.
	/// </summary>
	private int attackCount = 0;
	/// <summary>
	/// Makes the hit fire once per attack entry, and is cleared when the entry ends or the period
	/// restarts.
	/// </summary>
	private bool attackHandler = false;
	private float attackTime = 0.5f;
	private bool isInitDirection = false;

	//EnemyAI_UP can have extra script
	private EnemyExtraDoing EEDScript;
	private EnemyDoing EDScript;

	private float moveCnt = 0;
	/// <summary>
	/// Ground point that the horizontal lerp starts from; taken when moveCnt is 0.
	/// </summary>
	private Vector3 savePos;
	

    /////////////////////////////////////////////
	//start point and logic update point
	public override void Start()
	{
		//call Prarent start() to load setting
		base.Start();

		//convert data type to builtin type, to speed-up the run time response speed.
        temp_data = (float[])AI_Data.ToBuiltin(typeof(float));

		//clear character move, start at init point
		transform.position = curWayPoint.transform.position;
		
		// Gives the lerp a start point before the first move frame.
		savePos = transform.position;
		
		EEDScript = GetComponent("EnemyExtraDoing") as EnemyExtraDoing;
		EDScript = GetComponent("EnemyDoing") as EnemyDoing;
	}
	
	
	public override void resetActionData()
	{
		action_index = 0;
		action_status = 0;
		action_time = 0;
		action_totaltime = 0;
	}

	//per frame character AI logic update, need to check parent class use the same parameter name
	public override void Update()
	{
		//deal pause first
		if (isPaused)
            return;

		//check flashed
		if (isFlashed)
			updateFlashStatus();

		// Each branch handles only its own state in one frame, so a change of state takes effect
		// on the next Update.
		if (ai_status == AI_STATUS_INIT)  //init
		{
			//start the init action
			animation.Play(aiAnimation.getState((int)temp_data[ITEM_ID_START_ACTION]));
			
			ai_status = AI_STATUS_FORWARD;
			
			//set way point as next one
			//  init=true: because we need to set forward as next way, and is false first time, we also need to set false.
			PickNextWaypoint(true);
		}
		else if (ai_status == AI_STATUS_FORWARD)  //move forward
		{
			// Arrival is decided by height alone; X and Z are snapped in GetUpMove when that
			// happens.
			if (GetUpMove(temp_data[ITEM_ID_FORWARD_SPEED]) == true)
			{
				ai_status = AI_STATUS_WAIT_ATTACK;
				aiAnimation.fixDirection(true);

				resetActionData();
			}

			//init the extra script one time
			if (isInitDirection == false)
			{
				isInitDirection = true;

				if (EEDScript != null)
				{
					EEDScript.SetDirection(aiAnimation.getDirection());
					EEDScript.AddDummyObject();
					EEDScript.SetTarget(target);
				}
			}
		}
		else if (ai_status == AI_STATUS_WAIT_ATTACK) //wait attack
		{
			// Keeps the enemy facing the player during the whole wait, including the frames that
			// switch to ATTACK.
			RotateTowards(target.position);  //force point character to target
		
			//check time to attack or not
			if (action_totaltime >= temp_data[ITEM_ID_ATTACK_WAIT_TIME])
			{
				resetActionData();
				 
				ai_status = AI_STATUS_ATTACK;
			}
			else
			{
				action_time +=  Time.deltaTime;
				action_totaltime +=  Time.deltaTime;
				
				//check all waiting action done
				if (action_index < AI_Attack_Wait_Action.length)
				{
					switch(action_status)
					{
					
						//start action
						case 0:
							//convert to built-in type to speed-up
							tempArray = (Array)AI_Attack_Wait_Action[action_index];
							temp_wait_action = (float[])tempArray.ToBuiltin(typeof(float));
							
							// Entry layout: [0] action id, [1] cross-fade time, also the repeat
							// length when [2] is 1, [2] repeat flag. A value of 0 or less in [1]
							// uses the default fade.
							if (temp_wait_action[1] > 0)
								animation.CrossFade(aiAnimation.getState((int)temp_wait_action[0]), temp_wait_action[1]);
							else
								animation.CrossFade(aiAnimation.getState((int)temp_wait_action[0]));
							
							action_status++;
							
							break;	
							
						//check status is ending or not, if is ending do next action
						case 1:
							//if repeat animation until time
							if (temp_wait_action[2] == 1 && action_time <= temp_wait_action[1] / AIAnimation_Base.animationSpeed)
							{
								// Rewinding holds the clip on its start pose until action_time
								// passes [1]/animationSpeed. For example, [1]=2 at speed 2 holds
								// it for 1 second.
								animation[aiAnimation.getState((int)temp_wait_action[0])].time = 0;
							}
							else if (action_time >= aiAnimation.getLength((int)temp_wait_action[0])) //time ending
							{
								action_index++;
								action_status = 0;
								action_time = 0;
							}
															
							break;

					}
				}
			}
		}
		else if (ai_status == AI_STATUS_ATTACK)  //attack and keep attack time
		{
			// temp_data is float, so a count of 3 allows attackCount values 0, 1 and 2, which is
			// three periods.
			if (attackCount < temp_data[ITEM_ID_ATTACK_COUNT])
			{
				// The period restarts the attack sequence from entry 0 even if not every entry has
				// played yet.
				if (action_totaltime >= temp_data[ITEM_ID_ATTACK_PERIOD])
				{
					attackHandler = false;
					resetActionData();

					attackCount  = attackCount + 1;
				}
				else
				{
					action_time +=  Time.deltaTime;
					action_totaltime +=  Time.deltaTime;
					
					//check all attack action done
					if (action_index < AI_Attack_Action.length)
					{
						switch(action_status)
						{
						
							//start action
							case 0:
								//convert to built-in type to speed-up
								tempArray = (Array)AI_Attack_Action[action_index];
								temp_attack_action = (float[])tempArray.ToBuiltin(typeof(float));
								
								//if next attack animation time is too short need use QueueMode.PlayNow 
								if (aiAnimation.getLength((int)temp_attack_action[0]) < temp_data[ITEM_ID_ATTACK_PERIOD] || 
								    action_index > 0 && last_action == temp_attack_action[0])
									animation.CrossFadeQueued(aiAnimation.getState((int)temp_attack_action[0]), 
								                              temp_attack_action[1],
								                              QueueMode.PlayNow);
								else
									animation.CrossFade(aiAnimation.getState((int)temp_attack_action[0]), temp_attack_action[1]);
								
								last_action = (int)temp_attack_action[0];
								
								action_status++;
								
								//check is attack, when start attack
								if (temp_attack_action[0] == AIAnimation_Forward.ANIMATION_ATTACK &&
								    EEDScript != null)
								{
									EEDScript.AddDummyObject();
									EEDScript.DelShellsObject();
								}
								
								break;
								
							//check status is ending or not, if is ending do next action
							case 1:

								//if repeat animation until time
								if (temp_attack_action[2] == 1 && action_time <= temp_attack_action[1]/ AIAnimation_Base.animationSpeed)
								{
									animation[aiAnimation.getState((int)temp_attack_action[0])].time = 0;
								}
								else if (temp_attack_action[0] == AIAnimation_Forward.ANIMATION_ATTACK  &&
										attackHandler == false 
								        && action_time >= temp_attack_action[3]) //do attack
									{
										attackHandler = true;

										if (EEDScript != null)
										{
											EEDScript.SetWeaponsKind((int)temp_attack_action[4]);
											EEDScript.Attack(0);
										}

										//damage
										if (temp_attack_action[5] == 1)
							            	gameControl.applyDamage(EDScript.GetWeaponDamage());
									}
									else if (action_time >= aiAnimation.getLength((int)temp_attack_action[0])) //time ending
									{
										//after reload weapon, need to load new one
										if (temp_attack_action[0] == AIAnimation_Forward.ANIMATION_RELOAD &&
									    	EEDScript != null)
											EEDScript.AddDummyObject();

										action_index ++;
										action_status = 0;
										action_time = 0; 
										attackHandler = false;
									
									}
									
								break;
						}
					}
				}
			}
			else
			{
				// Switching to false frees the facing, and the next waypoint is the point the
				// enemy sinks back to.
				ai_status = AI_STATUS_BACKWARD;
				aiAnimation.fixDirection(false);

            	//set way point as backward point
				PickNextWaypoint(false);
			}
		}
		else if (ai_status == AI_STATUS_BACKWARD) //move backward
		{
			if (GetDownMove(temp_data[ITEM_ID_BACKWARD_SPEED]) == true)
				ai_status = AI_STATUS_RUNAWAY;
		}
		else if (ai_status == AI_STATUS_RUNAWAY) //move backward
		{
			//check dead or not!!
			if (EDScript.GetHP() < 0)
			{
				if (Debug.isDebugBuild)
			    	Debug.Log(gameObject.name+"EnemyAI_HP AI_STATUS_RUNAWAY HP < 0 ");
			}
			else
			{
				EDScript.SetHP(-1);	

				gameControl.eraseEnemy(this.gameObject);
				Object.Destroy(this.gameObject);
			}
		}
		else if (ai_status == AI_STATUS_FLASH) //flashed
		{
			//get passce flash time?
			if (aiAnimation.getCurrentAction() == aiAnimation.getFlashedAction() &&
			    flashTime < 1.0f)
				animation.CrossFade(aiAnimation.getState(aiAnimation.getFlashResumeAction()));
		}
	
	}	


	//go up move, for init action
	public override bool GetUpMove(float speed)
	{
		// Rises on Y at speed units per second and clamps at the waypoint height. At the same time
		// X and Z lerp from savePos with moveCnt, which is elapsed seconds, so the ground path
		// takes about 1 second. If the rise ends first, X and Z snap to the waypoint.
		Vector3 pos;

		//Move
		if (transform.position.y < waypointPosition.y)
		{
			pos = transform.position;
			pos.y = transform.position.y + (speed*Time.deltaTime);
			transform.position = pos;
			
			if (transform.position.y >= waypointPosition.y)
			{
				pos = transform.position;
				pos.y = waypointPosition.y;
				transform.position = pos;
			}
		}
		
		//if waypoint depend on height, change both Z and X
		if ( moveCnt == 0)
			savePos = transform.position;
		
		pos = transform.position;
		pos.x = Mathf.Lerp(savePos.x, waypointPosition.x, moveCnt);
		pos.z = Mathf.Lerp(savePos.z, waypointPosition.z, moveCnt);
		transform.position = pos;

		moveCnt = moveCnt + Time.deltaTime;
		
		
		//check arrived way point
		if (transform.position.y >= waypointPosition.y)
		{
			moveCnt = 0;
			transform.position = waypointPosition;
			
			return true;
		}
		else
			return false;
	}

	//go down move, for runaway
	public override bool GetDownMove(float speed)
	{
		// Mirror of GetUpMove that sinks down to the waypoint height.
		Vector3 pos;

		//Move
		if (transform.position.y > waypointPosition.y)
		{
			pos = transform.position;
			pos.y = transform.position.y - (speed*Time.deltaTime);
			transform.position = pos;
			
			if (transform.position.y <= waypointPosition.y)
			{
				pos = transform.position;
				pos.y = waypointPosition.y;
				transform.position = pos;
			}
		}
		
		
		//if waypoint depend on height, change both Z and X
		if ( moveCnt == 0)
			savePos = transform.position;
		
		pos = transform.position;
		pos.x = Mathf.Lerp(savePos.x, waypointPosition.x, moveCnt);
		pos.z = Mathf.Lerp(savePos.z, waypointPosition.z, moveCnt);
		transform.position = pos;

		moveCnt = moveCnt + Time.deltaTime;
		
		
		//check arrived way point
		if (transform.position.y <= waypointPosition.y)
		{
			moveCnt = 0;
			transform.position = waypointPosition;
			
			return true;
		}
		else
			return false;
	}

	//force to flashed,  (override for enemy no flashed issue)
    public override void setFlashTime(float time)
	{
		base.setFlashTime(time);
	
	}


	//update flashed status - for each enemy need override
	public override void updateFlashStatus()
	{
		base.updateFlashStatus();
		
		// preStatus equal to -1 means no flash is in progress; the saved state and action are
		// restored once the base clears isFlashed.
		if (isFlashed)
		{
			//for attack wait or attack do flash
			if (preStatus == -1  &&
			    (ai_status == AI_STATUS_WAIT_ATTACK || 
			     ai_status == AI_STATUS_ATTACK) )
			{
				if (preStatus == -1)
					preStatus = ai_status;
				
				if (preAction == -1)
					preAction = aiAnimation.getCurrentAction();
				
				//stop attack and force reset action
				if (ai_status == AI_STATUS_ATTACK)
				{
					// A flash during an attack uses up that attack and stops any bullet in flight.
					attackHandler = false;
					resetActionData();
					attackCount  = attackCount + 1;
					
					if (EEDScript != null)
						EEDScript.StopBulletPath();
				}
				
				ai_status = AI_STATUS_FLASH;
			}
		
			
			//check reset or not
			if (preStatus != -1 && isFlashedReset )
	        {
	            isFlashedReset = false;
				animation.CrossFade(aiAnimation.getState(aiAnimation.getFlashedAction()));
	        }
		}
		else
		{
			//current status is not flash, recover?
			if (preStatus != -1)
				ai_status = preStatus;
			
			if (preAction != -1)
				animation.CrossFade(aiAnimation.getState(preAction));
		}
		
	}


	//stop in wait attack? return true for stop
    public override bool Stop()
	{
	
		//stop in wait attack or attack
		if (ai_status == AI_STATUS_WAIT_ATTACK || ai_status == AI_STATUS_ATTACK)
		{
		
			// Restarts the wait timer, so the enemy holds and then attacks again.
			// From an attack the wait's actions start over at its first entry.
			if (ai_status == AI_STATUS_ATTACK) resetActionData();
			ai_status = AI_STATUS_WAIT_ATTACK;
			action_totaltime = 0;
			
			return true;
		}
	
		return false;
	}
	

	
	public override void Main()
	{
	
	}
}
