/*
 * Runs a boss enemy as a per-frame state machine in Update: it plays a start animation, walks to a
 * waypoint, plays a queue of waiting animations and runs a set number of timed attack cycles. It
 * then either moves on to the next waypoint through goNext or, once its move count is used up,
 * walks back out and removes itself. Tuning numbers come from temp_data, indexed by the ITEM_ID
 * constants. Each waiting or attack step is a float array taken from AI_Attack_Wait_Action or
 * AI_Attack_Action, tracked by action_* fields that resetActionData clears between phases, while
 * updateFlashStatus can park the machine in AI_STATUS_FLASH and later restore it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class EnemyAI_Boss : EnemyAI_Base
{
    /// <summary>
    /// Positions in temp_data; Update and goNext read each tuning value as temp_data[ITEM_ID_...],
    /// so the order of AI_Data must match these numbers. ITEM_ID_START_ACTION keeps the default 0.
    /// </summary>
    public static int ITEM_ID_START_ACTION;

    public static int ITEM_ID_FORWARD_ACTION = 1;

    public static int ITEM_ID_FORWARD_SPEED = 2;

    public static int ITEM_ID_ATTACK_WAIT_TIME = 3;

    public static int ITEM_ID_ATTACK_PERIOD = 4;

    public static int ITEM_ID_ATTACK_COUNT = 5;

    public static int ITEM_ID_BACKWARD_ACTION = 6;

    public static int ITEM_ID_BACKWARD_SPEED = 7;

    public static int ITEM_ID_MOVEING_COUNT = 8;

    public static int ITEM_ID_INTERRUPT_ACTION = 9;

    /// <summary>
    /// States of the machine in Update; AI_STATUS_INIT is 0, so a new instance starts there. The
    /// values must stay distinct because each frame runs at most one matching branch of the if-else
    /// chain.
    /// </summary>
    private static int AI_STATUS_INIT;

    private static int AI_STATUS_FORWARD = 1;

    private static int AI_STATUS_WAIT_ATTACK = 2;

    private static int AI_STATUS_ATTACK = 3;

    private static int AI_STATUS_INTERRUPT = 4;

    private static int AI_STATUS_BACKWARD = 5;

    private static int AI_STATUS_RUNAWAY = 6;

    private static int AI_STATUS_FLASH = 7;

    /// <summary>
    /// Step cursor shared by the waiting and attack phases: action_index picks the entry,
    /// action_status is 0 before the entry's animation starts and 1 while it runs, action_time
    /// counts seconds within the entry and action_totaltime counts seconds within the whole phase
    /// or attack cycle.
    /// </summary>
    private int action_index;

    private int action_status;

    private float action_time;

    private float action_totaltime;

    private int moving_count;

    /// <summary>
    /// Waypoint step recorded when the route wraps back to step 0 in goNext; it becomes the step
    /// used for the exit leg once the move count is exceeded.
    /// </summary>
    private int exit_id;

    private int ai_status;

    /// <summary>
    /// Counts finished attack cycles at the current stop; compared with
    /// temp_data[ITEM_ID_ATTACK_COUNT] to decide when goNext runs.
    /// </summary>
    private int attackCount;

    /// <summary>
    /// Makes the hit of an attack entry fire only once; cleared when the entry or the cycle ends.
    /// </summary>
    private bool attackHandler;

    private float attackTime;

    /// <summary>
    /// Limits the forward setup to the first frame of each leg; cleared by resetALL.
    /// </summary>
    private bool isInitDirection;

    /// <summary>
    /// Set when a weapon kind of 2 or 3 fires, allowing the interrupt check in later frames.
    /// </summary>
    private bool isCanInterrupt;

    private EnemyExtraDoing EEDScript;

    private EnemyDoing EDScript;

    public EnemyAI_Boss()
    {
        ai_status = AI_STATUS_INIT;
        attackTime = 0.5f;
    }

    public override void Start()
    {
        base.Start();
        // Converts the AI_Data array to floats once; Update indexes it with the ITEM_ID constants,
        // so it must be filled before the first Update.
        temp_data = (float[])AI_Data.ToBuiltin(typeof(float));
        EEDScript = gameObject.GetComponent("EnemyExtraDoing") as EnemyExtraDoing;
        EDScript = gameObject.GetComponent("EnemyDoing") as EnemyDoing;
        // Both components are optional here; later code checks each for null before using it.
        if (EEDScript == null || EDScript == null)
            if (Debug.isDebugBuild)
                Debug.LogError(" *EnemyExtraDoing or EnemyDoing Script is Empty !");
        // Keeps the boss at or above ground: a negative y, for example -3, is replaced by 1 while
        // x and z stay as they were.
        if (!(transform.position.y >= 0))
        {
            Vector3 position = transform.position;
            position.y = 1;
            transform.position = position;
        }
    }

    /// <summary>
    /// Rewinds the step cursor to the first entry and zeroes both timers; called when a phase
    /// starts and when each attack cycle ends, so the action list replays from its start.
    /// </summary>
    public override void resetActionData()
    {
        action_index = 0;
        action_status = 0;
        action_time = 0;
        action_totaltime = 0;
    }

    /// <summary>
    /// Also clears the per-leg flags and the attack counter, so the next forward leg reruns its
    /// setup and the next stop performs a full set of attack cycles.
    /// </summary>
    public override void resetALL()
    {
        resetActionData();
        isInitDirection = false;
        attackHandler = false;
        isCanInterrupt = false;
        attackCount = 0;
    }

    public override void Update()
    {
        // While paused nothing advances, including the timers, so paused time is not counted
        // toward waits or attacks.
        if (isPaused)
            return;
        // Flash handling runs before the state switch, so a change into or out of AI_STATUS_FLASH
        // takes effect in the same frame.
        if (isFlashed)
            updateFlashStatus();
        if (ai_status == AI_STATUS_INIT)
        {
            // Plays the start animation, picks the first waypoint and moves to the forward state
            // in the same frame; this branch runs once per instance.
            animation.Play(aiAnimation.getState(checked((int)temp_data[ITEM_ID_START_ACTION])));
            ai_status = AI_STATUS_FORWARD;
            PickNextWaypoint(true);
        }
        else if (ai_status == AI_STATUS_FORWARD)
        {
            // First frame of each forward leg: passes the facing direction and the target to
            // EEDScript and adds its dummy object, with weapon kind 4 using the arguments (false,
            // true).
            if (!isInitDirection)
            {
                isInitDirection = true;
                if (EEDScript != null)
                {
                    EEDScript.SetDirection(aiAnimation.getDirection());
                    if (EEDScript.GetWeaponsKind() == 4)
                        EEDScript.AddDummyObject(false, true);
                    else
                        EEDScript.AddDummyObject();
                    EEDScript.SetTarget(target);
                }
            }
            // When doMove reports arrival, the facing is fixed and the step cursor cleared, so the
            // waiting phase starts at its first entry with zero time.
            if (doMove(temp_data[ITEM_ID_FORWARD_SPEED]))
            {
                ai_status = AI_STATUS_WAIT_ATTACK;
                aiAnimation.fixDirection(true);
                resetActionData();
            }
        }
        else if (ai_status == AI_STATUS_WAIT_ATTACK)
        {
            RotateTowards(target.position);
            // Waiting lasts ITEM_ID_ATTACK_WAIT_TIME seconds in total however many wait entries
            // have played; with a 2 s wait and entries that finish after 1.2 s, nothing new is
            // started for the remaining 0.8 s.
            if (!(action_totaltime < temp_data[ITEM_ID_ATTACK_WAIT_TIME]))
            {
                resetActionData();
                ai_status = AI_STATUS_ATTACK;
                if (EDScript != null)
                    EDScript.resetInterruptCount();
            }
            else
            {
                action_time += Time.deltaTime;
                action_totaltime += Time.deltaTime;
                if (action_index < AI_Attack_Wait_Action.length)
                {
                    if (action_status == 0)
                    {
                        // Each wait entry is a float array: [0] animation id, [1] crossfade time,
                        // [2] a flag that holds the clip at its first frame during the fade.
                        // Entries that are not already a UnityScript Array are coerced to one
                        // first.
                        object obj = AI_Attack_Wait_Action[action_index];
                        if (!(obj is UnityScript.Lang.Array))
                            obj = RuntimeServices.Coerce(obj, typeof(UnityScript.Lang.Array));
                        tempArray = (UnityScript.Lang.Array)obj;
                        temp_wait_action = (float[])tempArray.ToBuiltin(typeof(float));
                        // A fade time of zero or less uses CrossFade's default fade length.
                        if (!(temp_wait_action[1] <= 0))
                            animation.CrossFade(aiAnimation.getState(checked((int)temp_wait_action[0])), temp_wait_action[1]);
                        else
                            animation.CrossFade(aiAnimation.getState(checked((int)temp_wait_action[0])));
                        action_status = checked(action_status + 1);
                    }
                    else if (action_status == 1)
                    {
                        // With the hold flag set, the clip is pinned at time 0 until the fade time
                        // divided by the global animation speed has passed, e.g. fade 0.3 at speed
                        // 1.5 holds for 0.2 s; after that the entry ends once action_time reaches
                        // the clip length.
                        if (temp_wait_action[2] == 1 && !(action_time > temp_wait_action[1] / AIAnimation_Base.animationSpeed))
                            animation[aiAnimation.getState(checked((int)temp_wait_action[0]))].time = 0;
                        else if (!(action_time < aiAnimation.getLength(checked((int)temp_wait_action[0]))))
                        {
                            action_index = checked(action_index + 1);
                            action_status = 0;
                            action_time = 0;
                        }
                    }
                }
            }
        }
        else if (ai_status == AI_STATUS_ATTACK)
            if (!(attackCount >= temp_data[ITEM_ID_ATTACK_COUNT]))
            {
                // An attack cycle lasts ITEM_ID_ATTACK_PERIOD seconds of action_totaltime; when it
                // ends the cursor rewinds and attackCount rises, so with count 3 and period 2 the
                // boss attacks for about 6 s before goNext. Entries still unfinished when the
                // period runs out are cut off.
                if (!(action_totaltime < temp_data[ITEM_ID_ATTACK_PERIOD]))
                {
                    attackHandler = false;
                    resetActionData();
                    attackCount = checked(attackCount + 1);
                }
                else
                {
                    action_time += Time.deltaTime;
                    action_totaltime += Time.deltaTime;
                    if (action_index < AI_Attack_Action.length)
                    {
                        if (action_status == 0)
                        {
                            // Attack entries extend the wait layout with [3] hit time in seconds,
                            // [4] weapon kind and [5] a flag that applies weapon damage through
                            // gameControl.
                            object obj2 = AI_Attack_Action[action_index];
                            if (!(obj2 is UnityScript.Lang.Array))
                                obj2 = RuntimeServices.Coerce(obj2, typeof(UnityScript.Lang.Array));
                            tempArray = (UnityScript.Lang.Array)obj2;
                            temp_attack_action = (float[])tempArray.ToBuiltin(typeof(float));
                            // CrossFadeQueued with PlayNow starts a copy of the animation state,
                            // so a clip that repeats the previous entry, or one at least as long
                            // as the attack period, restarts from its beginning instead of
                            // continuing the state already playing.
                            if (aiAnimation.getLength(checked((int)temp_attack_action[0])) >= temp_data[ITEM_ID_ATTACK_PERIOD] ||
                                (action_index > 0 && last_action == temp_attack_action[0]))
                                animation.CrossFadeQueued(aiAnimation.getState(checked((int)temp_attack_action[0])), temp_attack_action[1],
                                                          QueueMode.PlayNow);
                            else
                                animation.CrossFade(aiAnimation.getState(checked((int)temp_attack_action[0])), temp_attack_action[1]);
                            last_action = checked((int)temp_attack_action[0]);
                            action_status = checked(action_status + 1);
                            // Starting an attack-animation entry refreshes the dummy object with
                            // the same weapon kind 4 rule as the forward setup and calls
                            // DelShellsObject.
                            if (temp_attack_action[0] == AIAnimation_Forward.ANIMATION_ATTACK && EEDScript != null)
                            {
                                if (EEDScript.GetWeaponsKind() == 4)
                                    EEDScript.AddDummyObject(false, true);
                                else
                                    EEDScript.AddDummyObject();
                                EEDScript.DelShellsObject();
                            }
                        }
                        else if (action_status == 1)
                        {
                            if (temp_attack_action[2] == 1 && !(action_time > temp_attack_action[1] / AIAnimation_Base.animationSpeed))
                                animation[aiAnimation.getState(checked((int)temp_attack_action[0]))].time = 0;
                            else if (temp_attack_action[0] == AIAnimation_Forward.ANIMATION_ATTACK && !attackHandler && !(action_time < temp_attack_action[3]))
                            {
                                attackHandler = true;
                                if (EEDScript != null)
                                {
                                    EEDScript.SetWeaponsKind(checked((int)temp_attack_action[4]));
                                    EEDScript.Attack(temp_attack_action[4] == 2 ? 0 : 1);
                                    if (temp_attack_action[4] == 2 || temp_attack_action[4] == 3)
                                        isCanInterrupt = true;
                                }
                                if (temp_attack_action[5] == 1 && EDScript != null)
                                    gameControl.applyDamage(EDScript.GetWeaponDamage());
                            }
                            else
                            {
                                // Checked only in frames after the hit frame; an interrupt
                                // switches to the interrupt animation and returns at once,
                                // skipping the debug output below, and the remaining cycles are
                                // dropped because the interrupt state leads to goNext.
                                if (EDScript != null && temp_attack_action[0] == AIAnimation_Forward.ANIMATION_ATTACK && isCanInterrupt &&
                                    EDScript.isInterrupt())
                                {
                                    animation.CrossFade(aiAnimation.getState(checked((int)temp_data[ITEM_ID_INTERRUPT_ACTION])),
                                                        AIAnimation_Base.crossFadeTime);
                                    action_time = 0;
                                    ai_status = AI_STATUS_INTERRUPT;
                                    return;
                                }
                                if (!(action_time < aiAnimation.getLength(checked((int)temp_attack_action[0]))))
                                {
                                    // When a reload entry finishes, the dummy object is added
                                    // again with the kind 4 rule before moving to the next entry.
                                    if (temp_attack_action[0] == AIAnimation_Forward.ANIMATION_RELOAD && EEDScript != null)
                                        if (EEDScript.GetWeaponsKind() == 4)
                                            EEDScript.AddDummyObject(false, true);
                                        else
                                            EEDScript.AddDummyObject();
                                    action_index = checked(action_index + 1);
                                    action_status = 0;
                                    action_time = 0;
                                    // Clearing attackHandler lets the next attack entry fire its
                                    // own hit.
                                    attackHandler = false;
                                }
                            }
                            // Debug builds log the weapon kind, the interrupt flag and
                            // attackHandler on every frame of an attack-animation entry.
                            if (temp_attack_action[0] == AIAnimation_Forward.ANIMATION_ATTACK)
                            {
                                if (Debug.isDebugBuild && EEDScript != null)
                                    Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(name, "-> EEDScript.GetWeaponsKind() = "),
                                                                          EEDScript.GetWeaponsKind()));
                                if (Debug.isDebugBuild && EDScript != null)
                                    Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(name, "-> EDScript.isInterrupt() = "),
                                                                          EDScript.isInterrupt()));
                                if (Debug.isDebugBuild)
                                    Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(name, "-> attackHandler = "), attackHandler));
                            }
                        }
                    }
                }
            }
            else
                goNext();
        else if (ai_status == AI_STATUS_INTERRUPT)
        {
            action_time += Time.deltaTime;
            // The interrupt state only waits for the interrupt clip's length, then hands over to
            // goNext like a completed attack set.
            if (!(action_time < aiAnimation.getLength(checked((int)temp_data[ITEM_ID_INTERRUPT_ACTION]))))
                goNext();
        }
        else if (ai_status == AI_STATUS_BACKWARD)
        {
            // When doMove returns true on the exit leg, the runaway state takes over and on the
            // next frame removes the boss unless its HP is already below zero.
            if (doMove(temp_data[ITEM_ID_BACKWARD_SPEED]))
                ai_status = AI_STATUS_RUNAWAY;
        }
        else if (ai_status == AI_STATUS_RUNAWAY)
            if (EDScript != null && !(EDScript.GetHP() >= 0))
            {
                if (Debug.isDebugBuild)
                    Debug.Log(RuntimeServices.op_Addition(name, "EnemyAI_FORWARD AI_STATUS_RUNAWAY HP < 0 "));
            }
            else
            {
                if (EDScript != null)
                    EDScript.SetHP(-1f);
                gameControl.eraseEnemy(gameObject);
                UnityEngine.Object.Destroy(gameObject);
            }
        else if (ai_status == AI_STATUS_FLASH)
            if (aiAnimation.getCurrentAction() == aiAnimation.getFlashedAction() && !(flashTime >= 1f))
                animation.CrossFade(aiAnimation.getState(aiAnimation.getFlashResumeAction()));
    }

    /// <summary>
    /// Called after a finished attack set or an interrupt. The pre-incremented moving_count is
    /// compared with ITEM_ID_MOVEING_COUNT: with a value of 2, the first and second calls send the
    /// boss to another waypoint and the third starts the exit leg, so it stops three times in all.
    /// </summary>
    public override void goNext()
    {
        if (!((moving_count = checked(moving_count + 1)) <= temp_data[ITEM_ID_MOVEING_COUNT]))
        {
            ai_status = AI_STATUS_BACKWARD;
            aiAnimation.fixDirection(false);
            // The exit leg starts from exit_id, which stays 0 if the route never wrapped.
            enemyWayPointStepID = exit_id;
            PickNextWaypoint(false);
        }
        else
        {
            // When FindNextID gives 0 for the following step, the current step is kept in exit_id
            // and the step resets to 0, so forward legs loop over the route.
            if (EnemyWayPoint.FindNextID(enemyWayPointID, checked(enemyWayPointStepID + 1)) == 0)
            {
                exit_id = enemyWayPointStepID;
                enemyWayPointStepID = 0;
            }
            ai_status = AI_STATUS_FORWARD;
            aiAnimation.fixDirection(false);
            PickNextWaypoint(true);
            // resetALL clears the cursor, flags and attack counter so the new leg repeats its
            // setup and the next stop gets a fresh attack count.
            resetALL();
        }
    }

    public override void setFlashTime(float time)
    {
        base.setFlashTime(time);
    }

    /// <summary>
    /// Only a boss that is waiting or attacking is frozen by a flash: its status and current
    /// animation are saved once, an attack in progress counts as a finished cycle and its bullet
    /// path stops, and the machine moves to AI_STATUS_FLASH. When isFlashedReset is set, the
    /// flashed animation is played and the flag cleared. Once the flash ends, the saved status and
    /// animation are restored.
    /// </summary>
    public override void updateFlashStatus()
    {
        base.updateFlashStatus();
        if (isFlashed)
        {
            if (preStatus == -1)
                if (ai_status == AI_STATUS_WAIT_ATTACK || ai_status == AI_STATUS_ATTACK)
                {
                    if (preStatus == -1)
                        preStatus = ai_status;
                    if (preAction == -1)
                        preAction = aiAnimation.getCurrentAction();
                    if (ai_status == AI_STATUS_ATTACK)
                    {
                        attackHandler = false;
                        resetActionData();
                        attackCount = checked(attackCount + 1);
                        if (EEDScript != null)
                            EEDScript.StopBulletPath();
                    }
                    ai_status = AI_STATUS_FLASH;
                }
            if (preStatus != -1 && isFlashedReset)
            {
                isFlashedReset = false;
                animation.CrossFade(aiAnimation.getState(aiAnimation.getFlashedAction()));
            }
        }
        else
        {
            if (preStatus != -1)
                ai_status = preStatus;
            if (preAction != -1)
                animation.CrossFade(aiAnimation.getState(preAction));
        }
    }

    public override void Main()
    {
    }
}
