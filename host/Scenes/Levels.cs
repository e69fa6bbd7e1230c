// The level scenes (campaign chapters, survival, tutorial) and the prefabs they load.
using System;
using UnityEngine;

public static partial class Scenes
{
	// The project's layers, which the scripts look up by name, from the first user layer on.
	enum Layer { Floor = 8, Enemy, Item, Hostage, Weapon }

	static int Mask(params Layer[] layers)
	{
		int mask = 0;
		foreach (Layer layer in layers) mask |= 1 << (int)layer;
		return mask;
	}

	static partial void RegisterLevels()
	{
		foreach (Layer layer in Enum.GetValues(typeof(Layer))) LayerMask.SetLayerName((int)layer, layer.ToString());

		foreach (string[] names in new string[][] { ConstInstance.mainLevelName[(int)GameMode.Campaign], ConstInstance.mainLevelName[(int)GameMode.Survival] })
			foreach (string name in names) EngineHost.RegisterScene(name, () => Level());
		EngineHost.RegisterScene(ConstInstance.teachingLevelName, Tutorial);

		foreach (string model in Enum.GetNames(typeof(Model)))
		{
			EngineHost.RegisterPrefab("Prefab/ENEMY_TYPE_" + model, () => EnemyPrefab(model));
		}
		for (int i = 0; i < LevelData.Drop_Item_Prefab.Length; i++)
		{
			string item = LevelData.Drop_Item_Prefab[i];
			bool money = i >= (int)DropItem.Cash;
			EngineHost.RegisterPrefab("Prefab/Item/Item_" + item, () => ItemPrefab(item, money));
		}
		for (int i = 0; i < 5; i++)
		{
			int banner = i;
			EngineHost.RegisterPrefab("Prefab/ShowStage_" + i, () => BannerPrefab(banner));
		}
		EngineHost.RegisterPrefab("Prefab/Boom", BoomPrefab);
		foreach (string effect in new[] { "Grenade", "Rocket", "EnemyGun", "EnemyBomb", "EnemyBullet", "EnemyGrenade", "Shell", "Blood", "Concrete", "BulletMark", "FireLight" })
		{
			EngineHost.RegisterPrefab("Prefab/Effect/" + effect, () => EffectPrefab(effect));
		}
		for (int i = 0; i <= 9; i++)
		{
			string digit = "" + i;
			EngineHost.RegisterPrefab("Prefab/Number_" + digit, () => Build.Text("Number_" + digit, 0, 0, digit, null, 21).gameObject);
		}
	}

