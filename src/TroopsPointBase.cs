using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The base of a mini game's troop point (TroopsFPoint), found by SmallGameControl under its
/// ConveyorObject: the prefabs it launches (AllGameObject), the wave it plays (WaveCnt) and the
/// time of that wave (TimeToOutCnt counts up to TimeToOut). SetWave arms a wave, SetPlayState lets
/// it launch, SetStopState holds it; a point starts stopped, until the controller's first wave.
/// </summary>
[Serializable]
public class TroopsPointBase : MonoBehaviour
{
	public enum STATE { Play, Stop }

	public GameObject[] AllGameObject;
	[HideInInspector]
	public int WaveCnt;
	[HideInInspector]
	public STATE State = STATE.Stop;
	[HideInInspector]
	public float TimeToOut;
	[HideInInspector]
	public float TimeToOutCnt;

	public virtual void Awake() { }
	public virtual void Update() { }
	public virtual void Main() { }

	public virtual void SetPlayState() { State = STATE.Play; }
	public virtual void SetStopState() { State = STATE.Stop; }

	public virtual void SetWave(int wave) { WaveCnt = wave; }
	public virtual int GetIdx(int wave) { return -1; }
	public virtual void DataOut(Hashtable ht) { }
	public virtual void DataIn(float[] datas) { }
	public virtual bool GetCanNextWave() { return TimeToOutCnt > TimeToOut; }
	public virtual int GetWaveNumber() { return 0; }
	public virtual int GetWaveObjectNumber(int idx) { return 0; }
}
