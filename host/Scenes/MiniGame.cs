// The mini game's scenes and prefabs.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterMiniGame()
	{
		foreach (string name in ConstInstance.mainLevelName[(int)GameMode.Minigame]) EngineHost.RegisterScene(name, MiniGame);
		for (int i = 0; i < 2; i++)
		{
			int n = i;
			EngineHost.RegisterPrefab("Prefab/MiniGame/Target_" + n, () => TargetPrefab(n));
			EngineHost.RegisterPrefab("Prefab/MiniGame/ShowStage_" + n, () => MiniGameBanner(n));
		}
	}

	// The mini game: the player (the controller, input, weapons, camera) and its HUD, the troop points
	// under the conveyor, 15 m ahead and below the view, the intro and game-over banners, the pause,
	// options and result pages and the screen mask.
	static void MiniGame()
	{
		SmallGameControl control;
		InputControl input = PlayerObject(out control, 1 << Enemy, 1 << Enemy);
		GameObject player = control.gameObject;
		Transform p = player.transform;

		// The HUD: the wave, the shoot-down count and the escapes still allowed.
		control.gui_Wave = Build.Text("Wave", 20, 620, "", null, 3);
		control.gui_ShootDown = Build.Text("ShootDown", 460, 620, "", null, 3);
		control.gui_playerHP = Build.Text("PlayerHP", 600, 620, "", null, 3);
		control.menuTextures = new GUITexture[] { Build.Texture("PauseButton", 880, 560, 60, 60, null, null, 2) };
		control.WaveNumbers = new int[] { 3, 5 };

		// Two troop points: each launches its wave's objects within the wave's time, straight up.
		control.ConveyorObject = Build.Object("ConveyorObject");
		for (int i = 0; i < 2; i++)
		{
			GameObject point = Build.Object("TroopsPoint" + i, control.ConveyorObject.transform);
			point.transform.position = new Vector3(-4 + 8 * i, -8, 15);
			TroopsFPoint troops = point.AddComponent<TroopsFPoint>();
			troops.AllGameObject = new GameObject[] { Prefab("Prefab/MiniGame/Target_0"), Prefab("Prefab/MiniGame/Target_1") };
			troops.TroopsData = new TroopsFStruct[] { Wave(3, 0, 1), Wave(4, 1, 0, 1) };
		}

		GameObject dummy = Build.Object("ShowStageLevelDummy");
		dummy.transform.position = new Vector3(0, 0, 20);
		control.showStageLevelDummy = dummy.transform;
		control.showStageLevelObject = new GameObject[] { Prefab("Prefab/MiniGame/ShowStage_0"), Prefab("Prefab/MiniGame/ShowStage_1") };

		control.gamePauseObject = SmallPausePage(player);
		control.gameResultObject = SmallResultPage(player);

		AnimatedCameraMask mask = Build.Add<AnimatedCameraMask>("CameraMask");
		mask.hurtMask = Build.Texture("HurtMask", 0, 0, 960, 640, mask.transform, "GUI/hurt_mask", 9);
		mask.blackMask = Build.Texture("BlackMask", 0, 0, 960, 640, mask.transform, "GUI/black_mask", 9);
		mask.blackMask.color = new Color(0, 0, 0, 0.5f);
	}

	static TroopsFStruct Wave(float timeOut, params int[] objects)
	{
		TroopsFStruct wave = new TroopsFStruct();
		wave.TimeOut = timeOut;
		wave.ForcePower = new Vector3(0, 14, 0);
		wave.ObjectIdx = objects;
		return wave;
	}

	// A launched object: a body on the Enemy layer that one hit brings down and that gets away when
	// it falls below the field.
	static GameObject TargetPrefab(int index)
	{
		GameObject go = Build.Object("Target_" + index);
		go.tag = "Tag_Enemy";
		go.layer = Enemy;
		go.AddComponent<SphereCollider>().radius = 0.6f + 0.2f * index;
		go.AddComponent<Rigidbody>();
		go.AddComponent<EnemyDoing>().HP = 1;
		go.AddComponent<EnemyAI_Launched>();
		return go;
	}

	// The intro (0) and game-over (1) banners: each removes itself at the end of its animation.
	static GameObject MiniGameBanner(int index)
	{
		GameObject go = Build.Object("MiniGameStage_" + index);
		ShowStageEvent show = go.AddComponent<ShowStageEvent>();
		show.Stage1 = Build.Text("StageTitle", 400, 360, index == 0 ? "SHOOT THEM DOWN!" : "GAME OVER", go.transform, 21).gameObject;
		Animation anim = go.AddComponent<Animation>();
		AnimationClip clip = new AnimationClip("show", 2.5f);
		clip.AddEvent(new AnimationEvent { time = 0f, functionName = "Open1" });
		clip.AddEvent(new AnimationEvent { time = 2.5f, functionName = "DelMySelft" });
		anim.AddClip(clip, clip.name);
		anim.clip = clip;
		return go;
	}

	// The pause page (SmallGamePauseHandler) and the options page it opens.
	static GameObject SmallPausePage(GameObject player)
	{
		GUITexture bg = Build.Texture("PausePage", 280, 120, 400, 400, null, "GUI/pause_bg", 10);
		Transform p = bg.transform;
		SmallGamePauseHandler pause = bg.gameObject.AddComponent<SmallGamePauseHandler>();
		pause.mainObject = player;
		pause.resumeTexture = Build.Texture("Resume", 330, 400, 300, 70, p, null, 11);
		pause.optionTexture = Build.Texture("Option", 330, 290, 300, 70, p, null, 11);
		pause.quitTexture = Build.Texture("Quit", 330, 180, 300, 70, p, null, 11);
		pause.gameOptionObject = OptionPage(null).gameObject;
		bg.gameObject.SetActiveRecursively(false);
		return bg.gameObject;
	}

	// The result page (SmallGameResultHandler), inactive until shown.
	static GameObject SmallResultPage(GameObject player)
	{
		GUITexture bg = Build.Texture("ResultPage", 80, 20, 800, 600, null, "GUI/result_bg", 10);
		Transform p = bg.transform;
		SmallGameResultHandler page = bg.gameObject.AddComponent<SmallGameResultHandler>();
		bg.gameObject.AddComponent<AudioDynamicObject>().Clips = Clips("Sound/button", "Sound/back");
		page.mainObject = player;
		page.titleText = Build.Text("ResultTitle", 400, 580, "", p, 11);
		page.resultTexts = new GUIText[3];
		for (int i = 0; i < 3; i++) page.resultTexts[i] = Build.Text("Result_" + i, 300, 500 - 50 * i, "", p, 11);
		page.functionTextures = new GUITexture[] {
			Build.Texture("TryAgain", 120, 160, 220, 70, p, null, 11),
			Build.Texture("Store", 370, 160, 220, 70, p, null, 11)
		};
		page.systemTextures = new GUITexture[] { Build.Texture("ResultQuit", 120, 50, 220, 70, p, null, 11) };
		page.unlockText = Build.Text("UnlockText", 300, 270, "", p, 11);
		bg.gameObject.SetActiveRecursively(false);
		return bg.gameObject;
	}
}
