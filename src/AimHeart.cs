using System;
using UnityEngine;

/// <summary>
/// Where a shot lands around the aim. Each shot lands within the weapon's accuracy deviation plus
/// the spread that the recoil of the shots before it added (not in the scope, whose kick
/// InputControl plays); that spread recovers by recoveryUnit every recoveryTime seconds and never
/// passes the cursor. GetDeviationPos gives the offset from the aim (x right, y down), kept on the
/// screen.
/// </summary>
[Serializable]
public class AimHeart : MonoBehaviour
{
	private bool isSniper;
	private int recoil;
	private int accuracyDeviation;
	private Vector2 halfCursorSize;
	private float recoveryUnit;
	private float recoveryTime;
	private float spread;
	private Vector2 aimPos;

	public virtual void SetAimData(bool sniper, bool slotA, int weaponRecoil, int deviation, Vector2 halfSize, float unit, float time)
	{
		isSniper = sniper;
		recoil = weaponRecoil;
		accuracyDeviation = deviation;
		halfCursorSize = halfSize;
		recoveryUnit = unit;
		recoveryTime = time;
		spread = 0;
	}

	public virtual void SetAimPos(Vector2 pos)
	{
		aimPos = pos;
	}

	public virtual Vector2 GetDeviationPos()
	{
		float range = Mathf.Min(accuracyDeviation + spread, halfCursorSize.magnitude);
		Vector2 offset = new Vector2(UnityEngine.Random.Range(-range, range), UnityEngine.Random.Range(-range, range));
		if (!isSniper)
			spread = Mathf.Min(spread + recoil, halfCursorSize.magnitude);
		offset.x = Mathf.Clamp(offset.x, -aimPos.x - halfCursorSize.x, Screen.width - aimPos.x - halfCursorSize.x);
		offset.y = Mathf.Clamp(offset.y, aimPos.y + halfCursorSize.y - Screen.height, aimPos.y + halfCursorSize.y);
		return offset;
	}

	public virtual void Update()
	{
		if (spread > 0 && recoveryTime > 0)
			spread = Mathf.Max(0, spread - recoveryUnit * Time.deltaTime / recoveryTime);
	}
}
