/*
 * Unity components that control animations, remove objects after a delay, toggle stage objects and
 * show level-number prefabs, plus a static audio manager. Every static audio method uses one
 * shared instance, which Create builds on first use or Start registers. The Add overloads get a
 * source from CreatASObject and pass it to the core Add. The core Add admits the source into
 * objectArray, evicting an interruptible entry when the list is full, then scales its volume,
 * sorts the list by Priority and plays it. Music uses a single MusicAS source whose volume is the
 * track volume times the manager music volume.
 */
using System;
using UnityEngine;
using UnityScript;
using System.Runtime.CompilerServices;

[Serializable]
public class AnimationControl : MonoBehaviour
{
    /// <summary>
    /// Target of StopAnimation and PlayAnimation; Awake and Update act on the component's own
    /// animation property instead, which need not be this object.
    /// </summary>
    public Animation @MyAnimation;
    /// <summary>
    /// Playback speed written into every state of the own animation in Awake; the constructor
    /// default is 1.
    /// </summary>
    public float @Speed;
    /// <summary>
    /// One-shot flag: the first Update that sees it true clears it and stops the own animation.
    /// </summary>
    public bool @startStopAnimation;
    public AnimationControl()
    {
        Speed = 1f;
        startStopAnimation = true;
    }

    public virtual void Awake()
    {
        if (this.animation != null)
        {
            {
                // The UnityScript enumerator walks the AnimationState entries of the Animation,
                // and Update writes each modified state back into the enumeration.
                var tempEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.animation);
                while (tempEnum.MoveNext())
                {
                    // Elements come back untyped, so each is coerced to AnimationState before its
                    // speed is set.
                    var state = (AnimationState)(Boo.Lang.Runtime.RuntimeServices.Coerce(tempEnum.Current, typeof(AnimationState)));
                    state.speed = this.Speed;
                    UnityScript.Lang.UnityRuntimeServices.Update(tempEnum, state);
                }
            }
        }
    }

    /// <summary>
    /// Stops MyAnimation at start, so it stays idle until PlayAnimation is called.
    /// </summary>
    public virtual void Start()
    {
        StopAnimation();
    }

    public virtual void StopAnimation()
    {
        if (this.@MyAnimation != null)
        {
            this.@MyAnimation.Stop();
        }
    }

    public virtual void PlayAnimation()
    {
        // The isPlaying check makes repeated calls harmless: a running animation is not restarted
        // from its first frame.
        if (this.@MyAnimation != null && !this.@MyAnimation.isPlaying)
        {
            this.@MyAnimation.Play();
        }
    }

    public virtual void Update()
    {
        if (this.@startStopAnimation)
        {
            // The flag is cleared first, so the stop happens once for each time the flag is set to
            // true.
            this.@startStopAnimation = false;
            if (this.animation != null)
            {
                this.animation.Stop();
            }
        }
    }

    public virtual void Main()
    {
    }
}
[Serializable]
public class PlayAnimationItem : MonoBehaviour
{
    public string @playAnimation;
    public PlayAnimationItem()
    {
    }

    public virtual void PlayAnimation()
    {
        // Only the empty string is skipped; any other name, including an unknown one, is passed to
        // Play.
        if (this.@playAnimation != string.Empty)
        {
            this.animation.Play(this.@playAnimation);
        }
    }

    public virtual void Main()
    {
    }
}
[Serializable]
public class Remover : MonoBehaviour
{
    public float @removeTime;
    public Remover()
    {
    }

    public virtual void RemoveMyself()
    {
        // Destroys the whole GameObject after removeTime seconds; the field defaults to 0, which
        // removes it at the end of the current frame.
        GameObject.Destroy(this.gameObject, this.@removeTime);
    }

