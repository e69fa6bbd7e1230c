/*
 * Turns a destructible object into a timed respawn. When destroyed, it can spawn BoomObject with
 * its own damage and radius. It then queues itself in ObjectAmountManager for reactivation after
 * RebirthTime seconds, calls GameUtility.DelUnderTransform, and deactivates.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectRemover : RemoverBase
{
	public int RebirthTime = 3;

	public GameObject BoomObject;

	private float nowTime;

	public float bombDamage = 100f;

	public float bombRadius = 3.5f;

	public bool OpenBombEffect = true;

	public override void SetbombDamage(float damages)
	{
		bombDamage = damages;
	}

	public override void SetbombRadius(float rad)
	{
		bombRadius = rad;
	}

	public override void Dead()
	{
		if (OpenBombEffect)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(BoomObject, base.transform.position, base.transform.rotation);
			if (gameObject != null)
			{
				Boom_Remover boom_Remover = (Boom_Remover)gameObject.GetComponent("Boom_Remover");
				if (boom_Remover != null)
				{
					// Set right after Instantiate, so Boom_Remover.Start uses these values when it
					// runs its blast.
					boom_Remover.SetbombDamage(bombDamage);
					boom_Remover.SetbombRadius(bombRadius);
				}
			}
			BombEffectAmountManager.Add(gameObject);
		}
		ObjectAmountManager.Add(base.gameObject, RebirthTime);
		GameUtility.DelUnderTransform(base.gameObject.transform);
		base.gameObject.active = false;
	}

	/// <summary>
	/// Boom_Remover calls HitDead on RemoverBase objects in its radius, so one ObjectRemover blast
	/// can set off others nearby.
	/// </summary>
	public override void HitDead()
	{
		Dead();
	}

	public override void Main()
	{
	}
}
