/*
 * Launches physics objects in timed waves from this point. SetWave picks a wave's TroopsFStruct
 * and schedules one random launch time per entry in its ObjectIdx. Update then spawns those
 * prefabs in ObjectIdx order as their times pass, and stops launching while SmallGameControl
 * reports no enemies left. Each object gets a random position and a force that pushes objects near
 * the edges back toward the middle. DataOut and DataIn turn the wave table into flat comma text
 * and back.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class TroopsFPoint : TroopsPointBase
{
	public TroopsFStruct[] TroopsData;

	public ForceMode ForceM = ForceMode.VelocityChange;

	protected SmallGameControl smallGameControl;

	private UnityScript.Lang.Array outObjectTimeList = new UnityScript.Lang.Array();

	private int outObjectIdx;

	public float fruitZDistance = 0.3f;

	public float fruitXRange = 2f;

	public float forceYRange = 1f;

	public float forceXRange = 1f;

	public float correctXRange = 0.8f;

	/// <summary>
	/// Clears any pending schedule first, so calling this in the middle of a wave drops the
	/// launches not yet done.
	/// </summary>
	public override void SetWave(int wave)
	{
		outObjectTimeList.clear();
		outObjectIdx = 0;
		if (wave < TroopsData.Length)
		{
			base.WaveCnt = wave;
			base.State = TroopsPointBase.STATE.Play;
			base.TimeToOutCnt = 0f;
			base.TimeToOut = TroopsData[base.WaveCnt].TimeOut;
		}
		else if (TroopsData.Length == 0)
		{
			// With no wave data, the method returns early and leaves State and timers unchanged.
			if (Debug.isDebugBuild)
			{
				Debug.Log("SetWave error !  wave=" + wave + "   ,TroopsData.Length =" + TroopsData.Length);
			}
			return;
		}
		else
		{
			// A wave past the end replays the last one; wave 5 with three waves becomes WaveCnt 2.
			base.WaveCnt = TroopsData.Length - 1;
			base.State = TroopsPointBase.STATE.Play;
			base.TimeToOutCnt = 0f;
			base.TimeToOut = TroopsData[base.WaveCnt].TimeOut;
		}
		int i = 0;
		while (i < TroopsData[base.WaveCnt].ObjectIdx.Length)
		{
			// The times are not sorted, so Update has to scan the whole list each frame.
			outObjectTimeList.Add(GameUtility.Rand(0f, base.TimeToOut));
			i++;
		}
	}

	public override int GetIdx(int wave)
	{
		if (AllGameObject.Length > 0 && TroopsData[wave].ObjectIdx.Length > 0)
		{
			// Picks a random entry from the wave's list. The method returns -1 when there are no
			// prefabs or indices, or when the picked index is past AllGameObject.
			int idx = TroopsData[wave].ObjectIdx[GameUtility.Rand(0, TroopsData[wave].ObjectIdx.Length)];
			if (idx < AllGameObject.Length)
			{
				return idx;
			}
			if (Debug.isDebugBuild)
			{
				Debug.Log("Get Idx error !  idx=" + idx);
			}
		}
		return -1;
	}

	public override void DataOut(Hashtable ht)
	{
		// The layout is the wave count, then for each wave a new line with TimeOut, Resistance,
		// ForcePower x, y and z, the index count, and the indices. DataIn reads the same order.
		string value = string.Empty + TroopsData.Length + ",";
		TroopsFStruct[] troopsData = TroopsData;
		for (int i = 0; i < troopsData.Length; i++)
		{
			value = value + "\n" + troopsData[i].TimeOut + ",";
			value = value + troopsData[i].Resistance + ",  ";
			value = value + troopsData[i].ForcePower.x + ",";
			value = value + troopsData[i].ForcePower.y + ",";
			value = value + troopsData[i].ForcePower.z + ",  ";
			value = value + troopsData[i].ObjectIdx.Length + ",  ";
			int[] objectIdx = troopsData[i].ObjectIdx;
			for (int j = 0; j < objectIdx.Length; j++)
			{
				value = value + objectIdx[j] + ",";
			}
		}
		ht.Add("DataOut", value);
	}

	public override void DataIn(float[] datas)
	{
		int pos = 0;
		if (datas.Length <= 0)
		{
			return;
		}
		// For example, [1, 2, 0, 0, 5, 0, 2, 3, 4] gives one wave with TimeOut 2, Resistance 0,
		// force (0,5,0) and indices 3 and 4.
		int waveCount = (int)datas[pos++];
		TroopsData = new TroopsFStruct[waveCount];
		for (int i = 0; i < waveCount; i++)
		{
			TroopsFStruct troopsFStruct = new TroopsFStruct();
			Debug.Log(" idx:" + i + "   ,TroopsData.Length: " + TroopsData.Length);
			troopsFStruct.TimeOut = datas[pos++];
			troopsFStruct.Resistance = datas[pos++];
			troopsFStruct.ForcePower.x = datas[pos++];
			troopsFStruct.ForcePower.y = datas[pos++];
			troopsFStruct.ForcePower.z = datas[pos++];
			int objectCount = (int)datas[pos++];
			troopsFStruct.ObjectIdx = new int[objectCount];
			for (int j = 0; j < objectCount; j++)
			{
				troopsFStruct.ObjectIdx[j] = (int)datas[pos++];
			}
			TroopsData[i] = troopsFStruct;
		}
	}

	public override bool GetCanNextWave()
	{
		// The test is strictly greater, so a counter exactly equal to TimeToOut does not yet allow
		// the next wave.
		if (!(base.TimeToOutCnt <= base.TimeToOut))
		{
			return true;
		}
		return false;
	}

	public override int GetWaveNumber()
	{
		return Extensions.get_length(TroopsData);
	}

	public override int GetWaveObjectNumber(int idx)
	{
		if (idx >= Extensions.get_length(TroopsData))
		{
			return 0;
		}
		return TroopsData[idx].ObjectIdx.Length;
	}

	public override void Awake()
	{
		base.Awake();
		smallGameControl = (SmallGameControl)GameObject.FindWithTag("Player").GetComponentInChildren(typeof(SmallGameControl));
		if (smallGameControl == null && Debug.isDebugBuild)
		{
			Debug.LogError(" *SmallGameControl Script is Empty !");
		}
		if (TroopsData.Length > 0)
		{
			// Starting the counter at TimeToOut makes GetCanNextWave true as soon as the counter
			// grows in either Play or Stop state.
			base.TimeToOut = TroopsData[base.WaveCnt].TimeOut;
			base.TimeToOutCnt = base.TimeToOut;
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogError("* Troops Data is no data !!");
		}
	}

	public override void Update()
	{
		if (base.State == TroopsPointBase.STATE.Play)
		{
			base.TimeToOutCnt += Time.deltaTime;
			int timeIdx = 0;
			while (true)
			{
				if (outObjectTimeList.length <= 0)
				{
					break;
				}
				float outTime = RuntimeServices.UnboxSingle(outObjectTimeList[timeIdx]);
				// Each passed time is used up even when no enemies are left. In that case nothing
				// spawns and outObjectIdx does not advance.
				if (base.TimeToOutCnt > outTime)
				{
					int leftEnemyCount = 1;
					if (smallGameControl != null)
					{
						leftEnemyCount = smallGameControl.GetLeftEnemyCount();
					}
					if (leftEnemyCount > 0)
					{
						// Prefabs come out in ObjectIdx order, not in the order of the random
						// times.
						int prefabIdx = TroopsData[base.WaveCnt].ObjectIdx[outObjectIdx++];
						int subCount = 1;
						if (prefabIdx != -1)
						{
							GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(AllGameObject[prefabIdx]);
							if (gameObject != null)
							{
								float offsetX = GameUtility.Rand(0f - fruitXRange, fruitXRange);
								float forceX = 0f;
								// outObjectIdx has already been incremented, so the first object
								// sits 0.3 behind the point and later ones step further back.
								gameObject.transform.position = base.transform.position + new Vector3(offsetX, 0f, (0 - outObjectIdx) * fruitZDistance);
								// With correctXRange 0.8, an offset of -1.5 gets a force in
								// 0..forceXRange toward the center, an offset of 1.5 gets one
								// toward the center from the other side, and offsets in between
								// get a random sign.
								if (!(offsetX >= 0f - correctXRange))
								{
									forceX = GameUtility.Rand(0f, forceXRange);
								}
								else if (!(offsetX <= correctXRange))
								{
									forceX = GameUtility.Rand(0f - forceXRange, 0f);
								}
								else
								{
									forceX = GameUtility.Rand(0f - forceXRange, forceXRange);
								}
								float forceY = GameUtility.Rand(0f - forceYRange, forceYRange);
								Vector3 vector = new Vector3(TroopsData[base.WaveCnt].ForcePower.x + forceX, TroopsData[base.WaveCnt].ForcePower.y + forceY, TroopsData[base.WaveCnt].ForcePower.z);
								Rigidbody rigidbody = gameObject.rigidbody;
								// A net sideways force beyond ±0.5 turns the object 45 degrees
								// toward its direction of travel.
								if (!(vector.x <= 0.5f))
								{
									gameObject.transform.Rotate(0f, 45f, 0f);
								}
								else if (!(vector.x >= -0.5f))
								{
									gameObject.transform.Rotate(0f, -45f, 0f);
								}
								if (rigidbody == null)
								{
									rigidbody = (Rigidbody)gameObject.GetComponentInChildren(typeof(Rigidbody));
								}
								if (rigidbody != null)
								{
									rigidbody.AddForce(vector, ForceM);
									rigidbody.AddRelativeTorque(100f, 0f, 0f);
								}
								else if (Debug.isDebugBuild)
								{
									Debug.LogError("*GameObject's  Rigidbody is Empty!!");
								}
							}
						}
						if (smallGameControl != null)
						{
							// The counter drops by one even when the prefab index is -1 and
							// nothing was spawned.
							smallGameControl.subLeftEnemyCount(subCount);
						}
					}
					((CollectionBase)outObjectTimeList).RemoveAt(timeIdx);
				}
				else
				{
					// Only step forward when the entry stays; after RemoveAt, the next entry has
					// moved down into timeIdx.
					timeIdx++;
				}
				if (timeIdx >= outObjectTimeList.length)
				{
					break;
				}
			}
		}
		else if (base.State == TroopsPointBase.STATE.Stop)
		{
			base.TimeToOutCnt += Time.deltaTime;
		}
	}

	public override void Main()
	{
	}
}