    public virtual void Main()
    {
    }
}
[Serializable]
public class ShowStageEvent : MonoBehaviour
{
    public GameObject @Stage1;
    public GameObject @Stage2;
    public GameObject @Stage3;
    public int @LevelBig;
    public int @LevelSmall;
    public Transform @DummyLevelBig;
    public Transform @DummyLevelSmall;
    /// <summary>
    /// Prefabs indexed by level number minus one; for example, level 3 instantiates element 2.
    /// </summary>
    public GameObject[] @LevelNumberObject;
    /// <summary>
    /// Instances currently shown under the two dummies; each SetLevel call replaces them.
    /// </summary>
    private GameObject @LevelBigObject;
    private GameObject @LevelSmallObject;
    public ShowStageEvent()
    {
        LevelBig = 1;
        LevelSmall = 1;
    }

    public virtual void SetLevel(int lb, int ls)
    {
        // When a dummy or the prefab list is missing, the stored levels and displayed objects stay
        // unchanged, and the error is logged only in debug builds.
        if ((@DummyLevelBig == null) || (@DummyLevelSmall == null) || (@LevelNumberObject.Length == 0))
        {
            if (Debug.isDebugBuild) Debug.LogError(" *SetLevel() - DummyLevelBig or DummyLevelSmall or LevelNumberObject is Empty !");
        }
        else
        {
            this.@LevelBig = lb;
            this.@LevelSmall = ls;
            // A zero level is logged and replaced by 1, so the first prefab is shown; no other
            // values are adjusted.
            if (@LevelBig == 0)
            {
                if (Debug.isDebugBuild) Debug.LogError(" *SetLevel() - LevelBig   == 0 ");
                @LevelBig = 1;
            }

            if (@LevelSmall == 0)
            {
                if (Debug.isDebugBuild) Debug.LogError(" *SetLevel() - LevelSmall  == 0 ");
                @LevelSmall = 1;
            }

            // The previous number object is destroyed before the new one is made, so each dummy
            // keeps a single displayed number.
            if (@LevelBigObject != null) UnityEngine.Object.Destroy(this.@LevelBigObject);
            // The prefab is spawned at the dummy's position and rotation and then parented to the
            // dummy, so it follows the dummy's later movement.
            this.@LevelBigObject = UnityEngine.Object.Instantiate(@LevelNumberObject[@LevelBig - 1], @DummyLevelBig.position, @DummyLevelBig.rotation) as GameObject;
            this.@LevelBigObject.transform.parent = @DummyLevelBig;
            if (@LevelSmallObject != null) UnityEngine.Object.Destroy(this.@LevelSmallObject);
            this.@LevelSmallObject = UnityEngine.Object.Instantiate(@LevelNumberObject[@LevelSmall - 1], @DummyLevelSmall.position, @DummyLevelSmall.rotation) as GameObject;
            this.@LevelSmallObject.transform.parent = @DummyLevelSmall;
        }
    }

    /// <summary>
    /// The CloseN and OpenN methods deactivate or activate a stage object together with all its
    /// children; a missing stage only logs in debug builds.
    /// </summary>
    public virtual void Close1()
    {
        if (this.@Stage1 != null)
        {
            Stage1.SetActiveRecursively(false);
        }
        else
        {
            if (Debug.isDebugBuild) Debug.LogError(" *Close1() - Stage1  is Empty !");
        }
    }

    public virtual void Close2()
    {
        if (this.@Stage2 != null)
        {
            Stage2.SetActiveRecursively(false);
        }
        else
        {
            if (Debug.isDebugBuild) Debug.LogError(" *Close2() - Stage2  is Empty !");
        }
    }

    public virtual void Close3()
    {
        if (this.@Stage3 != null)
        {
            Stage3.SetActiveRecursively(false);
        }
        else
        {
            if (Debug.isDebugBuild) Debug.LogError(" *Close3() - Stage3  is Empty !");
        }
    }

    public virtual void Open1()
    {
        if (this.@Stage1 != null)
        {
            Stage1.SetActiveRecursively(true);
        }
        else
        {
            if (Debug.isDebugBuild) Debug.LogError(" *Open1() - Stage1  is Empty !");
        }
    }

    public virtual void Open2()
    {
        if (this.@Stage2 != null)
        {
            Stage2.SetActiveRecursively(true);
        }
        else
        {
            if (Debug.isDebugBuild) Debug.LogError(" *Open2() - Stage2  is Empty !");
        }
    }