	// The player: its camera, the controller (first, as a scene holds it), the input, weapons and aim,
	// and the part of the HUD that InputControl reads. Shots hit the shootable layers, grenades the
	// throwable ones.
	static InputControl PlayerObject<T>(out T control, int shootable, int throwable) where T : GameControlBase
	{
		GameObject player = Build.Object("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(0, 1.6f, 0);
		Transform p = player.transform;
		GameObject cameraObject = Build.Camera().gameObject;
		cameraObject.transform.parent = p;
		cameraObject.transform.localPosition = Vector3.zero;

		control = player.AddComponent<T>();
		InputControl input = player.AddComponent<InputControl>();
		WeaponsManager weapons = player.AddComponent<WeaponsManager>();
		player.AddComponent<AimHeart>();
		AudioObjectResource sounds = player.AddComponent<AudioObjectResource>();
		sounds.Clips = Build.Clips("fire_a", "reload_a", "fire_b", "reload_b", "throw", "reload_grenade");
		sounds.OtherClips = Build.Clips("button", "back", "buy_bullet", "error", "buy", "armor");

		weapons.grenadeObject = Prefab("Prefab/Effect/Grenade");
		weapons.rocketObject = Prefab("Prefab/Effect/Rocket");
		weapons.boomObject = Prefab("Prefab/Boom");
		weapons.bloodEffect = Prefab("Prefab/Effect/Blood");
		weapons.concreteEffect = weapons.woodEffect = weapons.metalEffect = Prefab("Prefab/Effect/Concrete");
		weapons.bulletMarkEffect = Prefab("Prefab/Effect/BulletMark");
		weapons.shellCaseParticles = new GameObject[] { Prefab("Prefab/Effect/Shell"), Prefab("Prefab/Effect/Shell"), null };
		weapons.fireLightParticles = new GameObject[] { Prefab("Prefab/Effect/FireLight"), Prefab("Prefab/Effect/FireLight"), null };
		weapons.throwLayerMask = throwable;

		// The HUD: the touch panel, the weapon buttons and their counts, the tips, the aims, the scope.
		input.layerMask = shootable;
		input.gui = Build.Texture("TouchPanel", 0, 0, 0, 0, null, "GUI/touch_panel", 1);
		input.weaponTexture = new GUITexture[] {
			Build.Texture("Fire", 820, 30, 120, 120, null, null, 2),
			Build.Texture("Reload", 700, 30, 100, 80, null, null, 2),
			Build.Texture("WeaponA", 820, 180, 120, 60, null, null, 2),
			Build.Texture("WeaponB", 820, 180, 120, 60, null, null, 2),
			Build.Texture("Grenade", 700, 130, 100, 70, null, null, 2)
		};
		input.bulletText = new GUIText[] {
			Build.Text("BulletA", 830, 270, "", null, 3),
			Build.Text("BulletB", 830, 270, "", null, 3),
			Build.Text("BulletC", 720, 220, "", null, 3)
		};
		GameObject reload = Build.Object("ReloadAnimation");
		reload.AddComponent<MeshRenderer>();
		reload.AddComponent<AnimatedTextureUV>();
		input.reloadAnimation = reload;
		input.weaponTips = Build.Text("WeaponTips", 280, 420, "", null, 3);
		input.weaponTipsTexture = Build.Texture("WeaponTipsTexture", 280, 380, 400, 60, null, null, 3);
		input.aimTexture = new GUITexture[] { Aim("AimA"), Aim("AimB"), Aim("AimC") };
		Camera sniper = Build.Camera("SniperCamera", "Untagged");
		sniper.transform.parent = p;
		sniper.transform.localPosition = Vector3.zero;
		sniper.fieldOfView = 15f;
		sniper.gameObject.AddComponent<AdjustSniperCamera>();
		input.sniperCamera = sniper;
		input.sniperAimCurser = Build.Texture("SniperAim", 320, 160, 320, 320, null, null, 4);
		input.sniperAimCurser.gameObject.AddComponent<AdjustGUIOnScreenScript>();
		// The scope's inner picture is drawn by the scope's camera alone: it is not on the screen's GUI.
		input.sniperAimCurser_In = Build.Texture("SniperAimIn", 320, 160, 320, 320, input.sniperAimCurser.transform, null, 4);
		input.sniperAimCurser_In.enabled = false;
		input.sniperDummy = Build.Object("SniperDummy");
		input.sniperDummy.transform.position = new Vector3(0, 1.6f, 20);
		return input;
	}

	// A level: the player (controller, input, weapons, camera) and its HUD, the end-of-level and pause
	// pages, the screen masks, the floor, the explosive barrels, the enemies' routes and fly paths.
	static GameControl Level()
	{
		// Weapons: shots stop at the floor, hurt enemies and hostages, blow up barrels, pick up items.
		GameControl control;
		PlayerObject(out control, Mask(Layer.Floor, Layer.Enemy, Layer.Item, Layer.Hostage, Layer.Weapon),
			Mask(Layer.Floor, Layer.Enemy, Layer.Weapon));
		GameObject player = control.gameObject;

		control.gui_levelCount = Build.Text("LevelCount", 20, 620, "", null, 3);
		control.gui_waveCount = Build.Text("WaveCount", 140, 620, "", null, 3);
		control.gui_leftCount = Build.Text("LeftCount", 240, 620, "", null, 3);
		control.gui_totalShot = Build.Text("TotalShot", 20, 590, "", null, 3);
		control.gui_totalHit = Build.Text("TotalHit", 140, 590, "", null, 3);
		control.gui_headShot = Build.Text("HeadShot", 240, 590, "", null, 3);
		control.gui_hitRate = Build.Text("HitRate", 340, 590, "", null, 3);
		control.gui_playerKill = Build.Text("PlayerKill", 460, 620, "", Build.Object("KillBoard").transform, 3);
		control.gui_waveLeft = Build.Text("WaveLeft", 460, 620, "", Build.Object("WaveBoard").transform, 3);
		control.gui_playerHP = Build.Text("PlayerHP", 600, 620, "", null, 3);
		control.gui_playerDefent = Build.Text("PlayerArmor", 700, 620, "", null, 3);
		control.gui_hitMoney = FloatingText("HitMoney").AddComponent<TextMesh>();
		control.gui_hitScore = FloatingText("HitScore").AddComponent<TextMesh>();
		control.gui_hitTexture = FloatingText("HitTexture").AddComponent<MeshFilter>();
		control.menuTextures = new GUITexture[] { Build.Texture("PauseButton", 880, 560, 60, 60, null, null, 2) };

		GameObject dummy = Build.Object("ShowStageLevelDummy");
		dummy.transform.position = new Vector3(0, 0, 20);
		control.showStageLevelDummy = dummy.transform;
		control.showStageLevelObject = new GameObject[5];
		for (int i = 0; i < 5; i++) control.showStageLevelObject[i] = Prefab("Prefab/ShowStage_" + i);

		// The result page and the rating prompt it may open, the in-game store, the pause page.
		GameResultHandler result = ResultPage<GameResultHandler>(player, 8, 200, new[] { "TryAgain", "Store", "BuyBullet" }, new[] { "ResultQuit", "Play" });
		result.gameRatingObject = RatingPage(12);
		GameObject store = StorePage(player, result.gameObject);
		result.gameStoreObject = store;
		control.gameResultObject = result.gameObject;
		control.gameStoreObject = store;
		control.gamePauseObject = PausePage<GamePauseHandler>(player);
		CameraMask();

		// The world: the floor, the barrels, the routes and the paths.
		GameObject floor = Build.Object("Floor");
		floor.layer = (int)Layer.Floor;
		floor.transform.position = new Vector3(0, -0.5f, 30);
		floor.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		Build.Object("EnemyModel");
		Barrel("Barrel1", new Vector3(-3, 0.5f, 15));
		Barrel("Barrel2", new Vector3(0, 0.5f, 16));

		// Routes: step 0 is where the enemy comes in; a boss's last step is its way out.
		for (int i = 0; i < 4; i++)
			Route(1 + i, EnemyKind.FORWARD_All_DISTANCE, 1f, new Vector3(-6 + 4 * i, 0, 30), new Vector3(-6 + 4 * i, 0, 15));
		for (int i = 0; i < 3; i++)
			Route(10 + i, EnemyKind.UP_All_DISTANCE, 0f, new Vector3(-4 + 4 * i, -2, 12), new Vector3(-4 + 4 * i, 0, 12));
		for (int i = 0; i < 3; i++)
			Route(20 + i, EnemyKind.ZOMBIE, 1f, new Vector3(-5 + 5 * i, 0, 30), new Vector3(-5 + 5 * i, 0, 16), new Vector3(-1 + i, 0, 3));
		for (int i = 0; i < 2; i++)
			Route(30 + i, EnemyKind.FLY, 1f, new Vector3(-5 + 10 * i, 8, 25));
		Route(40, EnemyKind.ANIMAL_RUN, 0f, new Vector3(-12, 0, 12), new Vector3(-2, 0, 12), new Vector3(12, 0, 12));
		Route(50, EnemyKind.BOSS, 0f, new Vector3(0, 0, 35), new Vector3(-4, 0, 18), new Vector3(4, 0, 18), new Vector3(0, 0, 40));
		FlyPath(0, EnemyFlyPath.PATH_TYPE_MOVE_IN, new Vector3(0, -2, -8));
		FlyPath(1, EnemyFlyPath.PATH_TYPE_MOVE_IN, new Vector3(3, -1, -8));
		FlyPath(0, EnemyFlyPath.PATH_TYPE_MOVE_AROUND, new Vector3(-4, 0, 0));
		FlyPath(1, EnemyFlyPath.PATH_TYPE_MOVE_AROUND, new Vector3(4, 0, 0));
		FlyPath(0, EnemyFlyPath.PATH_TYPE_MOVE_OUT, new Vector3(0, 10, 30));
		return control;
	}

	// The tutorial: the level, whose controller starts at step 0, and its overlays (GameTeachingHandler):
	// the board of the step pictures, and the marks of the aim, the fire, reload, switch and grenade
	// buttons and the enemy to shoot, hidden until their steps.
	static void Tutorial()
	{
		GameControl control = Level();
		control.teachingStep = 0;
		GUITexture board = Build.Texture("TeachingStep", 180, 380, 600, 160, null, null, 5);
		GameTeachingHandler teaching = board.gameObject.AddComponent<GameTeachingHandler>();
		teaching.stepBG = board;
		teaching.stepTexture = new Texture[] { Build.Placeholder("GUI/teaching_step1"), Build.Placeholder("GUI/teaching_step2"), Build.Placeholder("GUI/teaching_step3") };
		teaching.aim = Build.Texture("TeachingAim", 40, 310, 300, 60, null, "GUI/teaching_aim", 5);
		teaching.fire = Build.Texture("TeachingFire", 820, 150, 120, 30, null, "GUI/teaching_fire", 5);
		teaching.reload = Build.Texture("TeachingReload", 700, 110, 100, 20, null, "GUI/teaching_reload", 5);
		teaching.switchw = Build.Texture("TeachingSwitch", 820, 240, 120, 30, null, "GUI/teaching_switch", 5);
		teaching.grenade = Build.Texture("TeachingGrenade", 700, 200, 100, 30, null, "GUI/teaching_grenade", 5);
		teaching.enemy = Build.Texture("TeachingEnemy", 0, 0, 200, 100, null, "GUI/teaching_enemy", 5);
		foreach (GUITexture mark in new[] { teaching.aim, teaching.fire, teaching.reload, teaching.switchw, teaching.grenade, teaching.enemy }) mark.enabled = false;
		control.gameTeachingObject = board.gameObject;
	}

	static GameObject Prefab(string path) { return (GameObject)Resources.Load(path); }

	static GUITexture Aim(string name)
	{
		GUITexture aim = Build.Texture(name, 448, 288, 64, 64, null, null, 4);
		aim.gameObject.AddComponent<AdjustGUIOnScreenScript>();
		return aim;
	}

	// A template of the floating texts of kills and pickups; the controller hides it at the start.
	static GameObject FloatingText(string name)
	{
		GameObject go = Build.Object(name);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<Animated3DText>();
		return go;
	}

	static void Barrel(string name, Vector3 position)
	{
		GameObject barrel = Build.Object(name);
		barrel.layer = (int)Layer.Weapon;
		barrel.transform.position = position;
		barrel.AddComponent<BoxCollider>();
		ObjectRemover remover = barrel.AddComponent<ObjectRemover>();
		remover.BoomObject = Prefab("Prefab/Boom");
		remover.bombDamage = 200f;
		remover.bombRadius = 4f;
	}

	static void Route(int pointID, EnemyKind kind, float randomRange, params Vector3[] steps)
	{
		for (int i = 0; i < steps.Length; i++)
		{
			GameObject go = Build.Object("WayPoint_" + pointID + "_" + i);
			go.transform.position = steps[i];
			EnemyWayPoint w = go.AddComponent<EnemyWayPoint>();
			w.pointID = pointID;
			w.stepID = i;
			w.supportEnemyKind = new EnemyKind[] { kind };
			w.supportEnemyID = new EnemyID[0];
			w.randomRange = randomRange;
		}
	}

	// A fly path: a 3 s path animation ("Take 001") that moves the dummy the helicopter follows by
	// the given offset (pathOffset is its x and y).
	static void FlyPath(int pathID, int type, Vector3 offset)
	{
		GameObject go = Build.Object("FlyPath_" + type + "_" + pathID);
		EnemyFlyPath path = go.AddComponent<EnemyFlyPath>();
		path.pathType = type;
		path.pathID = pathID;
		path.pathOffset = new Vector2(offset.x, offset.y);
		GameObject dummy = Build.Object("PathDummy", Build.Object("Path", go.transform).transform);
		dummy.tag = EnemyFlyPath.PATH_TAG_DUMMY;
		Animation anim = go.AddComponent<Animation>();
		AnimationClip clip = new AnimationClip("Take 001", 3f);
		clip.SetCurve("Path", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, 0, 3f, offset.x));
		clip.SetCurve("Path", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0, 0, 3f, offset.y));
		clip.SetCurve("Path", typeof(Transform), "localPosition.z", AnimationCurve.Linear(0, 0, 3f, offset.z));
		anim.AddClip(clip, clip.name);
		anim.clip = clip;
		anim.playAutomatically = false;
	}

	// An enemy model: the moving capsule (skipped by shots, hit by blasts) with the life and the
	// weapon, the body and head hitboxes, the hand, and the states the AI plays.
	static GameObject EnemyPrefab(string model)
	{
		bool fly = model.Contains("HELICOPTER"), animal = model.Contains("ANIMAL"), boss = model.Contains("BOSS");
		GameObject go = Build.Object("ENEMY_TYPE_" + model);
		go.tag = "Tag_Enemy";
		go.layer = (int)Layer.Enemy;
		CharacterController cc = go.AddComponent<CharacterController>();
		cc.center = new Vector3(0, 0.9f, 0);
		cc.height = 1.8f;
		cc.radius = 0.4f;
		go.AddComponent<EnemyDoing>();
		EnemyExtraDoing extra = go.AddComponent<EnemyExtraDoing>();

		GameObject body = Build.Object("Body", go.transform);
		body.layer = (int)Layer.Enemy;
		if (fly)
		{
			BoxCollider box = body.AddComponent<BoxCollider>();
			box.size = new Vector3(3, 1.5f, 4);
		}
		else
		{
			CapsuleCollider capsule = body.AddComponent<CapsuleCollider>();
			capsule.center = new Vector3(0, animal ? 0.4f : 0.75f, 0);
			capsule.height = animal ? 0.8f : 1.5f;
			capsule.radius = boss ? 0.5f : 0.35f;
			GameObject head = Build.Object("Head", go.transform);
			head.layer = (int)Layer.Enemy;
			head.tag = "Tag_Head";
			head.transform.localPosition = new Vector3(0, animal ? 0.9f : 1.65f, 0);
			head.AddComponent<SphereCollider>().radius = 0.15f;
			extra.headTransform = head.transform;
		}
		GameObject hand = Build.Object("WeaponDummy", go.transform);
		hand.transform.localPosition = new Vector3(0.3f, 1.2f, 0.3f);
		extra.weaponDummy = hand.transform;
		extra.gunObject = Prefab("Prefab/Effect/EnemyGun");
		extra.bombObject = Prefab("Prefab/Effect/EnemyBomb");
		extra.shellObject = Prefab("Prefab/Effect/Shell");
		GameObject bullet = Prefab("Prefab/Effect/EnemyBullet"), grenade = Prefab("Prefab/Effect/EnemyGrenade");
		extra.bulletObjects = new GameObject[] { bullet, bullet, grenade, grenade, grenade };
		AudioClip fire = Build.Clip("Sound/enemy_fire");
		extra.fireSounds = new AudioClip[] { fire, fire, fire, fire, fire };

		Animation anim = go.AddComponent<Animation>();
		string[] states = { "idle", "walk", "walk_back", "run", "attack", "reload", "flashed", "flash_resume", "hit", "death" };
		float[] lengths = { 1f, 1f, 1f, 0.6f, boss ? 1f : 0.6f, 1f, 1f, 0.5f, 0.8f, 1f };
		for (int i = 0; i < states.Length; i++)
		{
			AnimationClip clip = new AnimationClip(states[i], lengths[i]);
			bool loop = states[i] == "idle" || states[i] == "walk" || states[i] == "walk_back" || states[i] == "run" || states[i] == "flashed";
			clip.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
			anim.AddClip(clip, states[i]);
		}
		return go;
	}

	// A dropped item on the Item layer; cash and gold keep their hitbox on a child. The renderer tells
	// GameControl which of the two takes the item's handler.
	static GameObject ItemPrefab(string item, bool money)
	{
		GameObject go = Build.Object("Item_" + item);
		GameObject box = go;
		if (money) box = Build.Object("Coin", go.transform);
		box.layer = (int)Layer.Item;
		box.AddComponent<MeshRenderer>();
		box.AddComponent<SphereCollider>().radius = 0.6f;
		box.AddComponent<Rigidbody>();
		Build.Sounds(box, "item_" + item);
		return go;
	}

	// The intro (0 campaign, 1 other modes), fail (2), clear (3) and help / all-pass (4) banners: each
	// removes itself at the end of its animation; the campaign's intro shows "STAGE", then the level's
	// numbers, then "START".
	static GameObject BannerPrefab(int index)
	{
		string[] titles = { "STAGE", "SURVIVE!", "MISSION FAILED", "MISSION CLEAR" };
		GameObject go = Build.Object("ShowStage_" + index);
		ShowStageEvent show = go.AddComponent<ShowStageEvent>();
		if (index < 4) show.Stage1 = Build.Text("StageTitle", 400, 360, titles[index], go.transform, 21).gameObject;
		else show.Stage1 = Build.Texture("Banner4", 180, 220, 600, 200, go.transform, "GUI/stage_banner_4", 21).gameObject;
		if (index == 0)
		{
			show.Stage2 = Build.Object("StageNumber", go.transform);
			show.DummyLevelBig = Build.Object("LevelBig", show.Stage2.transform).transform;
			show.DummyLevelBig.position = new Vector3(0.48f, 0.5f, 21);
			show.DummyLevelSmall = Build.Object("LevelSmall", show.Stage2.transform).transform;
			show.DummyLevelSmall.position = new Vector3(0.53f, 0.5f, 21);
			show.LevelNumberObject = new GameObject[9];
			for (int i = 0; i < 9; i++) show.LevelNumberObject[i] = Prefab("Prefab/Number_" + (i + 1));
			show.Stage3 = Build.Text("StageStart", 420, 260, "START!", go.transform, 21).gameObject;
		}
		BannerAnimation(go, index == 0);
		return go;
	}

	// A banner's 2.5 s clip "show", played as it appears: Open1 at its start (and Open2, Open3 for one
	// in three steps), DelMySelft at its end.
	static void BannerAnimation(GameObject go, bool threeSteps)
	{
		Animation anim = go.AddComponent<Animation>();
		AnimationClip clip = new AnimationClip("show", 2.5f);
		clip.AddEvent(new AnimationEvent { time = 0f, functionName = "Open1" });
		if (threeSteps)
		{
			clip.AddEvent(new AnimationEvent { time = 0.6f, functionName = "Open2" });
			clip.AddEvent(new AnimationEvent { time = 1.4f, functionName = "Open3" });
		}
		clip.AddEvent(new AnimationEvent { time = 2.5f, functionName = "DelMySelft" });
		anim.AddClip(clip, clip.name);
		anim.clip = clip;
	}

	// The screen masks (AnimatedCameraMask): the red flash of a hit and the black mask behind the
	// end-of-level banner.
	static void CameraMask()
	{
		AnimatedCameraMask mask = Build.Add<AnimatedCameraMask>("CameraMask");
		mask.hurtMask = Build.Texture("HurtMask", 0, 0, Screen.width, Screen.height, mask.transform, "GUI/hurt_mask", 9);
		mask.hurtMask.color = new Color(1, 0, 0, 0.5f);
		mask.blackMask = Build.Texture("BlackMask", 0, 0, Screen.width, Screen.height, mask.transform, "GUI/black_mask", 9);
		mask.blackMask.color = new Color(0, 0, 0, 0.5f);
	}

	static GameObject BoomPrefab()
	{
		GameObject go = Build.Object("Boom");
		Boom_Remover boom = go.AddComponent<Boom_Remover>();
		boom.layerMask = Mask(Layer.Enemy, Layer.Hostage, Layer.Weapon, Layer.Item);
		return go;
	}

	// Effects and thrown things: blank objects that remove themselves, except what flies or is held.
	static GameObject EffectPrefab(string name)
	{
		GameObject go = Build.Object(name);
		if (name != "Grenade" && name != "Rocket" && name != "EnemyGun" && name != "EnemyBomb" && !name.StartsWith("EnemyB") && name != "EnemyGrenade" && name != "BulletMark")
			go.AddComponent<RemoverMyObject>().removeTime = 1f;
		return go;
	}

	// The in-game store (GameStoreHandler): a slot for each equipped item but the pistol, with its
	// buy button, then the menu (back to the results) and next-level buttons.
	static GameObject StorePage(GameObject player, GameObject result)
	{
		GUITexture bg = Build.Texture("GameStore", 80, 20, 800, 600, null, "GUI/store_bg", 10);
		Transform p = bg.transform;
		GameStoreHandler store = bg.gameObject.AddComponent<GameStoreHandler>();
		store.mainObject = player;
		store.gameResultObject = result;
		store.ItemGroups = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			float y = 440 - 130 * i;
			GameObject group = Build.Object("StoreSlot" + i, p);
			Transform g = group.transform;
			GameStoreItemInfo info = group.AddComponent<GameStoreItemInfo>();
			info.mainItemTexture = Build.Texture("GS_Texture_Item", 120, y, 160, 100, g, null, 11);
			info.subItemText1 = Build.Text("GS_Text1", 300, y + 90, "", g, 11);
			info.subItemText2 = Build.Text("GS_Text2", 300, y + 60, "", g, 11);
			info.subItemText3 = Build.Text("GS_Text3", 560, y + 90, "", g, 11);
			info.subItemArg1 = Build.Text("GS_Count" + i, 500, y + 90, "", g, 11);
			info.subItemArg2 = Build.Text("GS_Price" + i, 500, y + 40, "", g, 11);
			info.subItemTexture = Build.Texture("GS_Texture_Sub", 300, y, 180, 60, g, null, 11);
			info.subButtonTexture = Build.Texture("GS_Texture_Buy", 660, y + 10, 160, 70, g, null, 11);
			store.ItemGroups[i] = group;
		}
		store.menuTexture = Build.Texture("StoreMenu", 120, 40, 200, 60, p, null, 11);
		store.nextTexture = Build.Texture("StoreNext", 640, 40, 200, 60, p, null, 11);
		store.nextButtonText = Build.Text("StoreNextLevel", 680, 80, "", store.nextTexture.transform, 12);
		store.board_money = Build.Text("StoreMoney", 700, 590, "", p, 11);
		bg.gameObject.SetActiveRecursively(false);
		return bg.gameObject;
	}
}
