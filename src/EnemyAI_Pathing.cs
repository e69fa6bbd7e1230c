/*
 * Moves an enemy from waypoint to waypoint, pausing at each one to loop its wait-action list for a
 * set time. It removes itself when EnemyWayPoint.FindNextID reports 0 after an arrival. temp_data,
 * converted from AI_Data in Start, gives the mode (1 means flying: the enemy is moved with
 * do3DMove and placed on the current waypoint), the speed and the pause length. Update alternates
 * between the forward and normal-action states, and the two share step counters that
 * resetActionData clears. A flash during a pause saves the state in preStatus and switches to
 * AI_STATUS_FLASH until the flash ends.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class EnemyAI_Pathing : EnemyAI_Base
{
    /// <summary>
    /// Overwritten in Start from temp_data, so a value set beforehand does not survive Start.
    /// </summary>
    public bool isFly;

    /// <summary>
    /// Indices into temp_data; the value at ITEM_ID_ACTION_TIME is the length of each pause in
    /// seconds.
    /// </summary>
    public static int ITEM_ID_FORWARD_ACTION = 1;
    public static int ITEM_ID_FORWARD_SPEED = 2;
    public static int ITEM_ID_ACTION_MODE = 0;
    public static int ITEM_ID_ACTION_TIME = 3;

    private const int AI_STATUS_INIT = 0;
    private const int AI_STATUS_CHECK_NEXT = 1;
    private const int AI_STATUS_FORWARD = 2;
    private const int AI_STATUS_NORMAL_ACTION = 3;
    private const int AI_STATUS_RUNAWAY = 5;
    private const int AI_STATUS_FLASH = 6;
    private int action_index;
    private int action_status;
    private float action_time;
    private float action_totaltime;
    private int ai_status;
    /// <summary>
    /// Keeps the timed effect of one wait entry firing only once; it is cleared when the entry
    /// ends, when the list wraps, or when resetActionData runs.
    /// </summary>
    private bool effectHandler;

    public EnemyAI_Pathing() {
        ai_status = AI_STATUS_INIT;
    }

    private bool isInitDirection;
    private EnemyExtraDoing EEDScript;
    private EnemyDoing EDScript;
    public override void Start() {
        base.Start();
        temp_data = (float[])AI_Data.ToBuiltin(typeof(float));
        // Mode 1 selects flying: a flyer starts on curWayPoint, with minumumStopRange set to 1.2.
        isFly = (temp_data[ITEM_ID_ACTION_MODE] == 1) ? true : false;
        if (isFly) {
            minumumStopRange = 1.2f;
            transform.position = curWayPoint.transform.position;
        }
        EEDScript = GetComponent("EnemyExtraDoing") as EnemyExtraDoing;
        EDScript = GetComponent("EnemyDoing") as EnemyDoing;

        // Runs after the flying placement, so a waypoint below y 0 is also raised to 1.
        if (transform.position.y < 0) {
            Vector3 pos = transform.position;
            pos.y = 1;
            transform.position = pos;
        }
    }

    public override void resetActionData() {
        action_index = 0;
        action_status = 0;
        action_time = 0;
        action_totaltime = 0;
        effectHandler = false;
    }

    public override void Update () {
        if (isPaused) {
            return;
        }

        if (isFlashed) {
            updateFlashStatus();
        }
        switch (ai_status) {
            case AI_STATUS_INIT: {
                ai_status = AI_STATUS_FORWARD;
                PickNextWaypoint(true);
            } break;
            case AI_STATUS_FORWARD: {
                // On arrival, a FindNextID result of 0 for the current path and step ends the
                // walk; any other result starts a pause at this waypoint.
                if (isFly ? do3DMove(temp_data[ITEM_ID_FORWARD_SPEED]) : doMove(temp_data[ITEM_ID_FORWARD_SPEED])) {
                    if (EnemyWayPoint.FindNextID(enemyWayPointID, enemyWayPointStepID) == 0) {
                        ai_status = AI_STATUS_RUNAWAY;
                    } else {
                        ai_status = AI_STATUS_NORMAL_ACTION;
                        aiAnimation.fixDirection(true);
                        resetActionData();
                    }
                }

                if (!isInitDirection) {
                    isInitDirection = true;
                    if (EEDScript != null) {
                        EEDScript.SetDirection(aiAnimation.getDirection());
                        EEDScript.AddDummyObject();
                        EEDScript.SetTarget(EnemyAI_Base.target);
                    }
                }
            } break;
            case AI_STATUS_NORMAL_ACTION: {
                // The timers advance before they are used and the test is <=, so a pause of 2
                // lasts until action_totaltime passes 2.
                if (action_totaltime <= temp_data[ITEM_ID_ACTION_TIME]) {
                    action_totaltime += Time.deltaTime;
                    action_time += Time.deltaTime;
                    if (action_index < AI_Attack_Wait_Action.length) {
                        switch (action_status) {
                            case 0: {
                                tempArray = (AI_Attack_Wait_Action[action_index] as Array);
                                temp_wait_action = (float[])tempArray.ToBuiltin(typeof(float));
                                // Repeating the previous entry's action uses a queued PlayNow
                                // crossfade, so the clip starts again rather than fading into
                                // itself.
                                if (action_index > 0 && last_action == temp_wait_action[0]) {
                                    animation.CrossFadeQueued(aiAnimation.getState((int)temp_wait_action[0]), temp_wait_action[1], QueueMode.PlayNow);
                                } else {
                                    animation.CrossFade(aiAnimation.getState((int)temp_wait_action[0]), temp_wait_action[1]);
                                }
                                last_action = (int)temp_wait_action[0];
                                action_status ++;
                                } break;
                            case 1: {
                                if (temp_wait_action[2] == 1 && action_time <= temp_wait_action[1] / AIAnimation_Base.animationSpeed) {
                                    animation[aiAnimation.getState((int)temp_wait_action[0])].time = 0;
                                } else if ((temp_wait_action[3] > 0) && !effectHandler && action_time >= temp_wait_action[3]) {
                                    effectHandler = true;
                                    if (EEDScript != null) {
                                        EEDScript.SetWeaponsKind((int)temp_wait_action[4]);
                                        EEDScript.Attack(temp_wait_action[4] == 2 ? 0 : 1);
                                    }
                               } else if (action_time >= aiAnimation.getLength((int)temp_wait_action[0])) {
                                    if (temp_wait_action[0] == AIAnimation_Forward.ANIMATION_RELOAD && EEDScript != null) {
                                        EEDScript.AddDummyObject();
                                    }
                                    action_index ++;
                                    action_status = 0;
                                    action_time = 0;
                                    effectHandler = false;

                                }
                            } break;
                        }
                    } else {
                        // When the list runs out it wraps to the first entry, so the actions loop
                        // for the whole pause; with an empty list nothing plays.
                        action_index = 0;
                        action_status = 0;
                        action_time = 0;
                        effectHandler = false;
                     }
                } else {
                    // After the pause, the direction is released and the next waypoint is picked,
                    // returning to the forward state.
                    ai_status = AI_STATUS_FORWARD;
                    aiAnimation.fixDirection(false);
                    PickNextWaypoint(false);
                }
            } break;
            case AI_STATUS_RUNAWAY: {
                // A negative HP skips the frame; otherwise HP goes to -1, and the object is erased
                // from gameControl and destroyed.
                if (EDScript.GetHP() < 0) {
                    if (Debug.isDebugBuild) Debug.Log(name + "EnemyAI_FORWARD AI_STATUS_RUNAWAY HP < 0 ");
                    break;
                }
                EDScript.SetHP(-1);
                gameControl.eraseEnemy(gameObject);
                Destroy(gameObject);
            } break;
            case AI_STATUS_FLASH: {
                // While the flashed animation plays and flashTime is under 1, crossfades to the
                // resume action until the flash ends and preStatus is restored.
                if (aiAnimation.getCurrentAction() == aiAnimation.getFlashedAction() && flashTime < 1.0f) {
                    animation.CrossFade(aiAnimation.getState(aiAnimation.getFlashResumeAction()));
                }

            } break;
        }
    }

    public override void setFlashTime(float time) {
        base.setFlashTime(time);
    }

    public override void updateFlashStatus() {
        base.updateFlashStatus();
        if (isFlashed) {
            // Only a flash during a pause is saved and interrupts the enemy; a flash while it is
            // moving leaves ai_status unchanged.
            if (preStatus == -1 && ai_status == AI_STATUS_NORMAL_ACTION) {
                if (preStatus == -1) preStatus = ai_status;
                if (preAction == -1) preAction = aiAnimation.getCurrentAction();

                ai_status = AI_STATUS_FLASH;

            }

            if (preStatus != -1 && isFlashedReset) {
                isFlashedReset = false;
                animation.CrossFade(aiAnimation.getState(aiAnimation.getFlashedAction()));
            }
        } else {
            // Once isFlashed clears, the saved status and animation come back, so the pause
            // resumes with its counters as they were.
            if (preStatus != -1) ai_status = preStatus;
            if (preAction != -1) animation.CrossFade(aiAnimation.getState(preAction));
        }
    }

}