    public virtual void Open3()
    {
        if (this.@Stage3 != null)
        {
            Stage3.SetActiveRecursively(true);
        }
        else
        {
            if (Debug.isDebugBuild) Debug.LogError(" *Open3() - Stage3  is Empty !");
        }
    }

    public virtual void DelMySelft()
    {
        // Removes the GameObject this component sits on, not only the component.
        GameObject.Destroy(this.gameObject);
    }

    public virtual void Main()
    {
    }
}
[Serializable]
public class AudioAmountObject
{
    /// <summary>
    /// Held as object; the manager casts it back to AudioSource, and a destroyed source then reads
    /// as null.
    /// </summary>
    public object @ASObject;
    public bool @IsBreak;
    /// <summary>
    /// The source's priority when it was admitted; the manager sorts by this value and compares new
    /// sources against it for eviction.
    /// </summary>
    public int @Priority;
    public AudioPriorityKind @Kind;
    public AudioDelay @DelayTime;
    public AudioAmountObject(object obj, AudioPriorityKind kind, bool isbreak, int priority, AudioDelay delaytime)
    {
        @ASObject = obj;
        @IsBreak = isbreak;
        @Priority = priority;
        @Kind = kind;
        @DelayTime = delaytime;
    }
}
[Serializable]
public class AudioAmountManager : MonoBehaviour
{
    /// <summary>
    /// Shared manager used by all static methods; it is set by Create or by the first Start.
    /// </summary>
    private static AudioAmountManager instance;
    /// <summary>
    /// Cap on tracked entries in objectArray and on the size of the fixed source pool; 0 makes Add
    /// and AddMusic return without doing anything.
    /// </summary>
    public int @maxAmounts;
    /// <summary>
    /// AudioAmountObject entries, re-sorted after each admission so that larger Priority values
    /// come first.
    /// </summary>
    public UnityScript.Lang.Array @objectArray;
    /// <summary>
    /// Number of tracked sources found playing, recounted on every admission attempt.
    /// </summary>
    public int @LifeObjAmounts;
    /// <summary>
    /// Per-kind thresholds: when the list is full, a BOOM or FIRE request evicts a same-kind entry
    /// only if at least this many of that kind are playing.
    /// </summary>
    public int @EnemyBoomAmounts;
    public int @EnemyFireAmounts;
    private int @EnemyBoomCnt;
    private int @EnemyFireCnt;
    public float @ManagerMusicVolume;
    public float @ManagerSoundVolume;
    public AudioSource @MusicAS;
    public bool @MusicLoop;
    /// <summary>
    /// Raw track volume before the manager music volume is applied; MusicAS.volume is the product
    /// of the two.
    /// </summary>
    public float @MusicVolume;
    /// <summary>
    /// True hands out sources from a pool parented to the manager and reused round-robin; false
    /// creates a new object under the caller's transform for each sound.
    /// </summary>
    public bool @isFixedAS;
    public UnityScript.Lang.Array @fixedASArray;
    /// <summary>
    /// Next pool slot to hand out; it wraps to 0 when it reaches maxAmounts.
    /// </summary>
    public int @fixedASIdx;
    /// <summary>
    /// Copy of the pool size, refreshed by each CreatASObject call.
    /// </summary>
    public int @testFixedASAmounts;
    public AudioAmountManager()
    {
        maxAmounts = 10;
        EnemyBoomAmounts = 1;
        EnemyFireAmounts = 2;
        ManagerMusicVolume = ConstInstance.musicVolume;
        ManagerSoundVolume = ConstInstance.soundVolume;
        isFixedAS = true;
    }

    public virtual void Awake()
    {
        // Keeps the manager's object across scene loads, so the music source and the pooled
        // sources parented to it persist too.
        UnityEngine.Object.DontDestroyOnLoad(this);
    }

    public virtual void Start()
    {
        // Keeps the first instance, with its lists; a manager placed in a scene after one exists
        // is not registered.
        if (instance == null)
        {
            instance = this;
            objectArray = new UnityScript.Lang.Array();
            fixedASArray = new UnityScript.Lang.Array();
        }
    }

