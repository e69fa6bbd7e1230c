/*
 * Drives an enemy through a one-way sequence: it plays a start animation, moves along waypoints
 * until doMove reports true, faces the target while stepping through the wait-action list for a
 * set time, runs a number of attack periods through the attack-action list, then moves back and
 * removes itself. The per-enemy numbers come from AI_Data, which Start converts once into
 * temp_data, and the ITEM_ID_* indices read them. Update is a state machine on ai_status. Its step
 * counters are shared between phases, and resetActionData zeroes them at each phase change. A
 * flash during the wait or attack phase saves ai_status in preStatus and switches to
 * AI_STATUS_FLASH until the base flash logic clears isFlashed.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class EnemyAI_Forward : EnemyAI_Base
{
    /// <summary>
    /// Indices into temp_data; the value at ITEM_ID_START_ACTION (0) is the animation action played
    /// once on the first Update.
    /// </summary>
    public static int ITEM_ID_FORWARD_ACTION = 1;
    public static int ITEM_ID_FORWARD_SPEED = 2;
    public static int ITEM_ID_ATTACK_WAIT_TIME = 3;
    public static int ITEM_ID_ATTACK_PERIOD = 4;
    public static int ITEM_ID_ATTACK_COUNT = 5;
    public static int ITEM_ID_BACKWARD_ACTION = 6;
    public static int ITEM_ID_BACKWARD_SPEED = 7;
    public static int ITEM_ID_START_ACTION = 0;
    /// <summary>
    /// Values of ai_status for the Update state machine; AI_STATUS_RUNAWAY is the end state, which
    /// destroys the object.
    /// </summary>
    private const int AI_STATUS_INIT = 0;
    private const int AI_STATUS_FORWARD = 1;
    private const int AI_STATUS_WAIT_ATTACK = 2;
    private const int AI_STATUS_ATTACK = 3;
    private const int AI_STATUS_BACKWARD = 4;
    private const int AI_STATUS_RUNAWAY = 5;
    private const int AI_STATUS_FLASH = 6;
    /// <summary>
    /// Step counters shared by the wait and attack phases: action_index picks the entry in the
    /// action list, action_status is 0 to start that entry and 1 to watch its timing, action_time
    /// restarts for each entry, and action_totaltime measures the whole phase.
    /// </summary>
    private int action_index;
    private int action_status;
    private float action_time;
    private float action_totaltime;
    private int ai_status;
    /// <summary>
    /// Number of attack periods finished, compared against temp_data[ITEM_ID_ATTACK_COUNT]; it is
    /// never reset, and a flash during an attack also counts as a period.
    /// </summary>
    private int attackCount;
    /// <summary>
    /// Set once the current attack entry has fired, so each entry fires at most once; it is cleared
    /// when the entry ends or a period restarts.
    /// </summary>
    private bool attackHandler;
    private float attackTime;
    /// <summary>
    /// Makes the EnemyExtraDoing setup in the forward phase run only on its first frame.
    /// </summary>
    private bool isInitDirection;
    private EnemyExtraDoing EEDScript;
    private EnemyDoing EDScript;

    public EnemyAI_Forward() {
        ai_status = AI_STATUS_INIT;
        attackTime = 0.5f;
    }

    public override void Start() {
        base.Start();
        // Every ITEM_ID_* lookup in Update indexes this array, so AI_Data needs at least 8
        // entries, up to ITEM_ID_BACKWARD_SPEED.
        temp_data = (float[])AI_Data.ToBuiltin(typeof(float));
        EEDScript = GetComponent("EnemyExtraDoing") as EnemyExtraDoing;
        EDScript = GetComponent("EnemyDoing") as EnemyDoing;

        // A missing component is only logged, and only in debug builds; Start carries on either
        // way.
        if (EEDScript == null || EDScript == null) {
            if (Debug.isDebugBuild)
                Debug.LogError(" *EnemyExtraDoing or EnemyDoing Script is Empty !");
        }

        // Keeps the enemy from starting below ground: any negative y is raised to 1, so (3, -2, 5)
        // becomes (3, 1, 5).
        if (transform.position.y < 0) {
            Vector3 pos = transform.position;
            pos.y = 1;
            transform.position = pos;
        }
    }

    /// <summary>
    /// Zeroes the phase counters, so the next phase starts at the first entry of its action list
    /// with a fresh timer.
    /// </summary>
    public override void resetActionData() {
        action_index = 0;
        action_status = 0;
        action_time = 0;
        action_totaltime = 0;
    }

    public override void Update () {

        // While paused no timer advances, so phase times count only unpaused frames.
        if (isPaused) {
            return;
        }

        // Runs before the switch, so a flash that begins this frame can move ai_status to
        // AI_STATUS_FLASH before the state is handled.
        if (isFlashed) {
            updateFlashStatus();
        }
        switch (ai_status) {
            case AI_STATUS_INIT: {
                // Plays the start animation and moves on at once; PickNextWaypoint(true) sets up
                // the forward leg here, and PickNextWaypoint(false) is called later for the return
                // leg.
                animation.Play(aiAnimation.getState((int)temp_data[ITEM_ID_START_ACTION]));
                ai_status = AI_STATUS_FORWARD;
                PickNextWaypoint(true);
            } break;
            case AI_STATUS_FORWARD: {
                // Once doMove returns true the wait phase begins, with the direction fixed and the
                // counters zeroed so the wait timer starts at 0.
                if (doMove(temp_data[ITEM_ID_FORWARD_SPEED])) {
                    ai_status = AI_STATUS_WAIT_ATTACK;
                    aiAnimation.fixDirection(true);
                    resetActionData();
                }

                // On the first forward frame, hands the current direction and the shared target to
                // EnemyExtraDoing.
                if (!isInitDirection) {
                    isInitDirection = true;
                    if (EEDScript != null) {
                        EEDScript.SetDirection(aiAnimation.getDirection());
                        EEDScript.AddDummyObject();
                        EEDScript.SetTarget(EnemyAI_Base.target);
                    }
                }
            } break;
            case AI_STATUS_WAIT_ATTACK: {
                RotateTowards(target.position);

                // The check comes before the timers advance, so the phase ends on the first frame
                // after action_totaltime reaches the wait time; for example, a wait of 2 at steady
                // 60 fps frames switches on about frame 121.
                if (action_totaltime >= temp_data[ITEM_ID_ATTACK_WAIT_TIME]) {
                    resetActionData();
                    ai_status = AI_STATUS_ATTACK;
                    break;
                } else {
                    action_time += Time.deltaTime;
                    action_totaltime += Time.deltaTime;
                }

                // Each entry is read as [animation action, crossfade time, hold flag]; once the
                // list is used up nothing more is started, and the last animation plays on until
                // the wait time ends.
                if (action_index < AI_Attack_Wait_Action.length) {
                    switch (action_status) {
                        case 0: {
                            tempArray = (AI_Attack_Wait_Action[action_index] as Array);
                            temp_wait_action = (float[])tempArray.ToBuiltin(typeof(float));
                            // A crossfade time of 0 or less uses CrossFade's default fade length.
                            if (temp_wait_action[1] > 0) {
                                animation.CrossFade(aiAnimation.getState((int)temp_wait_action[0]), temp_wait_action[1]);
                            } else {
                                animation.CrossFade(aiAnimation.getState((int)temp_wait_action[0]));
                            }
                            action_status ++;
                        } break;
                        case 1: {
                            // With the hold flag at 1, the clip is pinned at time 0 until the fade
                            // time divided by animationSpeed has passed; for example, a fade of
                            // 0.3 at speed 1.5 holds for 0.2 s. After that the entry ends once
                            // action_time reaches the clip length.
                            if (temp_wait_action[2] == 1 && action_time <= temp_wait_action[1] / AIAnimation_Base.animationSpeed) {
                                animation[aiAnimation.getState((int)temp_wait_action[0])].time = 0;
                            } else if (action_time >= aiAnimation.getLength((int)temp_wait_action[0])) {
                                action_index ++;
                                action_status = 0;
                                action_time = 0;
                            }
                        } break;
                    }
                }


            } break;
            case AI_STATUS_ATTACK: {
                // Each attack period lasts temp_data[ITEM_ID_ATTACK_PERIOD] seconds. When it runs
                // out, the list restarts from its first entry and attackCount rises, so a count of
                // 3 gives three periods before the retreat.
                if (attackCount < temp_data[ITEM_ID_ATTACK_COUNT]) {

                    if (action_totaltime >= temp_data[ITEM_ID_ATTACK_PERIOD]) {
                        attackHandler = false;
                        resetActionData();
                        attackCount ++;
                        break;
                    } else {
                        action_time += Time.deltaTime;
                        action_totaltime += Time.deltaTime;
                    }

                    // Attack entries extend the wait layout: [3] is the time within the entry at
                    // which an ANIMATION_ATTACK entry fires, [4] is the weapon kind, and [5] is a
                    // flag that also applies weapon damage through gameControl.
                    if (action_index < AI_Attack_Action.length) {
                        switch (action_status) {
                            case 0: {
                                tempArray = (AI_Attack_Action[action_index] as Array);
                                temp_attack_action = (float[])tempArray.ToBuiltin(typeof(float));

                                // A queued PlayNow crossfade is used when the clip is at least as
                                // long as the period, or when it repeats the previous entry's
                                // action, so the clip starts again rather than fading into its own
                                // running state.
                                if (aiAnimation.getLength((int)temp_attack_action[0]) >= temp_data[ITEM_ID_ATTACK_PERIOD] || action_index > 0 && last_action == temp_attack_action[0]) {
                                    animation.CrossFadeQueued(aiAnimation.getState((int)temp_attack_action[0]), temp_attack_action[1], QueueMode.PlayNow);
                                } else {
                                    animation.CrossFade(aiAnimation.getState((int)temp_attack_action[0]), temp_attack_action[1]);
                                }
                                last_action = (int)temp_attack_action[0];
                                action_status ++;
                                if (temp_attack_action[0] == AIAnimation_Forward.ANIMATION_ATTACK && EEDScript != null) {
                                    EEDScript.AddDummyObject();
                                    EEDScript.DelShellsObject();
                                }
                            } break;
                            case 1: {
                                if (temp_attack_action[2] == 1 && action_time <= temp_attack_action[1] / AIAnimation_Base.animationSpeed) {
                                    animation[aiAnimation.getState((int)temp_attack_action[0])].time = 0;
                                } else if (temp_attack_action[0] == AIAnimation_Forward.ANIMATION_ATTACK && !attackHandler && action_time >= temp_attack_action[3]) {
                                    attackHandler = true;
                                    if (EEDScript != null) {
                                        EEDScript.SetWeaponsKind((int)temp_attack_action[4]);
                                        EEDScript.Attack(temp_attack_action[4] == 2 ? 0 : 1);
                                    }

                                    if (temp_attack_action[5] == 1)
                                        gameControl.applyDamage(EDScript.GetWeaponDamage());
                                } else if (action_time >= aiAnimation.getLength((int)temp_attack_action[0])) {
                                    if (temp_attack_action[0] == AIAnimation_Forward.ANIMATION_RELOAD && EEDScript != null) {
                                        EEDScript.AddDummyObject();
                                    }
                                    action_index ++;
                                    action_status = 0;
                                    action_time = 0;
                                    attackHandler = false;
                                }
                            } break;
                        }
                    }

                } else {
                    // After the last period the direction is released and a return waypoint is
                    // chosen; the attack list does not play again.
                    ai_status = AI_STATUS_BACKWARD;
                    aiAnimation.fixDirection(false);
                    PickNextWaypoint(false);
                }
            } break;
            case AI_STATUS_BACKWARD: {
                // Arriving on the return leg leads to removal on the next frame.
                if (doMove(temp_data[ITEM_ID_BACKWARD_SPEED]))
                    ai_status = AI_STATUS_RUNAWAY;
            } break;
            case AI_STATUS_RUNAWAY: {
                // A negative HP skips the frame; otherwise HP is set to -1 before
                // gameControl.eraseEnemy and Destroy.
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
                // resume action; the state stays AI_STATUS_FLASH until updateFlashStatus restores
                // preStatus.
                if (aiAnimation.getCurrentAction() == aiAnimation.getFlashedAction() && flashTime < 1.0f) {
                    animation.CrossFade(aiAnimation.getState(aiAnimation.getFlashResumeAction()));
                }

            } break;
        }
    }

    public override void setFlashTime(float time) {
        base.setFlashTime(time);
    }

    /// <summary>
    /// Runs the base flash logic first. On a flashed frame in the wait or attack phase it saves
    /// ai_status and the current action into preStatus and preAction (-1 means nothing is saved)
    /// and enters AI_STATUS_FLASH. An interrupted attack period counts as spent, and any bullet
    /// path is stopped. Once isFlashed clears, the saved status and animation are restored.
    /// </summary>
    public override void updateFlashStatus() {
        base.updateFlashStatus();
        if (isFlashed) {
            if (preStatus == -1) {
                // A flash while moving or being removed leaves ai_status unchanged.
                if (ai_status == AI_STATUS_WAIT_ATTACK || ai_status == AI_STATUS_ATTACK) {
                    if (preStatus == -1) preStatus = ai_status;
                    if (preAction == -1) preAction = aiAnimation.getCurrentAction();

                    if (ai_status == AI_STATUS_ATTACK) {
                        attackHandler = false;
                        resetActionData();
                        attackCount ++;

                        if (EEDScript != null)
                            EEDScript.StopBulletPath();
                    }
                    ai_status = AI_STATUS_FLASH;

                }
            }

            // isFlashedReset is consumed here, so the flashed animation is crossfaded in once per
            // reset.
            if (preStatus != -1 && isFlashedReset) {
                isFlashedReset = false;
                animation.CrossFade(aiAnimation.getState(aiAnimation.getFlashedAction()));
            }
        } else {
            if (preStatus != -1) ai_status = preStatus;
            if (preAction != -1) animation.CrossFade(aiAnimation.getState(preAction));
        }
    }

    /// <summary>
    /// Sends the wait or attack phase back to waiting with the wait timer restarted and returns
    /// true; in any other state it changes nothing and returns false. From waiting, the action list
    /// keeps its place, and attackCount is not raised.
    /// </summary>
    public override bool Stop() {
        if (ai_status == AI_STATUS_WAIT_ATTACK || ai_status == AI_STATUS_ATTACK) {
            // From an attack the wait's actions start over at its first entry.
            if (ai_status == AI_STATUS_ATTACK) resetActionData();
            ai_status = AI_STATUS_WAIT_ATTACK;
            action_totaltime = 0;
            return true;
        }
        return false;
    }
}
