/*
 * Flies an enemy along animated path objects: setPathData clones an EnemyFlyPath prefab and plays
 * its clip once, and doMove copies a dummy transform from the clone into the enemy each frame
 * until the clip stops. Update walks through move-in, waiting and attack cycles, then picks a
 * move-around path and repeats move-in until ITEM_ID_AROUND_COUNT rounds are done, after which it
 * flies a move-out path and removes itself. Wait and attack entries use the same float layout and
 * step cursor as EnemyAI_Boss, cleared with resetActionData. OnDestroy removes the last cloned
 * path.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class EnemyAI_Fly : EnemyAI_Base
{
    /// <summary>
    /// Positions in temp_data read by Update; the order of AI_Data must follow these numbers.
    /// </summary>
    public static int ITEM_ID_START_ACTION;
    public static int ITEM_ID_FORWARD_ACTION = 1;
    public static int ITEM_ID_FORWARD_SPEED = 2;
    public static int ITEM_ID_ATTACK_WAIT_TIME = 3;
    public static int ITEM_ID_ATTACK_PERIOD = 4;
    public static int ITEM_ID_ATTACK_COUNT = 5;
    public static int ITEM_ID_AROUND_COUNT = 6;
    public static int ITEM_ID_BACKWARD_ACTION = 7;
    public static int ITEM_ID_BACKWARD_SPEED = 8;

    /// <summary>
    /// States of Update's machine; AI_STATUS_MOVE_AROUND lasts a single frame, only choosing the
    /// next path.
    /// </summary>
    private static int AI_STATUS_INIT;
    private static int AI_STATUS_MOVE_IN = 1;
    private static int AI_STATUS_WAIT_ATTACK = 2;
    private static int AI_STATUS_ATTACK = 3;
    private static int AI_STATUS_MOVE_AROUND = 4;
    private static int AI_STATUS_MOVE_OUT = 5;
    private static int AI_STATUS_RUNAWAY = 6;

    private int action_index;
    private int action_status;
    private float action_time;
    private float action_totaltime;
    private int ai_status;
    private int attackCount;
    private bool attackHandler;
    private float attackTime;
    /// <summary>
    /// Finished attack rounds; compared with ITEM_ID_AROUND_COUNT to choose between another around
    /// path and the move-out path.
    /// </summary>
    private int aroundCount;
    /// <summary>
    /// The path clone currently in use and its dummy; the enemy copies the dummy's position each
    /// frame while animationTarget plays.
    /// </summary>
    public GameObject clonePath;
    public Transform pathDummyTransform;
    /// <summary>
    /// faceForward copies the dummy's forward vector when targetRotation is off; targetRotation
    /// follows the dummy's rotation and turns toward the target near the end of each path.
    /// </summary>
    public bool faceForward;
    public bool targetRotation;
    public Animation animationTarget;
    /// <summary>
    /// Playback speed of the path clip, so 2 flies a path in half its clip length.
    /// </summary>
    public float speed;
    private Transform thisTransform;
    /// <summary>
    /// Screen-sized rectangle passed to EnemyFlyPath.FindNext; it is taken at construction, so
    /// later screen size changes are not reflected.
    /// </summary>
    private Rect pathBound;
    /// <summary>
    /// Seconds before a path clip ends at which a targetRotation enemy starts turning toward its
    /// target.
    /// </summary>
    public float autoRotationTime;
    /// <summary>
    /// State name whose time doMove compares with the clip length.
    /// </summary>
    public string AnimationClipName;
    private EnemyExtraDoing EEDScript;
    private EnemyDoing EDScript;

    public EnemyAI_Fly()
    {
        ai_status = AI_STATUS_INIT;
        attackTime = 0.5f;
        faceForward = true;
        targetRotation = true;
        speed = 1f;
        pathBound = new Rect(0, 0, Screen.width, Screen.height);
        autoRotationTime = 0.5f;
        AnimationClipName = "Take 001";
    }

    public override void Start()
    {
        base.Start();
        temp_data = (float[])AI_Data.ToBuiltin(typeof(float));
        thisTransform = transform;
        // The enemy starts at its current waypoint; thisTransform must be set before setPathData,
        // which reads it.
        thisTransform.position = curWayPoint.transform.position;
        setPathData(EnemyFlyPath.PATH_TYPE_MOVE_IN);
        EEDScript = gameObject.GetComponent("EnemyExtraDoing") as EnemyExtraDoing;
        EDScript = gameObject.GetComponent("EnemyDoing") as EnemyDoing;
    }

    /// <summary>
    /// Destroys any previous clone so only one path object exists per enemy, then asks
    /// EnemyFlyPath.FindNext for a path of the given type, instantiates it, places its dummy at the
    /// enemy's current position and plays the clip at the configured speed.
    /// </summary>
    public override void setPathData(int type)
    {
        if (clonePath)
            UnityEngine.Object.Destroy(clonePath);
        object obj = EnemyFlyPath.FindNext(type, thisTransform, pathBound);
        if (!(obj is EnemyFlyPath))
            obj = RuntimeServices.Coerce(obj, typeof(EnemyFlyPath));
        EnemyFlyPath enemyFlyPath = (EnemyFlyPath)obj;
        clonePath = (GameObject)Instantiate(enemyFlyPath.gameObject);
        pathDummyTransform = EnemyFlyPath.FindDummy(clonePath.transform);
        pathDummyTransform.position = thisTransform.position;
        animationTarget = clonePath.animation;
        animationTarget[animationTarget.clip.name].speed = speed;
        // WrapMode.Once lets the clip stop by itself, which is how doMove detects the end of the
        // path.
        animationTarget.wrapMode = WrapMode.Once;
        animationTarget.Play();
    }

    public override void resetActionData()
    {
        action_index = 0;
        action_status = 0;
        action_time = 0;
        action_totaltime = 0;
    }

    public override void Update()
    {
        if (isPaused)
            return;
        if (ai_status == AI_STATUS_INIT)
        {
            animation.Play(aiAnimation.getState(checked((int)temp_data[ITEM_ID_START_ACTION])));
            ai_status = AI_STATUS_MOVE_IN;
        }
        else if (ai_status == AI_STATUS_MOVE_IN)
        {
            // Movement ends when the path clip finishes; the step cursor is then cleared for the
            // waiting phase.
            if (doMove(temp_data[ITEM_ID_FORWARD_SPEED]))
            {
                ai_status = AI_STATUS_WAIT_ATTACK;
                resetActionData();
            }
        }
        else if (ai_status == AI_STATUS_WAIT_ATTACK)
        {
            if (!(action_totaltime < temp_data[ITEM_ID_ATTACK_WAIT_TIME]))
            {
                resetActionData();
                // attackCount is reset on every entry into the attack phase, so each round
                // performs the full number of cycles.
                attackCount = 0;
                ai_status = AI_STATUS_ATTACK;
            }
            else
            {
                action_time += Time.deltaTime;
                action_totaltime += Time.deltaTime;
                if (action_index < AI_Attack_Wait_Action.length)
                {
                    if (action_status == 0)
                    {
                        object obj = AI_Attack_Wait_Action[action_index];
                        if (!(obj is UnityScript.Lang.Array))
                            obj = RuntimeServices.Coerce(obj, typeof(UnityScript.Lang.Array));
                        tempArray = (UnityScript.Lang.Array)obj;
                        temp_wait_action = (float[])tempArray.ToBuiltin(typeof(float));
                        if (!(temp_wait_action[1] <= 0))
                            animation.CrossFade(aiAnimation.getState(checked((int)temp_wait_action[0])),
                                                temp_wait_action[1]);
                        else
                            animation.CrossFade(aiAnimation.getState(checked((int)temp_wait_action[0])));
                        last_action = checked((int)temp_wait_action[0]);
                        action_status = checked(action_status + 1);
                    }
                    else if (action_status == 1)
                    {
                        // With entry[2] equal to 1, the clip stays at time 0 until the fade time
                        // over the global animation speed has passed; the entry then ends after
                        // its clip length.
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
                // Each cycle lasts ITEM_ID_ATTACK_PERIOD seconds and replays the attack list from
                // its first entry; after ITEM_ID_ATTACK_COUNT cycles a round is finished.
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
                            object obj2 = AI_Attack_Action[action_index];
                            if (!(obj2 is UnityScript.Lang.Array))
                                obj2 = RuntimeServices.Coerce(obj2, typeof(UnityScript.Lang.Array));
                            tempArray = (UnityScript.Lang.Array)obj2;
                            temp_attack_action = (float[])tempArray.ToBuiltin(typeof(float));
                            // Repeated or long clips are started with CrossFadeQueued and PlayNow,
                            // which plays a new copy of the state from its start.
                            if (aiAnimation.getLength(checked((int)temp_attack_action[0])) >= temp_data[ITEM_ID_ATTACK_PERIOD] ||
                                (action_index > 0 && last_action == temp_attack_action[0]))
                                animation.CrossFadeQueued(aiAnimation.getState(checked((int)temp_attack_action[0])), temp_attack_action[1],
                                                          QueueMode.PlayNow);
                            else
                                animation.CrossFade(aiAnimation.getState(checked((int)temp_attack_action[0])), temp_attack_action[1]);
                            last_action = checked((int)temp_attack_action[0]);
                            action_status = checked(action_status + 1);
                        }
                        else if (action_status == 1)
                        {
                            if (temp_attack_action[2] == 1 && !(action_time > temp_attack_action[1] / AIAnimation_Base.animationSpeed))
                                animation[aiAnimation.getState(checked((int)temp_attack_action[0]))].time = 0;
                            else if (temp_attack_action[0] == AIAnimation_Forward.ANIMATION_ATTACK && !attackHandler &&
                                     !(action_time < temp_attack_action[3]))
                            {
                                attackHandler = true;
                                if (temp_attack_action[5] == 1)
                                    gameControl.applyDamage(EDScript.GetWeaponDamage());
                            }
                            else if (!(action_time < aiAnimation.getLength(checked((int)temp_attack_action[0]))))
                            {
                                action_index = checked(action_index + 1);
                                action_status = 0;
                                action_time = 0;
                                attackHandler = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // A finished round raises aroundCount; the move-around state then picks the next
                // path.
                aroundCount = checked(aroundCount + 1);
                ai_status = AI_STATUS_MOVE_AROUND;
            }
        else if (ai_status == AI_STATUS_MOVE_AROUND)
        {
            // With ITEM_ID_AROUND_COUNT 2, the first round leads to an around path and the second
            // to the move-out path, so the enemy attacks twice; with 0 or 1 it leaves after one
            // round.
            if (!(aroundCount >= temp_data[ITEM_ID_AROUND_COUNT]))
            {
                setPathData(EnemyFlyPath.PATH_TYPE_MOVE_AROUND);
                ai_status = AI_STATUS_MOVE_IN;
            }
            else
            {
                setPathData(EnemyFlyPath.PATH_TYPE_MOVE_OUT);
                ai_status = AI_STATUS_MOVE_OUT;
            }
        }
        else if (ai_status == AI_STATUS_MOVE_OUT)
        {
            // Move-out ends when its clip finishes; the runaway state then removes the enemy.
            if (doMove(temp_data[ITEM_ID_BACKWARD_SPEED]))
                ai_status = AI_STATUS_RUNAWAY;
        }
        else if (ai_status == AI_STATUS_RUNAWAY)
            if (!(EDScript.GetHP() >= 0))
            {
                if (Debug.isDebugBuild)
                    Debug.Log(RuntimeServices.op_Addition(name, "EnemyAI_FLY AI_STATUS_RUNAWAY HP < 0 "));
            }
            else
            {
                EDScript.SetHP(-1f);
                gameControl.eraseEnemy(gameObject);
                UnityEngine.Object.Destroy(gameObject);
            }
    }

    /// <summary>
    /// Turns toward a point by the fraction rotationSpeed times the frame time on each call; points
    /// closer than 0.1 units are ignored so LookRotation never gets a near-zero vector.
    /// </summary>
    public override void RotateTowards(Vector3 position)
    {
        Vector3 vector = position - transform.position;
        if (!(vector.magnitude >= 0.1f))
            return;
        Quaternion quaternion = Quaternion.LookRotation(vector);
        transform.rotation = Quaternion.Slerp(transform.rotation, quaternion,
                                              rotationSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Returns false while the path clip plays, after moving the enemy onto the dummy and setting
    /// its facing, and true once the clip has stopped. With targetRotation, the enemy follows the
    /// dummy's rotation until less than autoRotationTime remains; a 4 s clip with 0.5 turns toward
    /// the target after 3.5 s.
    /// </summary>
    public override bool doMove(float speed)
    {
        if (animationTarget.isPlaying)
        {
            thisTransform.position = pathDummyTransform.position;
            if (targetRotation)
                if (!(animationTarget.clip.length - animationTarget[AnimationClipName].time >= autoRotationTime))
                    RotateTowards(target.position);
                else
                    thisTransform.rotation = pathDummyTransform.rotation;
            else if (faceForward)
                thisTransform.forward = pathDummyTransform.forward;
            return false;
        }
        else
            return true;
    }

    /// <summary>
    /// Removes the cloned path together with the enemy so no path object is left behind.
    /// </summary>
    public override void OnDestroy()
    {
        if (clonePath)
            UnityEngine.Object.Destroy(clonePath);
    }

    public override void Main()
    {
    }
}