    /// <summary>
    /// On an existing manager, every tracked source is stopped and the pool is destroyed before the
    /// new cap is stored.
    /// </summary>
    public static void Init(int maxamount)
    {
        // Zero only triggers a warning; it is still stored and disables the Add and AddMusic
        // paths.
        if (maxamount == 0)
        {
            if (Debug.isDebugBuild) Debug.LogWarning(" *maxamount number  is  0 !");
        }

        if (instance == null)
        {
            Create();
            instance.maxAmounts = maxamount;
        }
        else
        {
            Clear();
            instance.maxAmounts = maxamount;
        }
    }

    /// <summary>
    /// Lazy singleton. The instance is created here whenever a static method needs it, unless a
    /// manager placed in a scene registered itself in Start.
    /// </summary>
    public static void Create()
    {
        if (instance == null)
        {
            // The lists are built here because the new component's Start finds instance already
            // set and skips its own list setup.
            instance = new GameObject("AudioAmountManager").AddComponent("AudioAmountManager") as AudioAmountManager;
            instance.objectArray = new UnityScript.Lang.Array();
            instance.fixedASArray = new UnityScript.Lang.Array();
        }
    }

    public static void SetManagerMusicVolume(float vol)
    {
        Create();
        instance.ManagerMusicVolume = vol;
        // Only the upper bound is clamped: 1.5 becomes 1, and lower values are stored unchanged.
        if (!(instance.ManagerMusicVolume <= 1)) instance.ManagerMusicVolume = 1;
        // Applied to the playing music at once; for example, manager 0.5 times track 0.8 gives a
        // source volume of 0.4.
        if (instance.MusicAS != null) instance.MusicAS.volume = instance.ManagerMusicVolume * instance.MusicVolume;
    }

    public static float GetManagerMusicVolume()
    {
        Create();
        return instance.ManagerMusicVolume;
    }

    public static void SetManagerSoundVolume(float vol)
    {
        AudioAmountManager.Create();
        AudioAmountManager.instance.ManagerSoundVolume = vol;
        // Unlike the music setter, this does not touch sources already playing; the value is
        // applied when the core Add admits a source.
        if (!(AudioAmountManager.instance.ManagerSoundVolume <= 1)) AudioAmountManager.instance.ManagerSoundVolume = 1;
    }

    public static float GetManagerSoundVolume()
    {
        AudioAmountManager.Create();
        return AudioAmountManager.instance.ManagerSoundVolume;
    }

    public static void AddMusic(AudioClip clip, AudioPriorityKind kind, bool isbreak, bool isloop, int priority, float volume)
    {
        Create();
        if (instance.maxAmounts == 0) return;
        // Builds the single Music source once, under the manager so it survives scene loads, and
        // reuses it on later calls.
        if (instance.MusicAS == null)
        {
            GameObject go = new GameObject("Music");
            AudioSource asobj = (AudioSource)go.AddComponent(typeof(AudioSource));
            asobj.playOnAwake = true;
            asobj.clip = clip;
            asobj.loop = isloop;
            go.transform.parent = instance.transform;
            instance.MusicAS = asobj;
        }

        instance.MusicAS.priority = priority;
        // The given volume is stored as the raw track volume; the overload called next multiplies
        // it by the manager music volume.
        instance.MusicAS.volume = volume;
        instance.MusicVolume = volume;
        AudioAmountManager.AddMusic(instance.MusicAS, clip, kind, isbreak, isloop);
    }

    public static void AddMusic(AudioSource asobj, AudioClip clip, AudioPriorityKind kind, bool isbreak, bool isloop)
    {
        Create();
        if (instance.maxAmounts == 0) return;
        asobj.loop = isloop;
        // Passing a different source makes it the music source and takes its current volume as the
        // raw track volume.
        if (asobj != instance.MusicAS)
        {
            instance.MusicAS = asobj;
            instance.MusicVolume = asobj.volume;
        }

        instance.MusicLoop = isloop;
        // MusicVolume is the raw track volume, so the manager setting is applied on top of it once,
        // however often the same source is passed again.
        instance.MusicAS.volume = instance.ManagerMusicVolume * instance.MusicVolume;
        // A new clip restarts playback, while the same clip is only resumed when stopped, so
        // repeated calls do not restart a running track.
        if (instance.MusicAS.clip != clip)
        {
            instance.MusicAS.clip = clip;
            instance.MusicAS.Play();
        }
        else if (!instance.MusicAS.isPlaying)
        {
            instance.MusicAS.Play();
        }
    }

