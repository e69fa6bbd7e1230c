/*
 * Handles the player's aiming and firing input. Touches move an on-screen aim cursor or sniper
 * view and press the fire, reload, weapon-switch and grenade buttons; when ConstInstance supplies
 * an xplayInput object, its keys and sticks do the same. Weapon stats are loaded once from
 * WeaponsManager into arrays indexed by slot (weaponMode minus WEAPON_BUTTON_A), while live ammo
 * counts sit in the shared PlayerInfo. Each Update ticks cooldowns, routes touches to buttons or
 * aim movement, then animates the cursor and tips. A shot runs doAttack, then FireOneShot (a
 * raycast or a thrown projectile), then WeaponsManager effects; reloads and weapon changes run as
 * coroutines that coordinate through isReloading and reloadInterrupt.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class InputControl : MonoBehaviour
{
    public GUITexture gui;
    /// <summary>
    /// Five on-screen buttons indexed by the WEAPON_* constants: 0 is fire, 1 is reload, 2 and 3
    /// are the two guns, and 4 is the grenade. Awake wraps each one in a CustomButton.
    /// </summary>
    public GUITexture[] weaponTexture = new GUITexture[5];
    /// <summary>
    /// Ammo labels for slots 0 to 2, that is, the weapon button index minus WEAPON_BUTTON_A.
    /// </summary>
    public GUIText[] bulletText = new GUIText[3];
    public GameObject reloadAnimation;
    protected Paladin.GUI.CustomButton[] weaponButton;
    /// <summary>
    /// Indices into weaponTexture. Subtracting WEAPON_BUTTON_A turns the three weapon buttons into
    /// slots 0, 1 and 2 of the per-weapon arrays.
    /// </summary>
    public static int WEAPON_FIRE = 0;
    public static int WEAPON_RELOAD = 1;
    public static int WEAPON_BUTTON_A = 2;
    public static int WEAPON_BUTTON_B = 3;
    public static int WEAPON_BUTTON_C = 4;
    /// <summary>
    /// The previous weaponMode, recorded before a weapon switch or a grenade throw. While
    /// weaponMode is WEAPON_BUTTON_C, setWeaponMode keeps this gun's icon visible. A value of 0
    /// means there was no earlier weapon, so there is no old cursor to carry the aim from.
    /// </summary>
    protected int lastWeaponMode;
    /// <summary>
    /// The current button index (2, 3 or 4). A value of 0 makes setWeaponMode pick the first
    /// equipped slot that has loaded bullets.
    /// </summary>
    public int weaponMode;
    public bool canUseGrenade = true; // True, can use grenades; Fasle, can't touch.
    public bool canChangeWeapon = true;	// True, can change weapons; Fasle, can't touch.
    public GUIText weaponTips;
    public GUITexture weaponTipsTexture;
    /// <summary>
    /// Wrap width passed to lineWrap for English tips.
    /// </summary>
    protected int chars_per_Line = 32;
    protected bool isShowTips = false;
    /// <summary>
    /// Seconds a tip stays visible. Update counts tipsPasstime up toward it, and every
    /// showWeaponTips(true) resets the count.
    /// </summary>
    protected float tipsShowTime = 2;
    protected float tipsPasstime;
    /// <summary>
    /// Per-slot weapon stats filled by InitWeaponsData from GetWeaponsData columns 0 to 10; slot 2
    /// is the grenade. bulletMagazineCount holds the magazine size and bulletMagazineTotal the
    /// starting reserve, and resetMagazine restores both.
    /// </summary>
    protected int[] bulletMagazineCount = new int[3];
    protected int[] bulletMagazineTotal = new int[3];
    /// <summary>
    /// Shoot mode codes as this class reads them. Modes 1, 4 and 101 repeat while held; modes 2 and
    /// 4 use the sniper view. Modes 3 and 5 to 99 fire that many pellets, and modes 100 and up
    /// throw a projectile instead of casting a ray.
    /// </summary>
    protected int[] bulletShootMode = new int[3];
    protected float[] WeaponShootTime = new float[3];
    protected int[] WeaponAccuracyDeviation = new int[3];
    protected int[] WeaponRecoil = new int[3];
    protected float[] WeaponPower = new float[3];
    protected float[] WeaponPowerReduction = new float[3];
    protected float[] bulletReloadTime = new float[3];
    protected float[] WeaponRecoveryUnit = new float[3];
    protected float[] WeaponRecoveryTime = new float[3];
    protected int[] hitFlyPower = new int[3];
    /// <summary>
    /// Seconds since each slot last fired, grown for every slot in each Update. doAttack fires only
    /// once this passes WeaponShootTime, then sets it back to zero.
    /// </summary>
    protected float[] WeaponCoolTime = new float[3];
    protected bool isRepeatFire;
    /// <summary>
    /// Only reloadBullet sets and clears isReloading. changeWeaponMode raises reloadInterrupt to
    /// cut a reload short, then waits for isReloading to clear.
    /// </summary>
    protected bool isReloading;
    protected bool reloadInterrupt;
    protected AnimatedTextureUV animatedTextureUV;
    protected bool isSniperMode;
    /// <summary>
    /// Set by a low-damage grenade throw. flashTime then counts that damage value down as seconds,
    /// and ConstInstance.refreshFlashedComboKill runs when it expires or when another grenade is
    /// thrown.
    /// </summary>
    protected bool isFlashed = false;
    protected float flashTime = 0f;
    
    protected float WEAPON_ALPHA_DISABLED = 0.125f; 
    protected float WEAPON_ALPHA_NORMAL = 0.25f; 
    protected float WEAPON_ALPHA_FOCUS = 0.375f; 

    /// <summary>
    /// In Touch mode the left finger aims absolutely through the gui panel; in Relative mode it
    /// moves the aim by finger deltas. setControlMode overwrites this value from ConstInstance.
    /// </summary>
    public Game_Control controlMode = Game_Control.Touch;
    /// <summary>
    /// The ends of the Lerp range for sensitivityValue. Awake overwrites these inspector values
    /// according to screen width.
    /// </summary>
    public float sensitivityMax_Touch = 4;
    public float sensitivityMin_Touch = 1.2f;
    public float sensitivityMax_Relative = 4;
    public float sensitivityMin_Relative = 1.2f;
    /// <summary>
    /// setControlMode divides this by 10 to get the Lerp factor, so a degree of 10 reaches the Max
    /// ends.
    /// </summary>
    protected int sensitivityDegree = 5; // 1~10
    /// <summary>
    /// Movement summed since the aim last moved. With a shake level above zero, the aim follows
    /// only once this sum exceeds the threshold.
    /// </summary>
    protected Vector2 AccumulativeMoveDistance = Vector2.zero; // Shake Level
    protected Vector2 lastPosition = Vector2.zero; // Shake Level
    protected Vector2 lastdetaPosition = Vector2.zero; // Shake Level
    /// <summary>
    /// Base thresholds in pixels. Awake scales them by the screen's X scale, and they are
    /// multiplied by the shake level when used.
    /// </summary>
    protected float MinmumTouchMoveDistance = 0.75f; // Shake Level
    protected float MinmumRelativeMoveDistance = 0.75f; // Shake Level
    /// <summary>
    /// Lower-left corner of the touch panel. It is subtracted from a touch position before scaling
    /// to screen space.
    /// </summary>
    protected Vector2 TouchRect_Offset = new Vector2(0,0);
    /// <summary>
    /// Ratio between the screen and the touch panel: the panel is the screen size divided by it,
    /// and panel positions are multiplied by it.
    /// </summary>
    protected float sensitivityValue;
    /// <summary>
    /// CalcPrecisionValue measures finger speed per PrecisionTimePeriod and compares it against
    /// these two distances. The result blends the multiplier between the shake level's
    /// PrecisionEffectValue entry and 1.
    /// </summary>
    protected float PrecisionMinmumDistance = 2.0f; // Shake Level
    protected float PrecisionMaxmumDistance = 10f; // Shake Level
    protected float PrecisionTimePeriod = 0.05f; // Shake Level
    /// <summary>
    /// Indexed by ConstInstance.getShakeLevel(). Each entry is the multiplier applied to the
    /// slowest finger movement at that level.
    /// </summary>
    protected float[] PrecisionEffectValue = new float[]{1.0f,0.75f,0.5f,0.25f}; // Shake Level
    /// <summary>
    /// When fixTouchPostion is true, a left finger that slides off the panel aims at the edge point
    /// where the line from the panel centre to the finger crosses. The top and right edges are
    /// always tried; fixFullDirection adds the bottom and left edges.
    /// </summary>
    private bool fixTouchPostion = true;
    private bool fixFullDirection = false;
    /// <summary>
    /// The panel blinks for initShowTouchPanelTime frames at start-up. After that it shows only
    /// while the left finger is outside it.
    /// </summary>
    private bool showTouchPanel = true;
    private bool initShowTouchPanel = true;
    private int  initShowTouchPanelTime = 75;
    protected int PrecisionCacheCount = 5; // Shake Level
    /// <summary>
    /// Ring buffer of the move finger's recent times and positions; PrecisionCacheIndex is the next
    /// slot to write.
    /// </summary>
    protected float[] PrecisionCacheTime = new float[5]; // Shake Level
    protected Vector2[] PrecisionCachePosition = new Vector2[5]; // Shake Level
    protected int PrecisionCacheIndex = 0; // Shake Level

    public GUITexture[] aimTexture = new GUITexture[3];
    /// <summary>
    /// Sniper overlay per slot. Start loads entries only for slots 0 and 1 with shoot mode 2 or 4;
    /// a null entry leaves the sniper cursor texture unchanged.
    /// </summary>
    public Texture2D[] sniperTexture = new Texture2D[2];
    protected GUITexture aimCurser;
    public Camera sniperCamera;
    public GUITexture sniperAimCurser;
    public GUITexture sniperAimCurser_In;
    /// <summary>
    /// The object the sniper camera looks at. It is kept under the aim point at the fixed screen
    /// depth stored in sniperDummy_Z.
    /// </summary>
    public GameObject sniperDummy;
    /// <summary>
    /// Frames and timing for the IsUseM134 cursor. aimM134TimeCnt rises while firing, up to
    /// aimM134Time[2], and falls otherwise. The count selects a kind from 0 to 3; each kind's frame
    /// list is in aimM134TextureList, where 255 ends a list, and its frame time is in
    /// aimM134TextureSpeed.
    /// </summary>
    protected Texture2D[] aimM134Texture = new Texture2D[4];
    protected int aimM134TextureIdx;
    protected float aimM134TextureIdxCnt;
    protected int aimM134TextureKind;
    protected float[] aimM134Time = {0f,0.1f,0.5f,0.5f};
    protected float aimM134TimeCnt;
    protected int[][] aimM134TextureList = {new int[]{0,255,255},new int[]{1,255,255},new int[]{2,3,255},new int[]{2,3,255}};
    protected float[] aimM134TextureSpeed = {0f,0.1f,0.1f,0.03f};
    protected bool aimM134isFire;
    protected AdjustSniperCamera sniperCameraScript;
    protected AdjustGUIOnScreenScript sniperAimCurserScript;
    protected AdjustGUIOnScreenScript aimCurserScript;
    protected AdjustGUIOnScreenScript lastAimCurserScript;
    /// <summary>
    /// Screen depth of sniperDummy, captured in Awake and stored as a boxed float.
    /// </summary>
    protected System.Object sniperDummy_Z;
    /// <summary>
    /// Finger ids that hold the move role and the fire role; -1 means no finger holds it.
    /// </summary>
    protected int lastLeftFingerId = -1;
    protected int lastRightFingerId = -1;
    protected Rect defaultRect;
    protected Vector2 guiTouchOffset;  
    protected Vector2 guiCenter;  
    protected ParticleEmitter hitParticles;
    protected bool isPause = false;
    protected bool islockKey = false;
    protected bool isFireAnimation ;
    protected float fireAnimationPeriod = 0.2f;
    protected float fireAnimationDeltaTime ;
    protected float fireAnimationScale = 1.2f;
    protected Vector2 fireAnimationShift ;
    protected float SniperAnimationOffset = 10f;

    protected WeaponsManager myWM;
    /// <summary>
    /// Pixel offsets from the shot's screen point where shell-case and muzzle-light effects spawn,
    /// scaled in Awake. The Z depth fields are distances along the camera ray.
    /// </summary>
    [HideInInspector]
    public Vector2 ShellCasePosOffset = new Vector2(0,0);
    protected float ShellCaseZDepth = 1.5f;
    protected float GrenadeZDepth = 0.5f;
    protected float MGLGrenadeZDepth = 3.0f;
    protected float MGLGrenadeReviseY = -0.2f;
    [HideInInspector]
    public Vector2 fireLightPosOffset = new Vector2(0,-40);
    protected float fireLightZDepth = 1.5f;
    public LayerMask layerMask;
    /// <summary>
    /// Set by setWeaponMode for the current weapon and passed on to FireOneShot.
    /// </summary>
    protected float range;
    protected float force;
    protected float damage;
    /// <summary>
    /// The aim of the last gun shot, after any AimHeart deviation.
    /// </summary>
    protected Vector2 aimsave = Vector2.zero;
    
    protected AimHeart aimheartScript;
    protected GameControlBase gameControl;
    protected ItemHandler itemHandler;
    protected EnemyDoing enemyDoingScript;
    protected PlayerInfo playerInfo;

    protected XperiaPlayInput xplayInput;
    protected bool xplaySwitchHeld;	// the switch keys were down on the frame before
    public float sensitivityMaxKey_max = 14;		// escape toward
    public float sensitivityMaxKey_min = 8;	// escape toward
	public float sensitivityMinKey_max = 1.2f;		// advance
    public float sensitivityMinKey_min = 0.8f;		// advance
    public float sensitivityMaxStick_max = 8;	// left stick x
    public float sensitivityMaxStick_min = 12;
    public float sensitivityMinStick_max = 20;		// right stick x+y
    public float sensitivityMinStick_min = 30;

    private AudioObjectResource playerFireSoundScript;
    private float teachingCnt;
    private float teachingMoveCnt;
    /// <summary>
    /// Indexed by the TipsIndex argument of showWeaponTips. Outside en_US builds,
    /// weaponTipsTextureName gives the texture shown instead of the text.
    /// </summary>
    private string[] weaponTipsString = {"Cannot change!!!\nYou just have current one weapon.",
                                     "Cannot change!!!\nAnother weapon's bullets have run out.",
                                     "Current weapon's bullet has run out! Auto change to sub-weapon.",
                                     "The grenade has run out!",
                                     "Cannot change weapon in this game mode.",
                                     "Cannot use grenades in this game mode!"
                                   };
    private string[] weaponTipsTextureName = {"font_game04",
                                              "font_game04",
                                              "font_game04",
                                              "font_game05",
                                              "font_game06",
                                              "font_game07"};
    
    /// <summary>
    /// Copies stats for slots 0 to 2 (weaponTexture.Length minus WEAPON_BUTTON_A) from
    /// WeaponsManager for each equipped item. A slot whose EquipmentIndex is -1 keeps zeroed
    /// arrays. It needs the playerInfo set in Awake.
    /// </summary>
    public virtual void InitWeaponsData()
    {
        myWM = GetComponent("WeaponsManager") as WeaponsManager;

        int idx;
        for (int i=0;i<weaponTexture.Length-WEAPON_BUTTON_A;i++){
            idx = playerInfo.EquipmentIndex[i];
            if(idx != -1){
                bulletMagazineCount[i] = (int)myWM.GetWeaponsData(i, idx , 0);
                bulletMagazineTotal[i] = playerInfo.bulletCurrentTotal[i];	// the reserve the level starts with
                bulletShootMode[i]     = (int)myWM.GetWeaponsData(i, idx , 1);
                WeaponShootTime[i]     = myWM.GetWeaponsData(i, idx , 2);
                WeaponAccuracyDeviation[i] = (int)myWM.GetWeaponsData(i, idx , 3);
                WeaponRecoil[i]           = (int)myWM.GetWeaponsData(i, idx , 4);
                WeaponPower[i]         = myWM.GetWeaponsData(i, idx , 5);
                WeaponPowerReduction[i]= myWM.GetWeaponsData(i, idx , 6);
                bulletReloadTime[i]    = myWM.GetWeaponsData(i, idx , 7);
                WeaponRecoveryUnit[i]  = myWM.GetWeaponsData(i, idx , 8);
                WeaponRecoveryTime[i]  = myWM.GetWeaponsData(i, idx , 9);
                hitFlyPower[i]         = (int)myWM.GetWeaponsData(i, idx , 10);
                // When weapons can't be changed, sniper mode 2 becomes mode 0, so that weapon aims
                // with the normal cursor instead of the sniper view.
                if (!canChangeWeapon && bulletShootMode[i] == 2)
                    bulletShootMode[i] = 0;
            }
        }
    }
    
    /// <summary>
    /// Plays clip idx through the resource script on this object's AudioSource. If there is no
    /// AudioSource yet, idx is first checked against Clips and a source is added, set up from the
    /// resource's priority and volume, so the later GetComponent finds it. Callers use slot*2 for a
    /// shot and slot*2+1 for a reload.
    /// </summary>
    public virtual void PlayFireSound(int idx)
    {
        if (playerFireSoundScript == null)
            return;
        if (GetComponent<AudioSource>()){
            playerFireSoundScript.PlaySound(GetComponent<AudioSource>(), idx);
        }else{
            if (idx >= playerFireSoundScript.Clips.Length)
                return;
            AudioSource tmpAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
            tmpAudioSource.playOnAwake = false;
            tmpAudioSource.priority = playerFireSoundScript.Priority;
            tmpAudioSource.clip = playerFireSoundScript.Clips[idx];
            tmpAudioSource.loop = false; // False
            tmpAudioSource.volume = playerFireSoundScript.Volume;
            tmpAudioSource.bypassEffects = true;
            playerFireSoundScript.PlaySound(GetComponent<AudioSource>(), idx);
        }
    }
    
    /// <summary>
    /// Stops whatever the shared AudioSource is playing; this is how reloadBullet ends its reload
    /// sound.
    /// </summary>
    public virtual void StopFireSound()
    {
        if (GetComponent<AudioSource>())
            GetComponent<AudioSource>().Stop();
    }
    
    /// <summary>
    /// Works like PlayFireSound but draws from OtherClips; showWeaponTips uses index 3.
    /// </summary>
    public virtual void PlayOtherSound(int idx)
    {
        if (playerFireSoundScript == null)
            return;
        if (GetComponent<AudioSource>() != null)
            playerFireSoundScript.PlayOtherSound(GetComponent<AudioSource>(),idx);
        else
        {
            if(idx >= playerFireSoundScript.OtherClips.Length)
                return;

            AudioSource tmpAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
            tmpAudioSource.playOnAwake = false;
            tmpAudioSource.priority = playerFireSoundScript.Priority;
            tmpAudioSource.clip = playerFireSoundScript.OtherClips[idx];
            tmpAudioSource.loop = false; // False
            tmpAudioSource.volume = playerFireSoundScript.Volume;
            tmpAudioSource.bypassEffects = true;
            playerFireSoundScript.PlayOtherSound(GetComponent<AudioSource>(),idx);
        }
    }
    
    public virtual void Awake()
    {
        if (Debug.isDebugBuild)
            Debug.Log("InputControl Awake() : Android set sensitivity");
        // Screens wider than 960 pixels get higher maximum ends. The same sensitivity degree
        // therefore gives a smaller touch panel and faster key movement.
        if (Screen.width > 960)
        {
          sensitivityMax_Touch = 5f;
          sensitivityMin_Touch = 1.2f;
          sensitivityMax_Relative = 5f;
          sensitivityMin_Relative = 1.2f;
          
          sensitivityMaxKey_max = 18;
          sensitivityMaxKey_min = 10;
          sensitivityMinKey_max = 1.2f;
          sensitivityMinKey_min = 0.7f;
          sensitivityMaxStick_max = 6;
          sensitivityMaxStick_min = 14;
          sensitivityMinStick_max = 18;
          sensitivityMinStick_min = 26;
            
        }else
        {
            sensitivityMax_Touch = 3f;
            sensitivityMin_Touch = 1.2f;
            sensitivityMax_Relative = 3f;
            sensitivityMin_Relative = 1.2f;
            
             sensitivityMaxKey_max = 16;
             sensitivityMaxKey_min = 8;
             sensitivityMinKey_max = 1.2f;
             sensitivityMinKey_min = 0.6f;
             sensitivityMaxStick_max = 6;
             sensitivityMaxStick_min = 14;
             sensitivityMinStick_max = 20;
             sensitivityMinStick_min = 28;
        }
        // Pixel thresholds are multiplied by the current X scale so they stay proportional to the
        // screen. resetPrecisionCache reads the screen size for its fill position.
        MinmumTouchMoveDistance *= Paladin.Util.ScreenParameter.getCurrentScaleX();
        MinmumRelativeMoveDistance *= Paladin.Util.ScreenParameter.getCurrentScaleX();
        PrecisionMinmumDistance *= Paladin.Util.ScreenParameter.getCurrentScaleX();
        PrecisionMaxmumDistance *= Paladin.Util.ScreenParameter.getCurrentScaleX();
        resetPrecisionCache();
        weaponButton = new Paladin.GUI.CustomButton[weaponTexture.Length];
        for (int i=0; i<weaponTexture.Length; ++i)
            weaponButton[i] = new Paladin.GUI.CustomButton(weaponTexture[i]);
        animatedTextureUV = reloadAnimation.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
        reloadAnimation.active = false;
        // Records the dummy's screen depth once and moves it to the screen centre at that depth.
        // setAimPosition later keeps it under the aim at the same depth so the sniper camera can
        // LookAt it.
        if (sniperCamera){
            sniperCamera.enabled = false;
            sniperDummy_Z = Camera.main.WorldToScreenPoint(sniperDummy.transform.position).z;
            sniperDummy.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height/2,(float)sniperDummy_Z));
            sniperCameraScript = sniperCamera.GetComponent(typeof(AdjustSniperCamera)) as AdjustSniperCamera;
            sniperAimCurserScript = sniperAimCurser.GetComponent(typeof(AdjustGUIOnScreenScript)) as AdjustGUIOnScreenScript;
            SniperAnimationOffset *= Paladin.Util.ScreenParameter.getCurrentScaleX();
        }
        // InitWeaponsData in Start reads playerInfo, so it must be assigned here in Awake.
        playerInfo = ConstInstance.getPlayerInfo();
        TouchRect_Offset *= Paladin.Util.ScreenParameter.getCurrentScaleX();
        ShellCasePosOffset *= Paladin.Util.ScreenParameter.getCurrentScaleX();
        fireLightPosOffset *= Paladin.Util.ScreenParameter.getCurrentScaleX();
        gui.color = Color.white;
    }
    
    public virtual void Start()
    {
        if (Debug.isDebugBuild)
            Debug.Log("InputControl Start()");
        xplayInput = ConstInstance.GetXPlayInputObject();
        gameControl = GetComponent(typeof(GameControlBase)) as GameControlBase;
        aimheartScript = (AimHeart)GetComponent(typeof(AimHeart));
        hitParticles = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
        if (hitParticles)
            hitParticles.emit = false;
        // Order matters here: InitWeaponsData fills bulletShootMode, which the aim-texture loop
        // reads, and setWeaponMode needs both the textures and the weapon data.
        InitWeaponsData();
        setControlMode();
        int i;
        if (canChangeWeapon)
        {
            // Only equipped slots get textures. Slots 0 and 1 with mode 2 or 4 get a sniper
            // overlay instead of a normal cursor, and the grenade slot always gets a normal
            // cursor.
            for (i = 0; i < aimTexture.Length; i++)
                if (playerInfo.EquipmentIndex[i] != -1)
                {
                    if (i < 2 && (bulletShootMode[i] == 2 || bulletShootMode[i] == 4))
                    {
                        sniperTexture[i] = ConstInstance.getWeaponSniperAim(i);
                    }
                    else
                    {
                        aimTexture[i].texture = ConstInstance.getWeaponNoramlAim(i);
                    }
                }
        }
        else
        {
            // With switching locked, only the slot of the weaponMode already set on the component
            // gets a cursor texture.
            aimTexture[weaponMode - WEAPON_BUTTON_A].texture = ConstInstance.getWeaponNoramlAim(weaponMode - WEAPON_BUTTON_A);
        }
        setWeaponMode();

        // For this weapon the current cursor gets a fixed inset and pivot, and its adjust script's
        // Awake is rerun to apply them. Frame 0 is the texture already on the cursor, and frames 1
        // to 3 are loaded from Resources by the item's aim-texture name.
        if (IsUseM134())
        {
            aimCurserScript = (AdjustGUIOnScreenScript)aimCurser.GetComponent(typeof(AdjustGUIOnScreenScript));
            aimCurser.guiTexture.pixelInset = new Rect(346, 30, 268, 352);
            aimCurserScript.aligmentPivot = new Vector2(134, 328);
            aimCurserScript.Awake();
            for (i = 0; i < aimM134Texture.Length; i++)
            {
                if (i == 0)
                    aimM134Texture[i] = (Texture2D)aimCurser.texture;
                else
                    aimM134Texture[i] = (Texture2D)Resources.Load("GUI/Aim/" + LevelData.ItemFullData[0][15][LevelData.ITEM_AIM_TEXTURE] + "_" + i, typeof(Texture2D));
            }
        }

        showWeaponTips(false, 0);
        playerFireSoundScript = GetComponent("AudioObjectResource") as AudioObjectResource;
        // English builds show tips as text; all other builds show them as textures.
        weaponTips.enabled = (ConstInstance.buildLocal == Local.en_US);
        weaponTipsTexture.enabled = (ConstInstance.buildLocal != Local.en_US);
    }
    
    public virtual void setControlMode()
    {
        controlMode = ConstInstance.getControlMode();
        sensitivityDegree = ConstInstance.getControlSensitivity();
        if (Debug.isDebugBuild)
            Debug.Log("setControlMode controlMode = " + controlMode);
        if (Debug.isDebugBuild)
            Debug.Log("setControlMode sensitivityDegree = " + sensitivityDegree);
        float tmpValue;
        // In Touch mode the panel is the screen divided by sensitivityValue, anchored at
        // TouchRect_Offset. Example: on a wide screen at degree 5, t = 0.5 gives Lerp(1.2, 5, 0.5)
        // = 3.1. A 1280×720 screen then gets a 412.9×232.3 panel, and a touch at (200, 100) aims
        // at (620, 310).
        if (controlMode == Game_Control.Touch)
        {
            tmpValue = sensitivityDegree / 10.0f;
            sensitivityValue = Mathf.Lerp(sensitivityMin_Touch, sensitivityMax_Touch, tmpValue);
            gui.pixelInset = new Rect( TouchRect_Offset.x, TouchRect_Offset.y, Screen.width/sensitivityValue, Screen.height/sensitivityValue);
            if (xplayInput!= null)
            {
                // Move
                xplayInput.EndMoveSpeed = Mathf.Lerp(sensitivityMaxKey_min , sensitivityMaxKey_max , tmpValue);
                xplayInput.MoveSpeed = Mathf.Lerp(sensitivityMinKey_min , sensitivityMinKey_max , tmpValue);
                // Stick
                xplayInput.StickVectorRatioX = Mathf.Lerp(sensitivityMaxStick_min , sensitivityMaxStick_max , tmpValue);
                xplayInput.StickVectorRatioY = xplayInput.StickVectorRatioX + (xplayInput.StickVectorRatioX /2);
                xplayInput.StickVectorRatioMini = Mathf.Lerp(sensitivityMinStick_min , sensitivityMinStick_max , tmpValue);
                if (Debug.isDebugBuild)
                    Debug.Log("setControlMode - xplayInput ");
            }
        }
        else
        {
            // Relative mode needs no panel, so the inset is collapsed to zero. Finger deltas are
            // multiplied by sensitivityValue instead.
            sensitivityValue = Mathf.Lerp(sensitivityMin_Relative, sensitivityMax_Relative, sensitivityDegree / 10.0f);
            gui.pixelInset = new Rect(0, 0, 0, 0);
            if (xplayInput!= null)
            {
                tmpValue = sensitivityDegree / 10.0f;
                xplayInput.EndMoveSpeed = Mathf.Lerp(sensitivityMaxKey_min , sensitivityMaxKey_max , tmpValue);
                xplayInput.MoveSpeed = Mathf.Lerp(sensitivityMinKey_min , sensitivityMinKey_max , tmpValue);
                xplayInput.StickVectorRatioX = Mathf.Lerp(sensitivityMaxStick_min , sensitivityMaxStick_max , tmpValue);
                xplayInput.StickVectorRatioY = xplayInput.StickVectorRatioX + (xplayInput.StickVectorRatioX /2);
                xplayInput.StickVectorRatioMini = Mathf.Lerp(sensitivityMinStick_min , sensitivityMinStick_max , tmpValue);
                if (Debug.isDebugBuild)
                    Debug.Log("setControlMode - xplayInput ");
            }
        }
        if (Debug.isDebugBuild)
            Debug.Log("setControlMode sensitivityValue = " + sensitivityValue);
        if (Debug.isDebugBuild)
            Debug.Log("setControlMode gui.pixelInset = " + gui.pixelInset);
    }

    /// <summary>
    /// Intersects segments AB and CD. Every non-crossing case returns Vector2.zero: a point-like
    /// segment, parallel lines, or a crossing outside either segment. A segment counts as
    /// point-like when its summed coordinate differences are exactly zero. Example: A(0,0), B(2,2),
    /// C(0,2), D(2,0) give p = (1,1), which lies inside both spans, so (1,1) is returned.
    /// </summary>
    public virtual Vector2 GetIntersection(Vector2 a,Vector2 b, Vector2 c, Vector2 d)
    {
        Vector2 p = Vector2.zero;//定义临时变量p对象，对象中准备储存交点坐标
       if((Mathf.Abs(b.y-a.y)+Mathf.Abs(b.x-a.x)+Mathf.Abs(d.y-c.y)+Mathf.Abs(d.x-c.x))==0)
        {
            if((c.x-a.x+c.y-a.y)==0)
            {
                if (Debug.isDebugBuild) Debug.Log("ABCD是同一个点！");
            }
            else if (Debug.isDebugBuild) Debug.Log("AB是一个点，CD是一个点，且AC不同！");
            return p;
        }
       if((Mathf.Abs(b.y-a.y)+Mathf.Abs(b.x-a.x))==0)
        {
            if( ((a.x-d.x)*(c.y-d.y)-(a.y-d.y)*(c.x-d.x))==0)
            {
                if (Debug.isDebugBuild) Debug.Log("A、B是一个点，且在CD线段上！");
            }
            else if (Debug.isDebugBuild) Debug.Log("A、B是一个点，且不在CD线段上！");
            return p;
        }
        if((Mathf.Abs(d.y-c.y)+Mathf.Abs(d.x-c.x))==0)
        {
            if( ((d.x-b.x)*(a.y-b.y)-(d.y-b.y)*(a.x-b.x))==0)
            {
                if (Debug.isDebugBuild) Debug.Log("C、D是一个点，且在AB线段上！");
            }
            else if (Debug.isDebugBuild) Debug.Log("C、D是一个点，且不在AB线段上！");
            return p;
        }
           // A zero cross product of the direction vectors means the lines are parallel or
           // collinear. The same expression is the denominator below, so this check also prevents
           // a division by zero.
           if(((b.y-a.y)*(c.x-d.x)-(b.x-a.x)*(c.y-d.y))==0)
        {
              if (Debug.isDebugBuild) Debug.Log("线段平行，无交点！");
          return p;
        }
        //求解交点
      p.x=((b.x-a.x)*(c.x-d.x)*(c.y-a.y)-c.x*(b.x-a.x)*(c.y-d.y)+a.x*(b.y-a.y)*(c.x-d.x))/((b.y-a.y)*(c.x-d.x)-(b.x-a.x)*(c.y-d.y));
      // Both coordinates solve the two line equations as a 2×2 linear system. The p.y denominator
      // is the p.x denominator negated, to match its reordered numerator.
      p.y=((b.y-a.y)*(c.y-d.y)*(c.x-a.x)-c.y*(b.y-a.y)*(c.x-d.x)+a.y*(b.x-a.x)*(c.y-d.y))/((b.x-a.x)*(c.y-d.y)-(b.y-a.y)*(c.x-d.x));

      // A product above a rounding margin (0.01) means p lies outside the span of that segment on
      // that axis. The infinite lines meet, but the segments do not.
      if((p.x-a.x)*(p.x-b.x)>0.01f || (p.x-c.x)*(p.x-d.x)>0.01f || (p.y-a.y)*(p.y-b.y)>0.01f || (p.y-c.y)*(p.y-d.y)>0.01f){
          if (Debug.isDebugBuild) Debug.Log("线段相交于虚交点(" + p.x + "," + p.y + ")！");
          return Vector2.zero;
      }
    else{
          if (Debug.isDebugBuild) Debug.Log("线段相交于点(" + p.x + "," + p.y + ")！");
          return p;
      }
    }
    /// <summary>
    /// Finds where the line from the panel centre to an outside touch leaves the panel. It tries
    /// the top edge first, then the right, then bottom and left only with fixFullDirection. The
    /// crossing is pulled 0.1 pixel inward on the crossed axis. Example: for panel (0,0,400,300)
    /// and touch (500,150), the top edge is parallel and yields zero, while the right edge gives
    /// (400,150), so (399.9,150) is returned. Vector2.zero means no edge was found.
    /// </summary>
    public virtual Vector2 getTouchFixPostion(Rect panel,Vector2 touchPos)
    {
       Vector2 center = new Vector2( (panel.xMin + panel.xMax) / 2 , (panel.yMin+panel.yMax) / 2);

       Vector2 crossPos;
       crossPos = GetIntersection( new Vector2(panel.xMin,panel.yMax) , new Vector2(panel.xMax,panel.yMax), center, touchPos);
       if (Debug.isDebugBuild) Debug.Log("getTouchFixPostion Cross UP = " + crossPos);
       if ( crossPos != Vector2.zero ) return new Vector2(crossPos.x , crossPos.y - 0.1f);

       crossPos = GetIntersection( new Vector2(panel.xMax,panel.yMin) , new Vector2(panel.xMax,panel.yMax), center, touchPos);
       if (Debug.isDebugBuild) Debug.Log("getTouchFixPostion Cross RIGHT = " + crossPos);
       if ( crossPos != Vector2.zero ) return new Vector2(crossPos.x - 0.1f , crossPos.y);

       if (fixFullDirection) {
       crossPos = GetIntersection( new Vector2(panel.xMin,panel.yMin) , new Vector2(panel.xMax,panel.yMin), center, touchPos);
       if (Debug.isDebugBuild) Debug.Log("getTouchFixPostion Cross DOWN = " + crossPos);
       if ( crossPos != Vector2.zero ) return new Vector2(crossPos.x , crossPos.y + 0.1f);

       crossPos = GetIntersection( new Vector2(panel.xMin,panel.yMin) , new Vector2(panel.xMin,panel.yMax), center, touchPos);
       if (Debug.isDebugBuild) Debug.Log("getTouchFixPostion Cross LEFT = " + crossPos);
       if ( crossPos != Vector2.zero ) return new Vector2(crossPos.x + 0.1f, crossPos.y);

       }
       return Vector2.zero;
    }

    /// <summary>
    /// The slot of the current weapon: 0 and 1 for the guns, 2 for the grenade.
    /// </summary>
    public virtual int getWeaponMode()
    {
        return weaponMode - WEAPON_BUTTON_A;
    }
    
    /// <summary>
    /// Refreshes the weapon HUD and the combat values for weaponMode, choosing a weapon first if
    /// weaponMode is 0.
    /// </summary>
    public virtual void setWeaponMode()
    {
        for (int i=WEAPON_BUTTON_A;i<weaponTexture.Length;i++)
        {
            // A weaponMode of 0 takes the first equipped slot that has loaded bullets. Once set,
            // it no longer matches, so the lowest such slot wins; the grenade slot can be picked
            // if neither gun qualifies.
            if(weaponMode == 0 && playerInfo.EquipmentIndex[i-WEAPON_BUTTON_A] != -1 && playerInfo.bulletCurrentCount[i-WEAPON_BUTTON_A]>0)
                weaponMode = i;
            switch(i){
                case 2:
                    // A gun's icon and label stay visible while it is current. They also stay
                    // visible while a grenade is being thrown (weaponMode C) with that gun as
                    // lastWeaponMode.
                    weaponTexture[i].enabled = (weaponMode == WEAPON_BUTTON_A || ( weaponMode == WEAPON_BUTTON_C && lastWeaponMode == WEAPON_BUTTON_A));
                    bulletText[i-WEAPON_BUTTON_A].enabled = (weaponMode == WEAPON_BUTTON_A || ( weaponMode == WEAPON_BUTTON_C && lastWeaponMode == WEAPON_BUTTON_A));
                    break;
                case 3:
                    weaponTexture[i].enabled = (weaponMode == WEAPON_BUTTON_B || ( weaponMode == WEAPON_BUTTON_C && lastWeaponMode == WEAPON_BUTTON_B));
                    bulletText[i-WEAPON_BUTTON_A].enabled = (weaponMode == WEAPON_BUTTON_B || ( weaponMode == WEAPON_BUTTON_C && lastWeaponMode == WEAPON_BUTTON_B));
                    break;
                case 4:
                    // The grenade icon is grey unless grenades are allowed, equipped and loaded.
                    weaponTexture[i].color = ( canUseGrenade && playerInfo.EquipmentIndex[i-WEAPON_BUTTON_A] != -1 && playerInfo.bulletCurrentCount[i-WEAPON_BUTTON_A]>0 )? Paladin.Util.ConstParameter.COLOR_NORMAL : Paladin.Util.ConstParameter.COLOR_DISABLED;
                    break;
            }
            if(playerInfo.EquipmentIndex[i-WEAPON_BUTTON_A]!=-1)
                updateBulletText(i-WEAPON_BUTTON_A);
        }
        
        // Range is 60 for every weapon. Gun force rises linearly from 200 at 0 damage to 500 at
        // 700 damage, clamped by Lerp; for example, 350 damage gives 350 force.
        switch(weaponMode){
            case 2:
                range = 60;
                damage = WeaponPower[0];
                force = Mathf.Lerp(200, 500, damage / 700f);
                setAimMode();
                // AimHeart receives the sniper flag, true as its second argument only for slot 0,
                // and the cursor's half size as the centre point.
                if(aimheartScript!=null)
                    aimheartScript.SetAimData(isSniperMode, true, WeaponRecoil[0], WeaponAccuracyDeviation[0], new Vector2(aimCurser.pixelInset.width/2, aimCurser.pixelInset.height/2), WeaponRecoveryUnit[0], WeaponRecoveryTime[0]);
                checkFireMode();
                break;
            case 3:
                range = 60;
                damage = WeaponPower[1];
                force = Mathf.Lerp(200, 500, damage / 700f);
                setAimMode();
                if(aimheartScript!=null)
                    aimheartScript.SetAimData(isSniperMode, false, WeaponRecoil[1], WeaponAccuracyDeviation[1], new Vector2(aimCurser.pixelInset.width/2, aimCurser.pixelInset.height/2), WeaponRecoveryUnit[1], WeaponRecoveryTime[1]);
                checkFireMode();
                break;
            case 4:
                range = 60;
                force = 100.0f;
                damage = WeaponPower[2];
                break;
        }
    }
    
    /// <summary>
    /// Coroutine that toggles between the two guns; from the grenade slot it goes to A. The target
    /// must be equipped and hold bullets in its magazine or reserve. Otherwise tip 0 (not equipped)
    /// or tip 1 (out of ammo) explains why, and tip 4 shows when switching is locked.
    /// </summary>
    public virtual IEnumerator changeWeaponMode()
    {
        if (!canChangeWeapon) {
            showWeaponTips(true,4);
            yield break;
        }

        int changeMode = (weaponMode == WEAPON_BUTTON_A) ? WEAPON_BUTTON_B : WEAPON_BUTTON_A;
        if (playerInfo.EquipmentIndex[changeMode - WEAPON_BUTTON_A] != -1 &&
            (playerInfo.bulletCurrentCount[changeMode - WEAPON_BUTTON_A] > 0 || playerInfo.bulletCurrentTotal[changeMode - WEAPON_BUTTON_A] > 0))
        {
            // A running reload is cancelled by raising reloadInterrupt and polling each frame
            // until reloadBullet clears isReloading. The switch therefore happens only after the
            // old reload has stopped without filling its magazine.
            if (isReloading)
            {
                reloadInterrupt = true;
                while (isReloading)
                    yield return new WaitForSeconds(Time.deltaTime);
                if (isReloading && Debug.isDebugBuild)
                    Debug.Log("changeWeaponMode() reloadInterrupt");
            }// Reload Interrupt
            // Recording the old gun lets setAimMode carry the aim position across. The checkBullet
            // that follows restarts a reload if the new gun's magazine is empty.
            lastWeaponMode = weaponMode;
            weaponMode = changeMode;
            setWeaponMode();
            if (Debug.isDebugBuild)
                Debug.Log("changeWeaponMode checkBullet()");
            // Reload again
            checkBullet();
        }else if (playerInfo.EquipmentIndex[changeMode - WEAPON_BUTTON_A] == -1)
            showWeaponTips(true, 0);
        else if (playerInfo.bulletCurrentCount[changeMode - WEAPON_BUTTON_A] <= 0 && playerInfo.bulletCurrentTotal[changeMode - WEAPON_BUTTON_A] <= 0)
            showWeaponTips(true, 1);
    }

    /// <summary>
    /// Guns show magazine and reserve, for example "12/60". The grenade slot (2) shows its count
    /// alone and re-tints its button, so the icon turns grey when the last grenade is thrown.
    /// </summary>
    public virtual void updateBulletText(int idx)
    {
        if (idx != 2)
        {
            bulletText[idx].text = playerInfo.bulletCurrentCount[idx] + "/" + playerInfo.bulletCurrentTotal[idx];
        }
        else
        {
            bulletText[idx].text = "" + playerInfo.bulletCurrentCount[idx];
            weaponTexture[idx + WEAPON_BUTTON_A].color = ( canUseGrenade && playerInfo.EquipmentIndex[idx] != -1 && playerInfo.bulletCurrentCount[idx] > 0 )? Paladin.Util.ConstParameter.COLOR_NORMAL : Paladin.Util.ConstParameter.COLOR_DISABLED;
        }
    }

    /// <summary>
    /// In repeat-fire modes the gun fires every frame the fire finger is held, with doAttack's
    /// cooldown pacing the shots. Other modes fire once per press.
    /// </summary>
    public virtual void checkFireMode()
    {
        isRepeatFire = (bulletShootMode[weaponMode - WEAPON_BUTTON_A] == 1 ||
                        bulletShootMode[weaponMode - WEAPON_BUTTON_A] == 4 ||
                        bulletShootMode[weaponMode - WEAPON_BUTTON_A] == 101);
    }
    
    /// <summary>
    /// The sound plays only when a tip appears from hidden, not when one tip replaces another.
    /// Every show resets tipsPasstime, so Update hides the tip tipsShowTime seconds after the
    /// latest show.
    /// </summary>
    public virtual void showWeaponTips(bool isShow, int TipsIndex)
    {
        if (!isShowTips && isShow)
        {
            PlayOtherSound(3);
        }
        isShowTips = isShow;

        if(isShowTips){
	        if(ConstInstance.buildLocal == Local.en_US){
                weaponTips.text = Paladin.Util.Utility.lineWrap(weaponTipsString[TipsIndex],chars_per_Line,true);
	        }else{
	            // Re-enabled because a previous hide turns it off.
	            weaponTipsTexture.enabled = true;
	            weaponTipsTexture.texture = (Texture2D) Resources.Load(weaponTipsTextureName[TipsIndex], typeof(Texture2D));
	        }
	        tipsPasstime = 0;
	    }else{
	        if(ConstInstance.buildLocal == Local.en_US)
                weaponTips.text = string.Empty;
            else
                weaponTipsTexture.enabled = false;
        }
    }
    
    /// <summary>
    /// Releases the move finger and clears the accumulated movement and the precision cache, so the
    /// next touch starts fresh. Once the start-up blink is over, the panel hides again.
    /// </summary>
    public virtual void ResetLeft()
    {
        lastLeftFingerId = -1;
        AccumulativeMoveDistance = Vector2.zero;
        lastPosition = Vector2.zero;
        lastdetaPosition = Vector2.zero;
        resetPrecisionCache();
        if(showTouchPanel && !initShowTouchPanel && gui.enabled)
            gui.enabled = false;
    }

    /// <summary>
    /// Releases the fire finger and removes the fire button's highlight.
    /// </summary>
    public virtual void ResetRight()
    {
        lastRightFingerId = -1;
        weaponTexture[WEAPON_FIRE].color = Paladin.Util.ConstParameter.COLOR_NORMAL;
    }
    
    /// <summary>
    /// Empties the ring buffer: times go to 0, positions to the top-right screen corner, and
    /// writing restarts at slot 0.
    /// </summary>
    public virtual void resetPrecisionCache()
    {
        for (int i =0; i< PrecisionCacheCount; i++){
            PrecisionCacheTime[i] = 0;
            PrecisionCachePosition[i] = new Vector2( Screen.width , Screen.height);
        }
        PrecisionCacheIndex = 0;
    }
    
    public virtual void Update()
    {
        // While paused or locked, everything is skipped, including cooldowns and the tip timer.
        if (isPause || islockKey)
            return;
        
        
        // The start-up blink is counted in frames, not seconds. Over 75 frames the panel shows
        // whenever the counter mod 25 is above 5, which is 19 of every 25 frames; then it hides
        // for good.
        if(controlMode == Game_Control.Touch && showTouchPanel && initShowTouchPanel){
            if(!islockKey)
                initShowTouchPanelTime--;
            if(initShowTouchPanelTime<0){
                initShowTouchPanel = false;
                if(gui.enabled)
                    gui.enabled = false;
            }else{
                gui.enabled = initShowTouchPanelTime%25>5 ;
            }
        }
        
        
        // Cooldowns grow for every slot each frame, so a weapon not in use is already ready when
        // switched to.
        for (int i=0;i<WeaponCoolTime.Length;i++)
            WeaponCoolTime[i] += Time.deltaTime;
        if (isFlashed)
        {
            flashTime -= Time.deltaTime;
            if (flashTime <= 0)
            {
                isFlashed = false;
                flashTime = 0;
                ConstInstance.refreshFlashedComboKill();
            }
        }
        
        // Teaching steps 2, 8 and 16 time how long the player has spent on them.
        // TeachingTouchToNextStep needs over 1 or 2 seconds of this before a touch advances the
        // step.
        if (gameControl.teachingStep != (int)TeachingStepKind.Max)
            if (gameControl.teachingStep == 2 || gameControl.teachingStep == 8 || gameControl.teachingStep == 16)
                teachingCnt += Time.deltaTime;

        //*****************TOUCH CONTROL******************/
        int fingerCount = Input.touchCount;
        // With no touches, both roles are released so a stale finger id can't keep firing or
        // moving.
        if (fingerCount == 0)
        {
            ResetLeft();
            ResetRight();
        }
        else
        {
            if (gameControl.teachingStep != (int)TeachingStepKind.Max)
                if(Input.GetTouch(0).phase == TouchPhase.Began)
                    TeachingTouchToNextStep();
            
            for (int i = 0; i < fingerCount; ++i)
            {
                if (i > 1) break; //maximum support 2 finger event.
                Touch touch = Input.GetTouch(i);

                // Right
                if (lastRightFingerId == -1)
                    if (weaponTexture[WEAPON_FIRE].pixelInset.Contains(touch.position) && touch.phase == TouchPhase.Began)
                    {
                        // Only a touch that begins on the fire button claims the fire role. After
                        // that, the finger keeps firing even if it slides off the button.
                        lastRightFingerId = touch.fingerId;
                        weaponTexture[WEAPON_FIRE].color = Paladin.Util.ConstParameter.COLOR_FOCUSED;
                    }

                if (lastRightFingerId == touch.fingerId)
                {
                    // Repeat modes fire on every frame the finger is held; single modes fire only
                    // on the Began frame. The continue stops the fire finger from also pressing
                    // buttons or moving the aim.
                    if (isRepeatFire || (!isRepeatFire && touch.phase == TouchPhase.Began))
                        FireToAttack();
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        ResetRight();
                    continue;
                }

                bool isButtonPressed = false; // does the touch has position on buttons.
                // A free finger is tested against the reload, grenade and current-weapon buttons.
                // More than one can match where buttons overlap, and any match skips aim movement
                // for that finger this frame.
                if (lastLeftFingerId != touch.fingerId && lastRightFingerId != touch.fingerId)
                {
                    if (weaponTexture[WEAPON_RELOAD].pixelInset.Contains(touch.position))
                    {
                        if (touch.phase == TouchPhase.Began) ReloadToBullet();
                        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                            weaponTexture[WEAPON_RELOAD].color = Paladin.Util.ConstParameter.COLOR_NORMAL;
                        else weaponTexture[WEAPON_RELOAD].color = Paladin.Util.ConstParameter.COLOR_FOCUSED;
                        isButtonPressed = true;
                    }

                    // A grenade needs grenades to be allowed (otherwise tip 5) and to be equipped
                    // with a count above zero (otherwise tip 3 and a grey button). Only a touch's
                    // Began frame throws.
                    if (weaponTexture[WEAPON_BUTTON_C].pixelInset.Contains(touch.position))
                    {
                        if (canUseGrenade)
                            if (playerInfo.EquipmentIndex[WEAPON_BUTTON_C - WEAPON_BUTTON_A] != -1 && playerInfo.bulletCurrentCount[WEAPON_BUTTON_C - WEAPON_BUTTON_A] > 0)
                            {
                                if (touch.phase == TouchPhase.Began) ThrowGrenadeToAttack();
                                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                                    weaponTexture[WEAPON_BUTTON_C].color = Paladin.Util.ConstParameter.COLOR_NORMAL;
                                else weaponTexture[WEAPON_BUTTON_C].color = Paladin.Util.ConstParameter.COLOR_FOCUSED;
                            }
                            else
                            {
                                showWeaponTips(true, 3);
                                weaponTexture[WEAPON_BUTTON_C].color = Paladin.Util.ConstParameter.COLOR_DISABLED;
                            }
                        else
                            showWeaponTips(true, 5);
                        isButtonPressed = true;
                    }

                    // Only the current weapon's icon acts as a switch button; setWeaponMode
                    // normally hides the other gun's icon.
                    if (weaponTexture[weaponMode].pixelInset.Contains(touch.position))
                    {
                        if (touch.phase == TouchPhase.Began) SwitchWeaponToChange();
                        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                            weaponTexture[weaponMode].color = Paladin.Util.ConstParameter.COLOR_NORMAL;
                        else weaponTexture[weaponMode].color = Paladin.Util.ConstParameter.COLOR_FOCUSED;
                        isButtonPressed = true;
                    }
                }
                if (isButtonPressed)
                    continue;

                // Move Controll
                if (gameControl.teachingStep != (int)TeachingStepKind.Max)
                    if (gameControl.teachingStep == 4)
                        if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended)
                        { 
                            // Teaching step 4 advances after 300 pixels of finger travel, measured
                            // from lastPosition before this frame updates it.
                            teachingMoveCnt += Mathf.Abs(Vector2.Distance(lastPosition, touch.position));
                            if(teachingMoveCnt>300)
                                gameControl.teachingStep++;
                        }
                if (controlMode == Game_Control.Touch)
                {
                    // In Touch mode, only a touch that begins inside the panel claims the move
                    // role.
                    if (lastLeftFingerId == -1)
                        if (gui.pixelInset.Contains(touch.position))
                            if (touch.phase == TouchPhase.Began)
                                lastLeftFingerId = touch.fingerId;
                    if (lastLeftFingerId == touch.fingerId)
                    {
                        // lastPosition is refreshed on Began and Stationary, so the next Moved
                        // delta starts from where the finger rested.
                        if(gui.pixelInset.Contains(touch.position))
                            if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
                                lastPosition = touch.position;

                        if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
                        {
                            if(gui.pixelInset.Contains(touch.position)) {
                                if(showTouchPanel && !initShowTouchPanel && gui.enabled){
                                    gui.enabled = false;
                                }
                                // With a shake level, deltas accumulate and the aim jumps only on
                                // Began or once the sum exceeds MinmumTouchMoveDistance times the
                                // level. Example: at scale 1 and level 2 the threshold is 1.5
                                // pixels, so moves of 0.5, 0.6 and 0.7 pixels move the aim only on
                                // the third frame. The aim goes to the touch's absolute panel
                                // position, not to the accumulated delta.
                                if(ConstInstance.getShakeLevel()>0){
                                    lastdetaPosition = touch.position - lastPosition;
                                    lastPosition = touch.position;
                                    AccumulativeMoveDistance += lastdetaPosition;
                                    if (!(touch.phase != TouchPhase.Began && AccumulativeMoveDistance.magnitude <= MinmumTouchMoveDistance * ConstInstance.getShakeLevel()))
                                    {
                                        setAimPosition((touch.position - TouchRect_Offset) * sensitivityValue);
                                        AccumulativeMoveDistance = Vector2.zero;
                                    }
                                } else {
                                    setAimPosition((touch.position - TouchRect_Offset) * sensitivityValue);
                                }
                            } else {
                             
                                // Off the panel, the panel is drawn as a guide. With
                                // fixTouchPostion, the aim follows the panel edge point toward the
                                // finger, using the same shake filtering.
                                if(showTouchPanel && !initShowTouchPanel && !gui.enabled){
                                    gui.enabled = true;
                                }
                                
                                if(fixTouchPostion){
                                Vector2 crossPos = getTouchFixPostion(gui.pixelInset,touch.position);
                                if(crossPos!=Vector2.zero)
                                {
                                    if(ConstInstance.getShakeLevel()>0){
                                        lastdetaPosition = crossPos - lastPosition;
                                        lastPosition = crossPos;
                                        AccumulativeMoveDistance += lastdetaPosition;
                                        if (!(touch.phase != TouchPhase.Began && AccumulativeMoveDistance.magnitude <= MinmumTouchMoveDistance * ConstInstance.getShakeLevel()))
                                        {
                                            setAimPosition((crossPos - TouchRect_Offset) * sensitivityValue);
                                            AccumulativeMoveDistance = Vector2.zero;
                                        }
                                    } else {
                                        setAimPosition((crossPos - TouchRect_Offset) * sensitivityValue);
                                    }
                                }
                                }
                            }
                        }
                        else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                            ResetLeft();
                    }
                }
                else
                {
                    // Relative mode gives the move role to the first free finger anywhere on the
                    // screen.
                    if (lastLeftFingerId == -1)
                        lastLeftFingerId = touch.fingerId;
                    if (lastLeftFingerId == touch.fingerId)
                    {
                        // Every frame of the move finger is recorded, including Began, so
                        // CalcPrecisionValue can see the finger's recent path.
                        PrecisionCacheTime[PrecisionCacheIndex] = Time.realtimeSinceStartup;
                        PrecisionCachePosition[PrecisionCacheIndex] = touch.position;
                        PrecisionCacheIndex = (PrecisionCacheIndex + 1) % PrecisionCacheCount;   
                        if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary){
                            lastPosition = touch.position;
                        }
                        else if (touch.phase == TouchPhase.Moved)
                        {
                            // The aim moves by this frame's delta times sensitivityValue times the
                            // precision multiplier. For example, a 4 pixel move at
                            // sensitivityValue 2 and multiplier 0.75 shifts the aim 6 pixels.
                            lastdetaPosition = touch.position - lastPosition;
                            lastPosition = touch.position;
                            AccumulativeMoveDistance += lastdetaPosition;
                            setAimPositionOffset(AccumulativeMoveDistance * sensitivityValue * CalcPrecisionValue());
                            AccumulativeMoveDistance = Vector2.zero;
                        }
                        else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                            ResetLeft();
                    }
                }
            }
        }
        
        //*****************XPLAY CONTROL******************/
        if (xplayInput != null)
        {
            // Holding any of these three keys opens the pause menu on every frame it is held.
            if( (xplayInput.GetKeyState(64)     == true) ||
                ( xplayInput.GetKeyState(32)  == true) ||
                ( xplayInput.GetKeyState(16) == true) )
            {
                gameControl.showPauseMenu(true);
            }
            
            // The left stick takes priority; the direction keys move the aim only while the stick
            // is centred. Right wins over left, and up wins over down, when both are held.
            Vector2 xplay_leftStickVectorPos = xplayInput.GetLeftStickVectorPos();
            Vector2 xplay_MoveKeyOffset = Vector2.zero;
            if (xplay_leftStickVectorPos != Vector2.zero)
            {
                setAimPositionOffset(xplay_leftStickVectorPos);
            }
            else
            {
                bool isMoveWithKey = false;
                xplay_MoveKeyOffset = new Vector2();
                if (xplayInput.GetKeyState(8)) // right
                {
                    isMoveWithKey = true;
                    xplay_MoveKeyOffset.x += xplayInput.MovePos.x;
                }else if(xplayInput.GetKeyState(4)) // left
                {
                    isMoveWithKey = true;
                    xplay_MoveKeyOffset.x -= xplayInput.MovePos.x;
                }
                if (xplayInput.GetKeyState(1)) // up
                {
                    isMoveWithKey = true;
                    xplay_MoveKeyOffset.y += xplayInput.MovePos.y;
                }else if (xplayInput.GetKeyState(2)) // down
                {
                    isMoveWithKey = true;
                    xplay_MoveKeyOffset.y -= xplayInput.MovePos.y;
                }
                if(isMoveWithKey)
                {
                    setAimPositionOffset(xplay_MoveKeyOffset);
                }
            }
            // In teaching step 4, stick and key offsets count as travel, and the step advances
            // after 100 rather than the 300 pixels a touch needs.
            if (gameControl.teachingStep != (int)TeachingStepKind.Max)
                if (gameControl.teachingStep == 4)
                {
                    teachingMoveCnt += Mathf.Abs(Vector2.Distance(Vector2.zero, xplay_leftStickVectorPos+xplay_MoveKeyOffset));
                    if (teachingMoveCnt > 100)
                        gameControl.teachingStep++;
                }

            
            bool isPressButton = false;
            // Holding the fire key calls FireToAttack every frame; doAttack's cooldown paces the
            // shots.
            if (xplayInput.GetKeyState(1024)) // shoot
            {
                isPressButton = true;
                FireToAttack();
            }

            bool xplaySwitch = xplayInput.GetKeyState(2048) || xplayInput.GetKeyState(128) || xplayInput.GetKeyState(256);
            if (xplaySwitch && !xplaySwitchHeld) // change weapon, once a press as a touch of the weapon icon
            {
                isPressButton = true;
                SwitchWeaponToChange();
            }
            xplaySwitchHeld = xplaySwitch;

            // Holding reload starts a coroutine every frame, but reloadBullet returns at once
            // while a reload is already running.
            if (xplayInput.GetKeyState(4096)) // reload
            {
                isPressButton = true;
                ReloadToBullet();
            }

            if (xplayInput.GetKeyState(512)) // grenade
            {
                isPressButton = true;
                if (canUseGrenade)
                    if (playerInfo.EquipmentIndex[WEAPON_BUTTON_C - WEAPON_BUTTON_A] != -1 && playerInfo.bulletCurrentCount[WEAPON_BUTTON_C - WEAPON_BUTTON_A] > 0)
                        ThrowGrenadeToAttack();
                    else
                    {
                        showWeaponTips(true, 3);
                        weaponTexture[WEAPON_BUTTON_C].color = Paladin.Util.ConstParameter.COLOR_DISABLED;
                    }
                else
                    showWeaponTips(true,5);
            }
            // Any button press counts as the touch that may advance a timed teaching step.
            if (isPressButton)
                if (gameControl.teachingStep != (int)TeachingStepKind.Max)
                    TeachingTouchToNextStep();
        }
        //*****************UPDATE AIM******************/
        if(IsUseM134())
        {
            // Spin-up cursor: doAttack raises aimM134TimeCnt and sets aimM134isFire while fire is
            // held. On frames without firing the count decays, and the cursor returns to frame 0
            // when the count bottoms out. The flag is cleared right after, so it must be set again
            // by the input handling above on the next frame.
            if(!aimM134isFire){
                aimM134TimeCnt -= Time.deltaTime;
                if (aimM134TimeCnt < 0){
                    aimM134TimeCnt = 0;
                    if(getWeaponMode()==0)
                        aimCurser.texture = aimM134Texture[0];
                }
            }
            aimM134isFire = false;
            // The kind comes from the count: 0.5 or more gives 3, 0.1 or more gives 2, above 0
            // gives 1, and otherwise 0. Example: 0.3 s of spin gives kind 2, cycling frames 2 and
            // 3 every 0.1 s.
            if(aimM134TimeCnt >=  aimM134Time[2]){
                aimM134TextureKind = 3;
            }else if(aimM134TimeCnt >=  aimM134Time[1]){
                aimM134TextureKind = 2;
            }else if(aimM134TimeCnt >  aimM134Time[0]){
                aimM134TextureKind = 1;
            }else{
                aimM134TextureKind = 0;
            }
            if(aimM134TimeCnt>0){
                aimM134TextureIdxCnt += Time.deltaTime;
                if(aimM134TextureIdxCnt >  aimM134TextureSpeed[aimM134TextureKind]){
                    aimM134TextureIdxCnt = 0;
                    aimM134TextureIdx ++;
                }
                // 255 marks the end of a frame list, so the index wraps to 0. This also catches an
                // index left past the end of a shorter list after the kind changes.
                if (aimM134TextureList[aimM134TextureKind][aimM134TextureIdx] == 255)
                    aimM134TextureIdx = 0;
                // The texture is swapped only while slot 0 is current; another slot's cursor is
                // left alone.
                if(getWeaponMode()==0 && aimM134Texture[aimM134TextureList[aimM134TextureKind][aimM134TextureIdx]] != aimCurser.texture )
                    aimCurser.texture = aimM134Texture[aimM134TextureList[aimM134TextureKind][aimM134TextureIdx]];
            }
        }
        //*****************GUN RECOIL ANIMATION******************/
         if (isFireAnimation)
            playFireAnimation();

        //*****************TIPS******************/
        if (isShowTips)
        {
            tipsPasstime += Time.deltaTime;
            if (tipsPasstime > tipsShowTime)
                showWeaponTips(false, 0);
        }
    }
    /// <summary>
    /// Returns a multiplier between PrecisionEffectValue[level] and 1 for relative aiming: slow
    /// finger motion is scaled down and fast motion passes at full speed. It walks back from the
    /// newest cache entry to the first entry more than PrecisionTimePeriod older, then scales that
    /// displacement to distance per PrecisionTimePeriod. Example at scale 1 and level 2: 12 pixels
    /// over 0.1 s is 6 per 0.05 s, so t = (6−2)/(10−2) = 0.5 and Lerp(0.5, 1, 0.5) = 0.75.
    /// </summary>
    public virtual float CalcPrecisionValue()
    {
        float returnMulti = 1.0f;
        if(ConstInstance.getShakeLevel()>0){
            float passTime = 0;
            int tmpCount = 0;
            // The newest entry sits just behind the write index.
            int tmpIndex = (PrecisionCacheIndex - 1 + PrecisionCacheCount) % PrecisionCacheCount;
            float passTimeTemp = PrecisionCacheTime[tmpIndex];
            Vector2 lastPositionTemp = PrecisionCachePosition[tmpIndex];
            
            while(tmpCount < PrecisionCacheCount){
                tmpIndex = (tmpIndex - 1 + PrecisionCacheCount) % PrecisionCacheCount;
                // If no entry in the buffer is older than the period, the vector stays the newest
                // absolute position rather than becoming a displacement.
                if ((passTimeTemp-PrecisionCacheTime[tmpIndex]) > PrecisionTimePeriod){
                    passTimeTemp -= PrecisionCacheTime[tmpIndex];
                    lastPositionTemp -= PrecisionCachePosition[tmpIndex];
                    if(passTimeTemp!=0)
                        lastPositionTemp = (lastPositionTemp * PrecisionTimePeriod) / passTimeTemp;
                    else {
                        if (Debug.isDebugBuild) Debug.LogWarning("passTime=0");
                    }
                    break;
                }
                tmpCount+=1;
            }
            // Lerp clamps t, so speeds at or below PrecisionMinmumDistance get the full reduction
            // and speeds at or above PrecisionMaxmumDistance get none.
            returnMulti = Mathf.Lerp(PrecisionEffectValue[ConstInstance.getShakeLevel()],1.0f,(lastPositionTemp.magnitude - PrecisionMinmumDistance)/(PrecisionMaxmumDistance-PrecisionMinmumDistance));
        }
        return returnMulti;
    }
    
    /// <summary>
    /// Refills every slot's magazine to full and restores its reserve to the starting amount kept
    /// by InitWeaponsData.
    /// </summary>
    public virtual void resetMagazine()
    {
        for (int i=0;i<bulletMagazineCount.Length;i++)
        {
            playerInfo.bulletCurrentCount[i] = bulletMagazineCount[i];
            playerInfo.bulletCurrentTotal[i] = bulletMagazineTotal[i];
        }
    }
    
    /// <summary>
    /// Coroutine that refills the slot that is current when it starts; idx is captured once. It
    /// does nothing if a reload is already running, the magazine is full, or the reserve is empty.
    /// </summary>
    public virtual IEnumerator reloadBullet()
    {
        int idx = weaponMode - WEAPON_BUTTON_A;

        // Check Another Reload
        if(isReloading || playerInfo.bulletCurrentCount[idx] == bulletMagazineCount[idx]){
            if (isReloading && Debug.isDebugBuild)
                Debug.Log("Process another reload");
            yield break;
        }
        
        // Check Remain Bullet Count
        if(playerInfo.bulletCurrentTotal[idx]==0)
            yield break;
        
        isReloading = true;
        // The animation, the sound (slot*2+1, for example 1 for slot 0) and the wait all use
        // bulletReloadTime.
        animatedTextureUV.animateOnce(bulletReloadTime[idx]);
        reloadAnimation.active = true;
        PlayFireSound(idx*2+1);
        reloadInterrupt =false;
        float waitTime=0;
        float reloadTime = bulletReloadTime[idx];
        if (Debug.isDebugBuild)
            Debug.Log("reloadTime = "+ reloadTime +"   , reload realtime = "+(reloadTime/Time.timeScale));
        float saverealtTime = Time.realtimeSinceStartup;
        // Each frame's real elapsed time is multiplied by timeScale, so the wait follows game
        // time. For example, a 2 s reload at timeScale 0.5 takes about 4 real seconds.
        while (!reloadInterrupt && waitTime < reloadTime){
                float save_realtTime = Time.realtimeSinceStartup;
                yield return new WaitForSeconds(Time.deltaTime);
                save_realtTime = (Time.realtimeSinceStartup - save_realtTime)*Time.timeScale;
                waitTime += save_realtTime;
        }
        if (Debug.isDebugBuild)
            Debug.Log("realtime = "+(Time.realtimeSinceStartup - saverealtTime));
        
        reloadAnimation.active = false;
        StopFireSound();
        // By this point the animation is hidden and the sound stopped; an interrupted reload
        // returns without filling the magazine.
        if (reloadInterrupt){
            isReloading = false;
            yield break;
        }
        
        // Fills the smaller of the gap and the reserve. Example: magazine 30, 5 loaded and 12 in
        // reserve fills 12, leaving 17 loaded.
        int fillcount = Mathf.Min(bulletMagazineCount[idx] - playerInfo.bulletCurrentCount[idx] , playerInfo.bulletCurrentTotal[idx]);
        playerInfo.bulletCurrentCount[idx] += fillcount;
        // Only once the tutorial reaches step 19 does a reload draw from the reserve, and slot B's
        // reserve is never reduced here. The slot is the one reloaded, not the weapon held now.
        if (gameControl.teachingStep == (int)TeachingStepKind.Max)
            if (idx != WEAPON_BUTTON_B - WEAPON_BUTTON_A)
                playerInfo.bulletCurrentTotal[idx] -= fillcount;
        updateBulletText(idx);
        isReloading = false;
    }
    
    /// <summary>
    /// Returns true while the current magazine has bullets. When it is empty, this starts a reload
    /// if reserve remains; on gun A with nothing left, it shows tip 2 and switches weapons. Either
    /// way it returns false, so no shot is fired.
    /// </summary>
    public virtual bool checkBullet()
    {
        int idx = weaponMode - WEAPON_BUTTON_A;
        if (playerInfo.bulletCurrentCount[idx] <= 0)
        {
            if (playerInfo.bulletCurrentTotal[idx] > 0)
            {
                StartCoroutine(reloadBullet());
            }
            else if (weaponMode == WEAPON_BUTTON_A)
            {
                showWeaponTips(true , 2);
                StartCoroutine(changeWeaponMode());
            }
            return false;
        }
        else
            return true;
    }   
    
    /// <summary>
    /// Fires the current weapon once if allowed and returns true only when a shot was made. A
    /// reload blocks the guns but not the grenade. Next come the cooldown, ammo and spin-up checks;
    /// then ammo is spent, stats are updated and the shot is resolved.
    /// </summary>
    public virtual bool doAttack()
    {
        if (isReloading && weaponMode != WEAPON_BUTTON_C)
            return false;
        
        int idx = weaponMode - WEAPON_BUTTON_A;
        // A shot needs the cooldown to be past WeaponShootTime. A blocked frame still adds to the
        // M134 spin-up.
        if (WeaponCoolTime[idx] > WeaponShootTime[idx])
            WeaponCoolTime[idx] = 0;
        else{
            if(idx==0 && IsUseM134()){
                aimM134isFire = true;
                aimM134TimeCnt+=Time.deltaTime;
                if (aimM134TimeCnt >= aimM134Time[2])
                    aimM134TimeCnt = aimM134Time[2];
            }
            return false;
        }
        
        if (!checkBullet())
            return false;
        
        if (playerInfo.bulletCurrentCount[idx]<=0 )
            if (playerInfo.bulletCurrentTotal[idx] > 0)
            {
                StartCoroutine(reloadBullet());
            }
            else if (weaponMode == WEAPON_BUTTON_A)
            {
                showWeaponTips(true , 2);
                StartCoroutine(changeWeaponMode());
            }
        
        // The M134 fires nothing until its spin-up reaches aimM134Time[2], which takes about 30
        // frames of holding at 60 fps. Because the cooldown was already reset, the next attempt
        // waits for it again.
        if(idx==0 && IsUseM134()){
            aimM134isFire = true;
            aimM134TimeCnt+=Time.deltaTime;
            if (aimM134TimeCnt >= aimM134Time[2]){
                aimM134TimeCnt = aimM134Time[2];
            }else
                return false;
        }
        // During teaching steps grenades aren't consumed; guns always spend one bullet.
        if (gameControl.teachingStep != (int)TeachingStepKind.Max)
        {
            if (weaponMode != WEAPON_BUTTON_C)
                playerInfo.bulletCurrentCount[idx] -= 1;
        }
        else
            playerInfo.bulletCurrentCount[idx] -= 1;
        
        // Grenades, and slot 0 in mode 100, don't count as shots for gameControl.updateShot.
        if (weaponMode != WEAPON_BUTTON_C)
            if(weaponMode != WEAPON_BUTTON_A || bulletShootMode[0] != 100)
                if(gameControl != null)
                    gameControl.updateShot();
        
        Vector2 saveHitAim = Vector2.zero;
        int hittedEnemyCount = 0;
        int killedEnemyCount = 0;
        int[] tmpReturnData = new int[2];
        
        switch(weaponMode){
            case 2 : // Rifle
            {
                PlayFireSound(0);
                // The shot starts from the sniper camera rect's corner or the cursor inset's
                // corner; AimHeart may replace it with a deviated position.
                if (isSniperMode){
                    aimsave.x = sniperCamera.pixelRect.x;
                    aimsave.y = sniperCamera.pixelRect.y;
                }else{
                    aimsave.x = aimCurser.pixelInset.x;
                    aimsave.y = aimCurser.pixelInset.y;
                }
                
                if (aimheartScript!=null){
                    aimheartScript.SetAimPos( aimsave );
                    aimsave = aimheartScript.GetDeviationPos();
                }
                
                int bulletSum = 1;
                // Modes 3 and 5 to 99 fire that many pellets. Pellet i is offset on each axis by
                // GameUtility.Rand between ±WeaponAccuracyDeviation[0]×i. Example: deviation 4 in
                // mode 3 gives pellets at the aim, within ±4, and within ±8.
                if(bulletShootMode[idx]<100) {
                    if (bulletShootMode[idx] <= 2 || bulletShootMode[idx] == 4)
                        bulletSum = 1;
                    else
                        bulletSum = bulletShootMode[idx];
                    for (int i=0;i<bulletSum;i++){
                        saveHitAim = new Vector2(aimsave.x,aimsave.y);
                        if (i>0){
                            saveHitAim.x = aimsave.x + GameUtility.Rand(-1*WeaponAccuracyDeviation[0]*i , WeaponAccuracyDeviation[0]*i );
                            saveHitAim.y = aimsave.y + GameUtility.Rand(-1*WeaponAccuracyDeviation[0]*i , WeaponAccuracyDeviation[0]*i );
                        }
                        tmpReturnData = FireOneShot(saveHitAim,range,force,damage , WeaponPowerReduction[0] , hitFlyPower[0]);
                        hittedEnemyCount+=tmpReturnData[0];
                        killedEnemyCount+=tmpReturnData[1];
                    }
                    // Kills, and whether anything was hit, are summed over all pellets and
                    // reported once.
                    if(killedEnemyCount>0)
                        ConstInstance.updateGunComboKill(killedEnemyCount);
                    if(gameControl!=null)
                        gameControl.updateHit(hittedEnemyCount>0);
                }else{
                    // Modes 100 and up throw a projectile; only exactly 100 makes it a rocket.
                    FireOneShot(range,force,damage , bulletShootMode[idx]==100);
                }
                // saveHitAim is the last pellet's aim, or zero when a projectile was thrown.
                doBullectEffect(saveHitAim);
                startFireAnimation();
                break;
            }
            case 3 : // ShortGun
            {
                // Slot 1 always fires a single ray using its own power reduction and hit-fly
                // values.
                PlayFireSound(2);
                if (isSniperMode){
                    aimsave.x = sniperCamera.pixelRect.x;
                    aimsave.y = sniperCamera.pixelRect.y;
                }else{
                    aimsave.x = aimCurser.pixelInset.x;
                    aimsave.y = aimCurser.pixelInset.y;
                }
                if (aimheartScript!=null){
                    aimheartScript.SetAimPos( aimsave );
                    aimsave = aimheartScript.GetDeviationPos();
                }
                tmpReturnData = FireOneShot(aimsave,range,force,damage , WeaponPowerReduction[1] , hitFlyPower[1]);
                hittedEnemyCount = tmpReturnData[0];
                killedEnemyCount = tmpReturnData[1];
                if(killedEnemyCount>0)
                    ConstInstance.updateGunComboKill(killedEnemyCount);
                if(gameControl!=null)
                    gameControl.updateHit(hittedEnemyCount>0);
                doBullectEffect(aimsave);
                startFireAnimation();
                break;
            }
            case 4 : // Liuzhudan
                // The grenade slot throws; shoot mode 1 makes the throw a rocket.
                FireOneShot(range,force,damage , bulletShootMode[idx]==1);
                break;
        }
        // Refreshes the label. checkBullet then starts a reload or a switch right away if that was
        // the last bullet.
        updateBulletText(idx);
        checkBullet();
        
        // Teaching step 6 advances on a kill.
        if (gameControl.teachingStep != (int)TeachingStepKind.Max)
            if (killedEnemyCount > 0)
                if (gameControl.teachingStep == 6)
                    gameControl.teachingStep++;
        return true;
    }   
    
    /// <summary>
    /// Casts one ray and applies damage that passes through targets. The screen point is fireaim
    /// added to the sniper view centre or the cursor pivot, with fireaim.y negated. Hits are sorted
    /// by RaycastSorter. Returns the enemies hit and killed, as counted by WeaponsManager.
    /// </summary>
    public virtual int[] FireOneShot(Vector2 fireaim,float range,float force,float damage,float damageReduction,int hit_Fly_Power)
    {
        Ray ray = new Ray();
        if (isSniperMode)
            ray = Camera.main.ScreenPointToRay( new Vector2(fireaim.x + sniperCamera.pixelRect.x + sniperCamera.pixelRect.width/2, -fireaim.y + sniperCamera.pixelRect.y + sniperCamera.pixelRect.height/2) );
        else
            ray = Camera.main.ScreenPointToRay( new Vector2(fireaim.x + aimCurser.pixelInset.x + aimCurserScript.aligmentPivot.x, -fireaim.y + aimCurser.pixelInset.y + aimCurserScript.aligmentPivot.y) );
        RaycastHit[] hits = null;
        float _damage = damage;
        int[] returnData = new int[2];
        
        hits = Physics.RaycastAll(ray, range,layerMask.value);
        System.Array.Sort(hits,new RaycastSorter());
        for (int i=0;i<hits.Length;i++){
            // A Floor hit stops the bullet unless it is the first hit.
            if (i>0){
                if (hits[i].transform.gameObject.layer == LayerMask.NameToLayer("Floor")){
                    break;
                }
            }
            
            if (hits[i].rigidbody)
                hits[i].rigidbody.AddForceAtPosition(force * ray.direction,hits[i].point);
            // An object with a CharacterController gets any rigidbody push but takes no damage and
            // doesn't slow the bullet.
            CharacterController CC = hits[i].transform.GetComponent(typeof(CharacterController)) as CharacterController;
            if(CC != null){
                continue;
            }
            //============create bullet smoke , call Enemy Bullected function
            int[] tmpReturnData = myWM.GenerateGraphicStuff(hits[i],(int)_damage , (int)damageReduction , hit_Fly_Power);
            _damage -= tmpReturnData[0];
            returnData[0]+=tmpReturnData[1];
            returnData[1]+=tmpReturnData[2];
            
            if (_damage <= 0)
            {
                break;
            }
        }

        // This pass covers every hit the ray returned, including hits past where damage ran out.
        // Enemies' hit flags are set to false, and items report their hit and money and play their
        // sound.
        foreach (RaycastHit hit in hits)
            if (hit.transform.root.gameObject.layer == LayerMask.NameToLayer("Enemy"))
            {
                enemyDoingScript = (EnemyDoing)hit.transform.root.transform.GetComponent(typeof(EnemyDoing));
                if (enemyDoingScript != null)
                    enemyDoingScript.SetIsHit(false);
            }
            else if (hit.transform.gameObject.layer == LayerMask.NameToLayer("Item"))
            {
                itemHandler = (ItemHandler)hit.transform.GetComponent(typeof(ItemHandler));
                if (itemHandler != null)
                {
                    gameControl.hitItem(itemHandler.setHit(), itemHandler.gameObject, itemHandler.GetMoney());
                    AudioDynamicObject itemAudio = (AudioDynamicObject)hit.transform.GetComponent("AudioDynamicObject");
                    itemAudio.PlaySound();
                }
            }
        return returnData;
    }
    
    /// <summary>
    /// Throws from the aim centre. The target is range along the ray. The spawn point is
    /// GrenadeZDepth along the ray, or MGLGrenadeZDepth lowered by MGLGrenadeReviseY for rockets.
    /// </summary>
    public virtual void FireOneShot(float range,float force,float damage,bool isrocket)
    {
        // Fire one shot from in the direction the player is looking from the center point of the screen
        Ray ray = new Ray();
        if (isSniperMode)
            ray = Camera.main.ScreenPointToRay( new Vector2(sniperCamera.pixelRect.x + sniperCamera.pixelRect.width/2, sniperCamera.pixelRect.y + sniperCamera.pixelRect.height/2) );
        else
            ray = Camera.main.ScreenPointToRay( new Vector2(aimCurser.pixelInset.x + aimCurserScript.aligmentPivot.x , aimCurser.pixelInset.y + aimCurserScript.aligmentPivot.y) );
        if (!isrocket)
        {
            myWM.ThrowGenerateStuff(ray.GetPoint(range),(int)damage,ray.GetPoint(GrenadeZDepth),isrocket);
            // A new grenade ends any running flash. A grenade at or below
            // LevelData.Grenade_Damage_Min starts a flash lasting its damage value in seconds.
            if (isFlashed)	ConstInstance.refreshFlashedComboKill();
            if (damage <= LevelData.Grenade_Damage_Min)
            {
                isFlashed = true;
                flashTime = damage;
            }
        }
        else
            myWM.ThrowGenerateStuff(ray.GetPoint(range),(int)damage,ray.GetPoint(MGLGrenadeZDepth) + new Vector3(0 , MGLGrenadeReviseY, 0) ,isrocket);
    }
    
    /// <summary>
    /// Spawns shell-case particles and, for weapons that use it, muzzle-light particles at fixed
    /// pixel offsets from the shot's screen point, placed ShellCaseZDepth and fireLightZDepth along
    /// the camera rays.
    /// </summary>
    public virtual void doBullectEffect(Vector2 fireaim)
    {
        if (myWM == null)
            return;

        int idx = weaponMode - WEAPON_BUTTON_A;
        Ray ray_CasePos,ray_LightPos = new Ray();
        
        if (isSniperMode)
        {
            ray_CasePos = Camera.main.ScreenPointToRay(new Vector2(fireaim.x + sniperCamera.pixelRect.x + sniperCamera.pixelRect.width / 2 + ShellCasePosOffset.x, -fireaim.y + sniperCamera.pixelRect.y + sniperCamera.pixelRect.height / 2 + ShellCasePosOffset.y));
            if (myWM.isUseFireLightParticle[idx])
                ray_LightPos = Camera.main.ScreenPointToRay(new Vector2(fireaim.x + sniperCamera.pixelRect.x + sniperCamera.pixelRect.width / 2 + fireLightPosOffset.x, -fireaim.y + sniperCamera.pixelRect.y + sniperCamera.pixelRect.height / 2 + fireLightPosOffset.y));
        }
        else
        {
            ray_CasePos = Camera.main.ScreenPointToRay(new Vector2(fireaim.x + aimCurser.pixelInset.x + aimCurserScript.aligmentPivot.x + ShellCasePosOffset.x, -fireaim.y + aimCurser.pixelInset.y + aimCurserScript.aligmentPivot.y + ShellCasePosOffset.y));
            if (myWM.isUseFireLightParticle[idx])
                ray_LightPos = Camera.main.ScreenPointToRay(new Vector2(fireaim.x + aimCurser.pixelInset.x + aimCurserScript.aligmentPivot.x + fireLightPosOffset.x, -fireaim.y + aimCurser.pixelInset.y + aimCurserScript.aligmentPivot.y + fireLightPosOffset.y));
        }

        // Open bullet smoke
        myWM.OpenShellCaseParticle(idx ,  ray_CasePos.GetPoint(ShellCaseZDepth) );
        // Open fire light
        if (myWM.isUseFireLightParticle[idx])
            myWM.OpenFireLightParticle(idx ,  ray_LightPos.GetPoint(fireLightZDepth) );

    }
    
    /// <summary>
    /// Stops input and hides every cursor and the sniper view. ResumeAim clears the pause before
    /// setAimMode because setAimVisible ignores calls while paused.
    /// </summary>
    public virtual void PauseAim()
    {
        Pause();
        CloseShowAim();
    }
    public virtual void ResumeAim()
    {
        Resume();
        setAimMode();
    }
    public virtual void CloseShowAim()
    {
        for (int i=0;i<aimTexture.Length;i++)
            aimTexture[i].enabled = false;
        if(sniperCamera!=null)
            sniperCamera.enabled = false;
        if(sniperAimCurser!=null)
            sniperAimCurser.enabled = false;
    }
    public virtual void Pause()
    {
        isPause = true;
    }
    public virtual void Resume ()
    {
        isPause = false;
    }
    /// <summary>
    /// The argument must be a boxed bool; any other type makes the cast throw.
    /// </summary>
    public virtual void lockKey(System.Object isLock)
    {
        islockKey = (bool)isLock;
    }
    
    /// <summary>
    /// In sniper mode the view kicks up by a random 0 to SniperAnimationOffset, finishing any
    /// earlier kick first so kicks don't stack. Otherwise the cursor pulses from fireAnimationScale
    /// down to 1 over fireAnimationPeriod.
    /// </summary>
    public virtual void startFireAnimation ()
    {
        if (isSniperMode) {
            if (isFireAnimation)
                stopFireAnimation ();
            fireAnimationShift.y = UnityEngine.Random.Range (0, SniperAnimationOffset);
            setAimPositionOffset (fireAnimationShift);
        }
        isFireAnimation = true;
        fireAnimationDeltaTime = 0;
    }
    
    public virtual void stopFireAnimation ()
    {
        isFireAnimation = false;
        if (isSniperMode) {
            setAimPositionOffset (-fireAnimationShift);
            fireAnimationShift = Vector2.zero;
        } else {
            aimCurserScript.setScale (1);
        }
    }
    
    /// <summary>
    /// Sniper recovery moves back a fraction t of the remaining kick each frame, and
    /// stopFireAnimation returns whatever is left, so the view always ends where it started.
    /// Example: a 10 pixel kick at t 0.25 returns 2.5 and leaves 7.5.
    /// </summary>
    public virtual void playFireAnimation ()
    {
        if (isSniperMode) {
            Vector2 thisAnimationShift = Vector2.Lerp (Vector2.zero, fireAnimationShift, fireAnimationDeltaTime / fireAnimationPeriod);
            fireAnimationShift -= thisAnimationShift;
            fireAnimationDeltaTime += Time.deltaTime;
            if (fireAnimationDeltaTime > fireAnimationPeriod)
                stopFireAnimation ();
            else
                setAimPositionOffset (-thisAnimationShift);
        } else {
            float animationScale = Mathf.Lerp (fireAnimationScale, 1, fireAnimationDeltaTime / fireAnimationPeriod);
            fireAnimationDeltaTime += Time.deltaTime;
            if (fireAnimationDeltaTime > fireAnimationPeriod)
                stopFireAnimation ();
            else
                aimCurserScript.setScale (animationScale);
        }
    }
    
    /// <summary>
    /// Switches the cursor and view to the current slot and carries the aim point over.
    /// isSniperMode is updated before setAimPosition(wasSniperMode), so the position is read from
    /// the old view but written to the new one.
    /// </summary>
    public virtual void setAimMode()
    {
        bool newIsSniperMode =(bulletShootMode[weaponMode - WEAPON_BUTTON_A] == 2 || bulletShootMode[weaponMode - WEAPON_BUTTON_A] == 4);
        aimCurser = aimTexture[weaponMode - WEAPON_BUTTON_A];
        // With no earlier weapon there is no previous cursor script to keep.
        if(lastWeaponMode!=0)
            lastAimCurserScript = aimCurserScript;
        aimCurserScript = (AdjustGUIOnScreenScript)aimCurser.GetComponent(typeof(AdjustGUIOnScreenScript));
        bool wasSniperMode = isSniperMode;
        isSniperMode =newIsSniperMode;
        setAimVisible();
        setAimPosition (wasSniperMode);
        if ( sniperTexture[weaponMode - WEAPON_BUTTON_A] != null) {
            sniperAimCurser.texture = sniperTexture[weaponMode - WEAPON_BUTTON_A];
            sniperAimCurser_In.texture = sniperTexture[weaponMode - WEAPON_BUTTON_A];
        }
    }
    
    public virtual void setAimVisible()
    {
        if (isPause)
            return;
        if (sniperCamera) {
            sniperCamera.enabled  = isSniperMode;
            sniperAimCurser.enabled  = isSniperMode;
        }
        for(int i=0;i<aimTexture.Length;i++)
            aimTexture[i].enabled  = (!isSniperMode && i==(weaponMode - WEAPON_BUTTON_A));
    }
    
    /// <summary>
    /// Reads the aim point from the old sniper cursor or the last weapon's cursor and applies it to
    /// the current view. With lastWeaponMode 0 and no sniper view, it does nothing.
    /// </summary>
    public virtual void setAimPosition (bool last_isSniperMode)
    {
        if (last_isSniperMode) {//sniperCamera
            if (sniperCamera)
                setAimPosition (new Vector2 (sniperAimCurser.pixelInset.x + sniperAimCurserScript.aligmentPivot.x, sniperAimCurser.pixelInset.y + sniperAimCurserScript.aligmentPivot.y));
        } else if (lastWeaponMode != 0) {
            setAimPosition (new Vector2 (aimTexture[lastWeaponMode - WEAPON_BUTTON_A].pixelInset.x + lastAimCurserScript.aligmentPivot.x, aimTexture[lastWeaponMode - WEAPON_BUTTON_A].pixelInset.y + lastAimCurserScript.aligmentPivot.y));
        }
    }
    
    /// <summary>
    /// Converts a relative move into an absolute pivot for whichever view is active.
    /// </summary>
    public virtual void setAimPositionOffset (Vector2 offset)
    {
        if (isSniperMode) {//sniperCamera
            setAimPosition (offset + new Vector2 (sniperAimCurser.pixelInset.x + sniperAimCurserScript.aligmentPivot.x, sniperAimCurser.pixelInset.y + sniperAimCurserScript.aligmentPivot.y));
        } else {
            setAimPosition (offset + new Vector2 (aimCurser.pixelInset.x + aimCurserScript.aligmentPivot.x, aimCurser.pixelInset.y + aimCurserScript.aligmentPivot.y));
        }
    }
    
    /// <summary>
    /// In sniper mode the point is clamped so the sniper camera rect stays on screen, with
    /// SniperAnimationOffset of headroom at the top for the kick. Example: a 200×150 rect on a
    /// 960×540 screen allows x from 100 to 860 and y from 75 to 465 minus the offset.
    /// </summary>
    public virtual void setAimPosition (Vector2 aimPivot)
    {
        if (isSniperMode) {
            aimPivot = fixAimPosition (aimPivot, new Rect (sniperCamera.pixelRect.width / 2, sniperCamera.pixelRect.height / 2, Screen.width - sniperCamera.pixelRect.width / 2, Screen.height - sniperCamera.pixelRect.height / 2 - SniperAnimationOffset));
            Rect tmpSniperRect = sniperAimCurser.pixelInset;
            tmpSniperRect.x = aimPivot.x - sniperAimCurserScript.aligmentPivot.x;
            tmpSniperRect.y = aimPivot.y - sniperAimCurserScript.aligmentPivot.y;
            sniperAimCurser.pixelInset = tmpSniperRect;
            Rect tmpCameraRect = sniperCamera.pixelRect;
            tmpCameraRect.x = aimPivot.x - tmpCameraRect.width / 2;
            tmpCameraRect.y = aimPivot.y - tmpCameraRect.height / 2;
            sniperCamera.pixelRect = tmpCameraRect;
            // The dummy follows the aim at its saved depth, and the sniper camera looks at it, so
            // the sniper view shows what is under the aim.
            Vector3 tmpPos = Camera.main.ScreenToWorldPoint (new Vector3 (aimPivot.x, aimPivot.y, (float)sniperDummy_Z));
            Vector3 dummyPos = sniperDummy.transform.position;
            dummyPos.x = tmpPos.x;
            dummyPos.y = tmpPos.y;
            sniperDummy.transform.position = dummyPos;
            sniperCamera.transform.LookAt (sniperDummy.transform);
        } else {
            // The normal cursor is clamped to the screen only in Relative mode or during xplay
            // stick or key movement; absolute touch aiming isn't clamped.
            if (controlMode == Game_Control.Relative) {
                aimPivot = fixAimPosition (aimPivot, new Rect (0, 0, Screen.width, Screen.height));
            } else if (xplayInput != null) {
                if (xplayInput.GetStickDownState() == true || xplayInput.GetMoveDirectionState() == true)
                    aimPivot = fixAimPosition (aimPivot, new Rect (0, 0, Screen.width, Screen.height));
            }
            Rect tmpAimRect = aimCurser.pixelInset;
            tmpAimRect.x = aimPivot.x - aimCurserScript.aligmentPivot.x;
            tmpAimRect.y = aimPivot.y - aimCurserScript.aligmentPivot.y;
            aimCurser.pixelInset = tmpAimRect;
        }
    }
    
    /// <summary>
    /// Clamps x to [bound.x, bound.width] and y to [bound.y, bound.height], so the rect's width and
    /// height act as maximum coordinates rather than sizes.
    /// </summary>
    public virtual Vector2 fixAimPosition (Vector2 aimPivot, Rect bound)
    {
        aimPivot.x = Mathf.Clamp (aimPivot.x, bound.x, bound.width);
        aimPivot.y = Mathf.Clamp (aimPivot.y, bound.y, bound.height);
        return aimPivot;
    }
    
    /// <summary>
    /// Steps 2 and 8 need more than 1 s spent on the step, and step 16 more than 2 s, before a
    /// press advances it; teachingCnt then restarts from zero.
    /// </summary>
    public virtual void TeachingTouchToNextStep()
    {
        if (gameControl.teachingStep == 2 || gameControl.teachingStep == 8) {
            if(teachingCnt>1){
                teachingCnt = 0;
                gameControl.teachingStep++;
            }
        } else if (gameControl.teachingStep == 16) {
            if(teachingCnt>2){
                teachingCnt = 0;
                gameControl.teachingStep++;
            }
        }
    }
    /// <summary>
    /// Firing is allowed only after teaching has finished, or on step 6.
    /// </summary>
    public virtual void FireToAttack()
    {
        if (gameControl.teachingStep == (int)TeachingStepKind.Max)
        {
            if (doAttack()){
                
            }
        }
        else if(gameControl.teachingStep == 6)
            if (doAttack())
            {
            }
    }
    /// <summary>
    /// Teaching step 10 advances on any reload press, even one that reloadBullet ignores.
    /// </summary>
    public virtual void ReloadToBullet()
    {
        StartCoroutine(reloadBullet());
        if (gameControl.teachingStep != (int)TeachingStepKind.Max)
            if (gameControl.teachingStep == 10)
                gameControl.teachingStep++;
    }
    /// <summary>
    /// Temporarily switches to the grenade slot, fires, then switches back. lastWeaponMode keeps
    /// the gun, so its icon stays shown and the second setWeaponMode restores its aim. Throws are
    /// allowed after teaching, or on step 14, which advances first.
    /// </summary>
    public virtual void ThrowGrenadeToAttack()
    {
        if (gameControl.teachingStep == (int)TeachingStepKind.Max){
            lastWeaponMode = weaponMode;
            weaponMode = WEAPON_BUTTON_C;
            setWeaponMode();
            if (doAttack()){
            
            }
            weaponMode = lastWeaponMode;
            setWeaponMode();
        }else if (gameControl.teachingStep == 14){
            gameControl.teachingStep++;
            lastWeaponMode = weaponMode;
            weaponMode = WEAPON_BUTTON_C;
            setWeaponMode();
            if (doAttack()){
            
            }
            weaponMode = lastWeaponMode;
            setWeaponMode();
        }
    }
    /// <summary>
    /// Teaching step 12 advances on the press, whether or not the switch succeeds.
    /// </summary>
    public virtual void SwitchWeaponToChange()
    {
        StartCoroutine(changeWeaponMode());
        if (gameControl.teachingStep != (int)TeachingStepKind.Max)
            if (gameControl.teachingStep == 12)
                gameControl.teachingStep++;
    }
    
    /// <summary>
    /// True outside minigames when slot 0 holds equipment index 15, the item whose aim frames Start
    /// loads from LevelData.
    /// </summary>
    public virtual bool IsUseM134()
    {
        return (ConstInstance.gameMode != GameMode.Minigame && ConstInstance.getEquipmentIndex(0)== 15 );
    }
}
