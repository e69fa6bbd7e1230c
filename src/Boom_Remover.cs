/*
 * Resolves a one-shot explosion when the blast object starts: it collects colliders within radius
 * on layerMask and applies effects by layer. Enemies and hostages take distance-scaled damage,
 * Weapon-layer objects are destroyed through RemoverBase.HitDead, and Item-layer objects are
 * reported to the player's GameControl. When bombDamage is at or below
 * LevelData.Grenade_Damage_Min, no damage, destruction, item hits or physics force are applied,
 * and living enemies get setFlashTime instead. Spawners such as ObjectRemover set damage and
 * radius right after Instantiate, before Start runs.
 */
using System;
using UnityEngine;

[Serializable]
public class Boom_Remover : MonoBehaviour
{
	/// <summary>
	/// Seconds the blast object stays alive after Start, whether or not anything was hit.
	/// </summary>
	public int removeTime = 5;

	/// <summary>
	/// Used twice: sent to EnemyDoing as its death force and passed to AddExplosionForce on every
	/// hit rigidbody.
	/// </summary>
	public int power = 200;

	[HideInInspector]
	public float radius = 3.5f;

	[HideInInspector]
	public float bombDamage = 100f;

	/// <summary>
	/// Damage at the edge of the radius for non-MGL blasts; MGL blasts use 15% of bombDamage there
	/// instead.
	/// </summary>
	[HideInInspector]
	public float bombDamageMin;

	[HideInInspector]
	public bool CanHitEnemy = true;

	public LayerMask layerMask;

	[HideInInspector]
	public bool isMGL;

	public virtual void SetbombDamage(float damages)
	{
		bombDamage = damages;
	}

	public virtual void SetbombRadius(float rad)
	{
		radius = rad;
	}

	public virtual void SetCanHitEnemy(bool can)
	{
		CanHitEnemy = can;
	}

	public virtual void Start()
	{
		// Runs once, so only colliders inside the sphere at spawn time are affected.
		Collider[] array = Physics.OverlapSphere(base.transform.position, radius, layerMask);
		Rigidbody rigidbody = null;
		float distance = default(float);
		float damage = default(float);
		int killCount = 0;
		GameControl gameControl = (GameControl)GameObject.FindWithTag("Player").GetComponentInChildren(typeof(GameControl));
		if (array != null)
		{
			for (int i = 0; i < array.Length; i++)
			{
				if (CanHitEnemy)
				{
					if (array[i].gameObject.layer == LayerMask.NameToLayer("Enemy") || array[i].gameObject.layer == LayerMask.NameToLayer("Hostage"))
					{
						if (array[i].gameObject.tag != "Untagged")
						{
							distance = Vector3.Distance(base.transform.position, array[i].gameObject.transform.position);
							// Damage falls off linearly with distance, and Mathf.Lerp clamps t to
							// 0..1. With radius 3.5, bombDamage 100 and distance 1.75, t is 0.5,
							// so an MGL blast deals 57.5 (15 to 100) and a non-MGL blast with min
							// 0 deals 50.
							damage = Mathf.Lerp((!isMGL) ? bombDamageMin : (bombDamage * 0.15f), bombDamage, (radius - distance) / radius);
							EnemyDoing enemyDoing = (EnemyDoing)array[i].gameObject.GetComponent(typeof(EnemyDoing));
							if (enemyDoing != null)
							{
								if (!(bombDamage <= LevelData.Grenade_Damage_Min))
								{
									enemyDoing.SetIsForceDead(1);
									enemyDoing.SetForcePower(power);
									enemyDoing.SetForceRadius(radius);
									enemyDoing.SetForcePosition(base.transform.position);
									// The second argument is false only for the Hostage layer;
									// killCount counts the calls that return true.
									if (enemyDoing.ApplyDamage(damage, array[i].gameObject.layer != LayerMask.NameToLayer("Hostage"), false, false, isMGL))
									{
										killCount++;
									}
								}
								else if (!(enemyDoing.HP <= 0))
								{
									EnemyAI_Base enemyAI_Base = array[i].gameObject.GetComponent(typeof(EnemyAI_Base)) as EnemyAI_Base;
									if ((bool)enemyAI_Base)
									{
										enemyAI_Base.setFlashTime(damage);
									}
								}
							}
						}
					}
					else if (array[i].gameObject.layer == LayerMask.NameToLayer("Weapon"))
					{
						if (!(bombDamage <= LevelData.Grenade_Damage_Min))
						{
							RemoverBase removerBase = (RemoverBase)array[i].gameObject.GetComponent(typeof(RemoverBase));
							if (removerBase != null)
							{
								removerBase.HitDead();
							}
						}
					}
					else if (array[i].gameObject.layer == LayerMask.NameToLayer("Item") && !(bombDamage <= LevelData.Grenade_Damage_Min))
					{
						ItemHandler itemHandler = (ItemHandler)array[i].gameObject.GetComponent(typeof(ItemHandler));
						if (itemHandler != null && gameControl != null)
						{
							gameControl.hitItem(itemHandler.setHit(), itemHandler.gameObject, itemHandler.GetMoney());
							AudioDynamicObject audioDynamicObject = (AudioDynamicObject)array[i].gameObject.GetComponent("AudioDynamicObject");
							if (audioDynamicObject != null)
							{
								audioDynamicObject.PlaySound();
							}
						}
					}
					// The force reaches any collider in the loop with a rigidbody, including
					// enemies, with an upward modifier of 3.
					if (!(bombDamage <= LevelData.Grenade_Damage_Min))
					{
						rigidbody = array[i].gameObject.rigidbody;
						if (rigidbody != null)
						{
							rigidbody.AddExplosionForce(power, base.transform.position, radius, 3f);
						}
					}
				}
			}
			if (CanHitEnemy && killCount > 0)
			{
				// Kills are reported as one batch per explosion, not one by one.
				ConstInstance.updateBombComboKill(killCount);
			}
		}
		UnityEngine.Object.Destroy(base.gameObject, removeTime);
	}

	public virtual void Main()
	{
	}
}