    public static void StopMusic()
    {
        Create();
        // Stop rewinds the music, whereas PauseMusic keeps the playback position.
        if (instance.MusicAS != null) instance.MusicAS.Stop();
    }

    public static void PauseMusic()
    {
        Create();
        if (instance.MusicAS != null) instance.MusicAS.Pause();
    }

    public static AudioSource CreatASObject(Transform tf, int priority, float time_to_destroy, AudioClip clip, AudioPriorityKind kind, bool isbreak, bool isloop, AudioDelay delaytime, float volume)
    {
        AudioSource asobj = null;
        GameObject go = null;
        // Reads instance without calling Create, so it relies on a caller such as Add having
        // created the manager.
        if (instance.isFixedAS)
        {
            // Until the pool reaches maxAmounts, each call adds a new pooled source; with a cap of
            // 3, calls one to three create MySound0 to MySound2 and move the index to 1, 2 and
            // then 0.
            if (instance.fixedASArray.length < instance.maxAmounts)
            {
                go = new GameObject("MySound" + instance.fixedASArray.length);
                asobj = (AudioSource)go.AddComponent(typeof(AudioSource));
                asobj.playOnAwake = false;
                asobj.priority = priority;
                asobj.clip = clip;
                asobj.loop = isloop;
                asobj.volume = volume;
                asobj.bypassEffects = true;
                go.transform.parent = instance.transform;
                go.transform.localPosition = Vector3.zero;
                instance.fixedASArray.Add(asobj);
                instance.fixedASIdx++;
                // Advancing the index during creation means reuse starts at slot 0, the oldest
                // source, once the pool is full.
                if (instance.fixedASIdx >= instance.maxAmounts) instance.fixedASIdx = 0;
            }
            else
            {
                // Reuse overwrites the clip, priority and volume of the slot's source whether or
                // not it is still playing; when the index is outside the pool, the method returns
                // null.
                if (instance.fixedASArray.length > 0 && instance.fixedASIdx < instance.fixedASArray.length)
                {
                    asobj = instance.fixedASArray[instance.fixedASIdx] as AudioSource;
                    asobj.priority = priority;
                    asobj.clip = clip;
                    asobj.loop = isloop;
                    asobj.volume = volume;
                    asobj.bypassEffects = true;
                    instance.fixedASIdx++;
                    if (instance.fixedASIdx >= instance.maxAmounts) instance.fixedASIdx = 0;
                }
            }
        }
        else
        {
            go = new GameObject("MySound");
            asobj = (AudioSource)go.AddComponent(typeof(AudioSource));
            asobj.playOnAwake = false;
            asobj.priority = priority;
            asobj.clip = clip;
            asobj.loop = isloop;
            asobj.volume = volume;
            asobj.bypassEffects = true;
            // A non-pooled source gets a RemoverMyObject with removeTime set to time_to_destroy
            // and is placed at the origin of tf, so it follows that transform.
            RemoverMyObject tRO = go.AddComponent("RemoverMyObject") as RemoverMyObject;
            tRO.removeTime = time_to_destroy;
            go.transform.parent = tf;
            go.transform.localPosition = Vector3.zero;
        }

        instance.testFixedASAmounts = instance.fixedASArray.length;
        return asobj;
    }

    /// <summary>
    /// These overloads fill in no loop, AudioDelay.Zero and volume 1 unless given, and forward to
    /// the full overload.
    /// </summary>
    public static AudioSource Add(Transform tf, int priority, float time_to_destroy, AudioClip clip, AudioPriorityKind kind, bool isbreak)
    {
        return AudioAmountManager.Add(tf, priority, time_to_destroy, clip, kind, isbreak, false, AudioDelay.Zero, 1f);
    }

