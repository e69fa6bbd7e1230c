using System;
using UnityEngine;

/// <summary>
/// An enemy's life: its hp and the damage its attacks do to the player (both set from the level's
/// row), the hits it takes from shots and blasts, and its death. A dead enemy stops its AI, drops
/// out of the shots (its colliders go off), falls (pushed by the blast that killed it), is reported
/// to the level with GameControlBase.killEnemy and is removed removeTime seconds later. An hp below
/// 0 marks an enemy already gone (dead, or run away), which takes no more damage. Hits taken during
/// an attack count toward interruptLimit, which lets a boss's attack be broken off.
/// </summary>
[Serializable]
public class EnemyDoing : MonoBehaviour
{
	public float HP = 100;
	public int interruptLimit = 3;
	public float removeTime = 2f;
	public string deathAnimation = "death";

	protected float weaponDamage;
	protected bool isHit;
	protected int interruptCount;
	protected int isForceDead;
	protected int forcePower;
	protected float forceRadius;
	protected Vector3 forcePosition;
	protected GameControlBase gameControl;

	public virtual void Awake()
	{
		GameObject player = GameObject.FindWithTag("Player");
		if (player != null)
			gameControl = player.GetComponentInChildren(typeof(GameControlBase)) as GameControlBase;
	}

	public virtual float GetHP() { return HP; }
	public virtual void SetHP(float hp) { HP = hp; }
	public virtual float GetWeaponDamage() { return weaponDamage; }
	public virtual void SetWeaponDamage(int damage) { weaponDamage = damage; }

	// Set while one shot's ray has hit this enemy, so that a ray through its head and body hurts it once.
	public virtual bool GetIsHit() { return isHit; }
	public virtual void SetIsHit(bool hit) { isHit = hit; }

	public virtual bool isInterrupt() { return interruptCount >= interruptLimit; }
	public virtual void resetInterruptCount() { interruptCount = 0; }

	public virtual void SetIsForceDead(int forceDead) { isForceDead = forceDead; }
	public virtual void SetForcePower(int power) { forcePower = power; }
	public virtual void SetForceRadius(float radius) { forceRadius = radius; }
	public virtual void SetForcePosition(Vector3 position) { forcePosition = position; }

	/// <summary>
	/// Takes damage; true when this kills the enemy. updateKill is false for a hostage, isGunShot
	/// false for a blast.
	/// </summary>
	public virtual bool ApplyDamage(float damage, bool updateKill, bool isGunShot, bool isHeadShot, bool isMGL)
	{
		if (HP <= 0)
			return false;
		HP -= damage;
		++interruptCount;
		if (isHeadShot && gameControl != null)
			gameControl.updateheadShot();
		if (HP > 0)
			return false;

		HP = -1;
		EnemyAI_Base ai = GetComponent(typeof(EnemyAI_Base)) as EnemyAI_Base;
		bool isFlashed = ai != null && ai.isFlashed;
		if (ai != null)
			ai.enabled = false;
		foreach (Collider c in GetComponentsInChildren(typeof(Collider)))
			c.enabled = false;
		if (isForceDead == 1 && rigidbody != null)
			rigidbody.AddExplosionForce(forcePower, forcePosition, forceRadius);
		if (animation != null && animation[deathAnimation] != null)
			animation.CrossFade(deathAnimation);
		if (gameControl != null)
			gameControl.killEnemy(gameObject, updateKill, isGunShot, isHeadShot, isFlashed, isMGL);
		Destroy(gameObject, removeTime);
		return true;
	}
}
