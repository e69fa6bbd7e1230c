using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class EnemyAI_Zombie : EnemyAI_Base
{
	/// <summary>
	/// Slot layout differs from EnemyAI_UP: slot 4 is the run clip and slot 6 is the period, and
	/// there is no attack count.
	/// </summary>
	public static int ITEM_ID_START_ACTION = 0;         /*[AI_Param_Constant(1,"start AI with this action",0,&DATA_TYPE_ANIMATION_ACTION,true)]*/
	public static int ITEM_ID_FORWARD_ACTION = 1;       /*[AI_Param_Constant(2,"this action while moving forward(walk)",0,&DATA_TYPE_ANIMATION_ACTION,true)]*/
	public static int ITEM_ID_FORWARD_SPEED = 2;        /*[AI_Param_Constant(3,"move forward speed",5.0,&DATA_TYPE_Float,true)]*/
	public static int ITEM_ID_ATTACK_WAIT_TIME = 3;     /*[AI_Param_Constant(4,"until this time to attack",1,&DATA_TYPE_Float,true)]*/
	public static int ITEM_ID_ATTACK_RUN_ACTION = 4;    /*[AI_Param_Constant(5,"this action while move to play",0,&DATA_TYPE_ANIMATION_ACTION,true)]*/
	public static int ITEM_ID_ATTACK_RUN_SPEED = 5;     /*[AI_Param_Constant(6,"speedup to hit target",5.0,&DATA_TYPE_Float,true)]*/
	public static int ITEM_ID_ATTACK_PERIOD = 6;        /*[AI_Param_Constant(7,"finish this attack need time",1,&DATA_TYPE_Float,true)]*/


	private static int AI_STATUS_INIT = 0;
	private static int AI_STATUS_FORWARD = 1;
	private static int AI_STATUS_WAIT_ATTACK = 2;
	/// <summary>
	/// Order: INIT, FORWARD (walk to waypoint), WAIT_ATTACK, FORWARD_SPEEDUP (charge at the
	/// player), ATTACK. ATTACK then repeats with no exit.
	/// </summary>
	private static int AI_STATUS_FORWARD_SPEEDUP = 3;
	private static int AI_STATUS_ATTACK = 4;
	private static int AI_STATUS_FLASH = 5;


	private int action_index;
	private int action_status;
	private float action_time;
	private float action_totaltime;

	private int ai_status = AI_STATUS_INIT;
	
	private int attackCount = 0;
	private bool attackHandler = false;
	private float attackTime = 0.5f;
	private bool isInitDirection = false;


	//EnemyAI_Zombie can have extra script
	private EnemyExtraDoing EEDScript;
	private EnemyDoing EDScript;
	private Transform myTransform;

    /////////////////////////////////////////////
	//start point and logic update point
	public override void Start()
	{
		//call Prarent start() to load setting
		base.Start();

        //convert data type to builtin type, to speed-up the run time response speed.
        temp_data = (float[])AI_Data.ToBuiltin(typeof(float));
        
        //zombie move toward target, need increase stop range
        minumumStopRange = 0.8f;
        
		EEDScript = GetComponent("EnemyExtraDoing") as EnemyExtraDoing;
		EDScript = GetComponent("EnemyDoing") as EnemyDoing;
		
		myTransform = transform;
		
		//for for waypoint issue, so we force add height
		if (myTransform.position.y < 0)
		{
			
			Vector3 pos = myTransform.position;
			pos.y = 1;
			myTransform.position = pos;
		}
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

		//get dirty fix, -10 character drop
		if (myTransform.position.y < -10)
		{
			if (Debug.isDebugBuild)
			    Debug.Log(this.name+"EnemyAI_Zombie drop!");

			EDScript.SetHP(-1);	
	
			gameControl.eraseEnemy(this.gameObject);
			Object.Destroy(this.gameObject);
			
			return;
		}			

		//check flashed
		if (isFlashed)
			updateFlashStatus();

		if (ai_status == AI_STATUS_INIT)  //init
		{
			//start the init action
			animation.Play(aiAnimation.getState((int)temp_data[ITEM_ID_START_ACTION]));
			
			ai_status = AI_STATUS_FORWARD;
			
			//set way point as next one
			//  init=true: because we need to set forward as next way, and is false first time, we also need to set false.
			PickNextWaypoint(true);
			
			//set zombie run move
			aiAnimation.setMoveAction((int)temp_data[ITEM_ID_FORWARD_ACTION]);
		}
		else if (ai_status == AI_STATUS_FORWARD)  //move forward, ux: for enemy 1                        
		{
			//move to way point position
			if (doMove(temp_data[ITEM_ID_FORWARD_SPEED]) == true)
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
					EEDScript.AddDummyObject();
			}
		}
		else if (ai_status == AI_STATUS_WAIT_ATTACK) //wait attack
		{
			RotateTowards(target.position);   //force point character to target
		
			//check time to attack or not
			if (action_totaltime >= temp_data[ITEM_ID_ATTACK_WAIT_TIME])
			{
				resetActionData();
				 
				ai_status = AI_STATUS_FORWARD_SPEEDUP;
				
				//set way point as next one
				//  init:=false because we need to targer, the direction is target
				PickNextWaypoint(false);
				
			
				//set attack run move
				aiAnimation.setMoveAction((int)temp_data[ITEM_ID_ATTACK_RUN_ACTION]);

			}
			else
			{

				action_time += Time.deltaTime;
				action_totaltime += Time.deltaTime;
				
				//check all waiting action done
				if (action_index < AI_Attack_Wait_Action.length)
				{
					switch(action_status)
					{
					
						//start action
						case 0:
							//curInteger convert to built-in type to speed-up
							tempArray = (Array)AI_Attack_Wait_Action[action_index];
							temp_wait_action = (float[])tempArray.ToBuiltin(typeof(float));
							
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
		else if (ai_status == AI_STATUS_FORWARD_SPEEDUP) //wait attack
		{
			//move to way point position
			if (doMove(temp_data[ITEM_ID_ATTACK_RUN_SPEED]) == true)
				ai_status = AI_STATUS_ATTACK;
		}
		else if (ai_status == AI_STATUS_ATTACK)  //attack and keep attack time
		{
			// attackCount is never checked here, so attack periods repeat for as long as the
			// zombie exists.
			if (action_totaltime >= temp_data[ITEM_ID_ATTACK_PERIOD])
			{
				attackHandler = false;
				resetActionData();

				attackCount = attackCount + 1;
				
			}
			else
			{

				action_time +=  Time.deltaTime;
				action_totaltime += Time.deltaTime;
				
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
							
							//if next attack animation time is too short need use forst queue mode
							if (aiAnimation.getLength((int)temp_attack_action[0]) < temp_data[ITEM_ID_ATTACK_PERIOD] || 
							    (action_index > 0 && last_action == temp_attack_action[0]))
								animation.CrossFadeQueued(aiAnimation.getState((int)temp_attack_action[0]), 
							                              temp_attack_action[1],
							                              QueueMode.PlayNow);
							else
								animation.CrossFade(aiAnimation.getState((int)temp_attack_action[0]), temp_attack_action[1]);
							
							last_action = (int)temp_attack_action[0];

							action_status++;
							break;
							
						//check status is ending or not, if is ending do next action
						case 1:

							//if repeat animation until time
							if (temp_attack_action[2] == 1 && action_time <= temp_attack_action[1]/ AIAnimation_Base.animationSpeed)
							{
								animation[aiAnimation.getState((int)temp_attack_action[0])].time = 0;
							}
							else if (temp_attack_action[0] == AIAnimation_Forward.ANIMATION_ATTACK &&
							         attackHandler == false && action_time >= temp_attack_action[3]) //do attack
							{
								attackHandler = true;

								//if sound enable, fire bullet
								if (temp_attack_action[5] == 1)
								{
									gameControl.applyDamage(EDScript.GetWeaponDamage());
									if (EEDScript != null)
										EEDScript.PlayFireSound();
								}
							}
							else if (action_time >= aiAnimation.getLength((int)temp_attack_action[0])) //time ending
							{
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
		else if (ai_status == AI_STATUS_FLASH) //flashed
		{
			//get passce flash time?
			if (aiAnimation.getCurrentAction() == aiAnimation.getFlashedAction() &&
			    flashTime < 1.0f)
				animation.CrossFade(aiAnimation.getState(aiAnimation.getFlashResumeAction()));
		}
		
	
	}	

	public override void setFlashTime(float time)
	{
		base.setFlashTime(time);
	
	}
	
	//update flashed status - for each enemy need override
	public override void updateFlashStatus()
	{
		base.updateFlashStatus();
		
		if (isFlashed)
		{
			//for attack wait or attack do flash
			if (preStatus == -1 &&
			     (ai_status == AI_STATUS_WAIT_ATTACK || 
			     ai_status == AI_STATUS_FORWARD_SPEEDUP) )
			{
				if (preStatus == -1)
					preStatus = ai_status;
				
				if (preAction == -1)
					preAction = aiAnimation.getCurrentAction();
				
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
		
			// A stop during the charge returns false and the run goes on.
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