    public static AudioSource Add(Transform tf, int priority, float time_to_destroy, AudioClip clip, AudioPriorityKind kind, bool isbreak, float volume)
    {
        return AudioAmountManager.Add(tf, priority, time_to_destroy, clip, kind, isbreak, false, AudioDelay.Zero, volume);
    }

    public static AudioSource Add(Transform tf, int priority, float time_to_destroy, AudioClip clip, AudioPriorityKind kind, bool isbreak, bool isloop)
    {
        return AudioAmountManager.Add(tf, priority, time_to_destroy, clip, kind, isbreak, isloop, AudioDelay.Zero, 1f);
    }

    public static AudioSource Add(Transform tf, int priority, float time_to_destroy, AudioClip clip, AudioPriorityKind kind, bool isbreak, AudioDelay delaytime)
    {
        return AudioAmountManager.Add(tf, priority, time_to_destroy, clip, kind, isbreak, false, delaytime, 1f);
    }

    public static AudioSource Add(Transform tf, int priority, float time_to_destroy, AudioClip clip, AudioPriorityKind kind, bool isbreak, bool isloop, AudioDelay delaytime, float volume)
    {
        Create();
        // Returns null without creating a source when the cap is 0 or the listener is paused.
        if (instance.maxAmounts == 0 || AudioListener.pause)
        {
            return null;
        }
        else
        {
            AudioSource go = AudioAmountManager.CreatASObject(tf, priority, time_to_destroy, clip, kind, isbreak, isloop, delaytime, volume);
            // The source is returned even when the core Add declines it and does not play it.
            AudioAmountManager.Add(go, clip, kind, isbreak, delaytime);
            return go;
        }
    }

    public static void Add(AudioSource go, AudioClip clip, AudioPriorityKind kind, bool isbreak)
    {
        AudioAmountManager.Add(go, clip, kind, isbreak, AudioDelay.Zero);
    }

    public static void Add(AudioSource go, AudioClip clip, AudioPriorityKind kind, bool isbreak, float volume)
    {
        // The volume is set before admission, which then multiplies it by the manager sound
        // volume; for example, 0.8 and 0.5 give 0.4.
        go.volume = volume;
        AudioAmountManager.Add(go, clip, kind, isbreak, AudioDelay.Zero);
    }

