using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The base of a level's controller (GameControl for the campaign, survival and tutorial levels,
/// SmallGameControl for the mini game): the pause flag, the tutorial step, and the members that the
/// input, the enemies and the pages call through it. teachingStep 19 (TeachingStepKind.Max) means no
/// tutorial or a finished one; the tutorial scene sets it to 0. setGameOver is not declared here: the
/// two controllers end a level in different forms (a coroutine and a plain call), and their callers
/// use the concrete types.
/// </summary>
[Serializable]
public class GameControlBase : MonoBehaviour
{
	protected bool isPause;
	public int teachingStep = (int)TeachingStepKind.Max;

	public virtual void Awake() { }
	public virtual void Start() { }
	public virtual void Update() { }
	public virtual void OnDestroy() { }
	public virtual void Main() { }

	// The waves of a level (GameControl).
	public virtual void InitWaves() { }
	public virtual void InitSurvivalNextWaves() { }
	public virtual void setEnemy(int enemyID, int enemyCount) { }
	public virtual void setEnemy(int enemyID) { }
	public virtual bool chectWaveLimit(int waveID, int newEnemyID) { return false; }
	public virtual bool checkModelLimit(int waveID, int newEnemyID) { return false; }
	public virtual int getModelCount(int waveID) { return 0; }
	public virtual int[] resetSpecialItem(int[] enemyArray, int swapIdx, int start) { return enemyArray; }
	public virtual bool checkWaveInterval() { return true; }
	public virtual void setNextWave() { }
	public virtual GameObject preGenerateEnemy(int index) { return null; }
	public virtual void generateEnemy() { }
	// The waves of the mini game (SmallGameControl).
	public virtual void NextWave() { }
	public virtual void updateWave() { }
	public virtual void subLeftEnemyCount(int cnt) { }
	public virtual int GetLeftEnemyCount() { return 0; }

	// Kills, runaways and pickups: the fuller forms come down to the plain one, which the mini game
	// counts.
	public virtual void killEnemy(GameObject gameObject) { }
	public virtual void killEnemy(GameObject gameObject, bool updateKill, bool isGunShot) { killEnemy(gameObject, updateKill, isGunShot, false, false, false); }
	public virtual void killEnemy(GameObject gameObject, bool updateKill, bool isGunShot, bool isHeadShot) { killEnemy(gameObject, updateKill, isGunShot, isHeadShot, false, false); }
	public virtual void killEnemy(GameObject gameObject, bool updateKill, bool isGunShot, bool isHeadShot, bool isFlashed) { killEnemy(gameObject, updateKill, isGunShot, isHeadShot, isFlashed, false); }
	public virtual void killEnemy(GameObject gameObject, bool updateKill, bool isGunShot, bool isHeadShot, bool isFlashed, bool isMGL) { killEnemy(gameObject); }
	public virtual void eraseEnemy(GameObject gameObject) { }
	public virtual void updateKill() { }
	public virtual void updateKill(GameObject gameObject, bool updateKill, bool isGunShot, bool isHeadShot, bool isFlashed, bool isMGL) { }
	public virtual void generateItem(GameObject gameObject) { }
	public virtual void generateMoneyItem(GameObject gameObject, int money) { }
	public virtual void hitItem(DropItem _itemType, GameObject gameObject, int money) { }

	// Counters, the HUD and the player's damage.
	public virtual void updateLeft() { }
	public virtual void updateTotalLeft() { }
	public virtual void applyDamage(float damage) { }
	public virtual void updateShot() { }
	public virtual void updateHit(bool isHit) { }
	public virtual void updateheadShot() { }

	// Pause, settings and the page flow.
	public virtual void preAllocation() { }
	public virtual void Pause() { isPause = true; }
	public virtual void Resume() { isPause = false; }
	public virtual void setPause(bool pause) { if (pause) Pause(); else Resume(); }
	public virtual void resetGUI() { }
	public virtual void resetEffect() { }
	public virtual void reset() { Time.timeScale = 1f; }
	public virtual void showPauseMenu(bool isShowMenu) { setPause(isShowMenu); }
	public virtual float GetEnemyToPlayerOffset() { return 1f; }
	public virtual void ShowStageLevelObject() { }
	public virtual void DestroyShowStageLevelObject() { }
	public virtual void AddShowStageLevelObject(int idx) { }
	public virtual void TeachingUpdate() { }
	public virtual void TeachingComplete() { }
}
