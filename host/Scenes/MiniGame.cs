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
		PlayerObject(out control, Mask(Layer.Enemy), Mask(Layer.Enemy));
		GameObject player = control.gameObject;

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

		control.gamePauseObject = PausePage<SmallGamePauseHandler>(player);
		control.gameResultObject = ResultPage<SmallGameResultHandler>(player, 3, 300, new[] { "TryAgain", "Store" }, new[] { "ResultQuit" }).gameObject;
		CameraMask();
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
		go.layer = (int)Layer.Enemy;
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
		BannerAnimation(go, false);
		return go;
	}
}