    public static void Add(AudioSource go, AudioClip clip, AudioPriorityKind kind, bool isbreak, AudioDelay delaytime)
    {
        // An entry is evicted only when its IsBreak is true, so only entries added with
        // isbreak = true can be interrupted.
        AudioAmountManager.Create();
        if (instance.maxAmounts == 0 || AudioListener.pause) return;
        AudioAmountObject obj = null;
        AudioSource asobj = null;
        // True means there is room for the request; it only becomes false when the list is full
        // and no entry has been freed yet.
        bool findremove = true;
        int i = 0;
        int ii = 0;
        // Indices of playing BOOM and FIRE entries, gathered by the scan below; both arrays are
        // sized to the cap.
        int[] idx = new int[instance.maxAmounts];
        int[] idx2 = new int[instance.maxAmounts];
        if (instance.objectArray.length >= instance.maxAmounts)
        {
            findremove = false;
            i = 0;
            instance.EnemyBoomCnt = 0;
            instance.EnemyFireCnt = 0;
            // When the list is full, destroyed or stopped entries are pruned first; i does not
            // advance after RemoveAt because the next entry shifts into slot i. Any pruning makes
            // room and skips eviction.
            while (true)
            {
                if (i < instance.objectArray.length)
                {
                    obj = instance.objectArray[i] as AudioAmountObject;
                    asobj = obj.ASObject as AudioSource;
                    // A destroyed AudioSource compares equal to null under Unity's equality, so
                    // entries for removed objects are dropped here.
                    if (asobj == null)
                    {
                        instance.objectArray.RemoveAt(i);
                        findremove = true;
                    }
                    else if (asobj != null && !asobj.isPlaying)
                    {
                        instance.objectArray.RemoveAt(i);
                        findremove = true;
                    }
                    else
                    {
                        if (obj.Kind == AudioPriorityKind.BOOM)
                        {
                            idx[instance.EnemyBoomCnt] = i;
                            instance.EnemyBoomCnt++;
                        }
                        else if (obj.Kind == AudioPriorityKind.FIRE)
                        {
                            idx2[instance.EnemyFireCnt] = i;
                            instance.EnemyFireCnt++;
                        }

                        i++;
                    }
                }
                else
                {
                    break;
                }
            }
            
            if (!findremove)
            {
                // The first interruptible BOOM in list order is stopped and removed; if none is
                // interruptible, the request is dropped. With EnemyBoomAmounts 1 and one
                // non-interruptible BOOM playing, a new BOOM returns here without playing.
                if (kind == AudioPriorityKind.BOOM && instance.EnemyBoomCnt >= instance.EnemyBoomAmounts)
                {
                    ii = 0;
                    for (i = 0; i < instance.EnemyBoomCnt; i++)
                    {
                        object objRef_obj = instance.objectArray[idx[i]];
                        if (!(objRef_obj is AudioAmountObject)) objRef_obj = Boo.Lang.Runtime.RuntimeServices.Coerce(objRef_obj, typeof(AudioAmountObject));
                        obj = (AudioAmountObject)objRef_obj;
                        if (obj.IsBreak)
                        {
                            (obj.ASObject as AudioSource).Stop();
                            instance.objectArray.RemoveAt(idx[i]);
                            findremove = true;
                            break;
                        }
                    }

                    if (!findremove) return;
                }

                // FIRE follows the same rule as BOOM; a request below its kind threshold falls
                // through to the priority rule below.
                if (!findremove && kind == AudioPriorityKind.FIRE && instance.EnemyFireCnt >= instance.EnemyFireAmounts)
                {
                    ii = 0;
                    for (i = 0; i < instance.EnemyFireCnt; i++)
                    {
                        object objRef_obj = instance.objectArray[idx2[i]];
                        if (!(objRef_obj is AudioAmountObject)) objRef_obj = Boo.Lang.Runtime.RuntimeServices.Coerce(objRef_obj, typeof(AudioAmountObject));
                        obj = (AudioAmountObject)objRef_obj;
                        if (obj.IsBreak)
                        {
                            (obj.ASObject as AudioSource).Stop();
                            instance.objectArray.RemoveAt(idx2[i]);
                            findremove = true;
                            break;
                        }
                    }

                    if (!findremove) return;
                }

                if (!findremove)
                {
                    // Evicts the first interruptible entry whose Priority is numerically larger
                    // than the new source's priority; for example, a new source at 64 can replace
                    // one at 128. If none qualifies, the request is dropped at the room check
                    // below.
                    for (i = 0; i < instance.objectArray.length; i++)
                    {
                        obj = instance.objectArray[i] as AudioAmountObject;
                        if (go.priority < obj.Priority && obj.IsBreak)
                        {
                            (obj.ASObject as AudioSource).Stop();
                            instance.objectArray.RemoveAt(i);
                            findremove = true;
                            break;
                        }
                    }
                }
            }
        }

        // This pass runs before the room check, so a tracked interruptible entry is refreshed with
        // the new clip, kind and priority even when the request is then dropped. Non-interruptible
        // entries keep their old data.
        instance.LifeObjAmounts = 0;
        bool find = false;
        AudioAmountObject go_obj = null;
        for (i = 0; i < instance.objectArray.length; i++)
        {
            obj = instance.objectArray[i] as AudioAmountObject;
            asobj = obj.ASObject as AudioSource;
            if (asobj != null)
            {
                if (asobj.isPlaying) instance.LifeObjAmounts++;
            }
            else
            {
                continue;
            }

            if (asobj == go)
            {
                find = true;
                if (obj.IsBreak)
                {
                    if (asobj.clip != clip) asobj.clip = clip;
                    obj.Kind = kind;
                    obj.IsBreak = isbreak;
                    obj.Priority = go.priority;
                }
            }
        }
        
        // No room was found, so the request ends here: the volume is not scaled and nothing plays.
        if (!findremove) return;
        go.volume = instance.ManagerSoundVolume * go.volume;
        // Only untracked sources get a new entry, so re-adding a tracked source does not create a
        // duplicate.
        if (!find)
        {
            go_obj = new AudioAmountObject(go, kind, isbreak, go.priority, delaytime);
            instance.objectArray.Add(go_obj);
        }

        // Selection sort, descending by Priority, that also removes destroyed entries. For [64,
        // 128, 0], pass 0 swaps 128 to the front, giving [128, 64, 0], and pass 1 leaves it as it
        // is.
        if (instance.objectArray.length > 1)
        {
            i = 0;
            ii = 0;
            while (true)
            {
                if (i >= (instance.objectArray.length - 1))
                {
                    break;
                }

                obj = instance.objectArray[i] as AudioAmountObject;
                asobj = obj.ASObject as AudioSource;
                if (asobj == null)
                {
                    instance.objectArray.RemoveAt(i);
                }
                else
                {
                    ii = i + 1;
                    while (true)
                    {
                        if (ii >= instance.objectArray.length)
                        {
                            break;
                        }

                        AudioAmountObject obj2 = instance.objectArray[ii] as AudioAmountObject;
                        asobj = obj2.ASObject as AudioSource;
                        if (asobj == null)
                        {
                            instance.objectArray.RemoveAt(ii);
                        }
                        else
                        {
                            if (obj.Priority < obj2.Priority)
                            {
                                AudioAmountObject temp = obj2;
                                instance.objectArray[ii] = instance.objectArray[i];
                                instance.objectArray[i] = temp;
                                obj = temp;	// slot i now holds the higher priority
                            }

                            ii++;
                            if (ii >= instance.objectArray.length)
                            {
                                break;
                            }
                        }
                    }
                    
                    i++;
                    if (i >= (instance.objectArray.length - 1))
                    {
                        break;
                    }
                }
            }
        }

        // Playback starts only when the source is idle; a source that is already playing is not
        // restarted.
        if (!go.isPlaying)
        {
            // AudioDelay.Zero plays at once, otherwise the enum value is passed to Play as a delay
            // in samples; either way the clip plays at the source's volume and loop.
            go.clip = clip;
            if (delaytime == AudioDelay.Zero)
                go.Play();
            else
                go.Play((ulong)delaytime);
        }
    }

    public static void Clear()
    {
        // Reads instance without calling Create, so it needs an existing manager, as Init ensures
        // before calling it. The music source is not touched.
        AudioAmountObject obj = null;
        AudioSource asobj = null;
        int i = 0;
        if (instance.objectArray.length > 0)
        {
            for (i = 0; i < instance.objectArray.length; i++)
            {
                obj = instance.objectArray[i] as AudioAmountObject;
                object tempRef_asobj = obj.ASObject;
                if (!(tempRef_asobj is AudioSource)) tempRef_asobj = Boo.Lang.Runtime.RuntimeServices.Coerce(tempRef_asobj, typeof(AudioSource));
                asobj = (AudioSource)tempRef_asobj;
                if (asobj != null)
                {
                    asobj.Stop();
                    // For sources outside the manager's hierarchy, only the AudioSource component
                    // is destroyed. Pooled sources under the manager survive this step and are
                    // removed as whole GameObjects below.
                    if (asobj.transform.root.transform != instance.transform)
                        UnityEngine.Object.Destroy(asobj);
                }

                obj = null;
            }
            
            instance.objectArray.Clear();
        }

        if (instance.fixedASArray.length > 0)
        {
            for (i = 0; i < instance.fixedASArray.length; i++)
            {
                asobj = instance.fixedASArray[i] as AudioSource;
                if (asobj != null)
                    UnityEngine.Object.Destroy(asobj.transform.gameObject);
            }
            
            // fixedASIdx is not reset here, so a pool rebuilt after Clear continues its
            // round-robin from the old index value.
            instance.fixedASArray.Clear();
        }
    }
    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
