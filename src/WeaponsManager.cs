using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's weapons: their data (LevelData.Weapons_Data_List), what a bullet does where it hits,
/// the thrown grenades and the launched rounds, and the effects. A bullet hurts an enemy once a ray
/// (more on the head, headShotRate times) and goes on through it with the weapon's power reduction;
/// it blows up the explosive scenery and stops there; any other surface stops it with a bullet mark
/// and that surface's effect (tag "Wood", "Metal", else concrete). A grenade or a round flies straight
/// along the aim until it meets something on throwLayerMask or its target point, and blows up there
/// (boomObject's Boom_Remover does the damage).
/// </summary>
[Serializable]
public class WeaponsManager : MonoBehaviour
{
	public bool[] isUseFireLightParticle = new bool[] { true, true, false };
	public GameObject[] shellCaseParticles = new GameObject[3];
	public GameObject[] fireLightParticles = new GameObject[3];
	public GameObject grenadeObject;
	public GameObject rocketObject;
	public GameObject boomObject;
	public GameObject bloodEffect;
	public GameObject concreteEffect;
	public GameObject woodEffect;
	public GameObject metalEffect;
	public GameObject bulletMarkEffect;
	public LayerMask throwLayerMask;
	public float headShotRate = 3f;
	public float throwSpeed = 15f;
	public float rocketSpeed = 40f;

	private bool isOpenWoodEffect = true;
	private bool isOpenMetalEffect = true;
	private bool isOpenConcreteEffect = true;
	private bool isOpenBloodEffect = true;
	private bool isOpenBulletMarkEffect = true;

	public virtual float GetWeaponsData(int slot, int item, int col)
	{
		return LevelData.Weapons_Data_List[slot][item][col];
	}

	/// <summary>
	/// What one ray hit does: { damage used up, enemies hit, enemies killed }.
	/// </summary>
	public virtual int[] GenerateGraphicStuff(RaycastHit hit, int damage, int damageReduction, int hitFlyPower)
	{
		int[] result = new int[3];
		GameObject root = hit.transform.root.gameObject;
		EnemyDoing enemy = root.GetComponent(typeof(EnemyDoing)) as EnemyDoing;
		if (enemy != null && (root.layer == LayerMask.NameToLayer("Enemy") || root.layer == LayerMask.NameToLayer("Hostage")))
		{
			result[0] = damageReduction;
			// An enemy is hurt once a ray (InputControl clears the mark after each shot, for the
			// Enemy layer only, so a hostage is not marked).
			bool isEnemy = root.layer == LayerMask.NameToLayer("Enemy");
			if (isEnemy && enemy.GetIsHit())
				return result;
			if (isEnemy)
				enemy.SetIsHit(true);
			bool isHeadShot = hit.transform.CompareTag("Tag_Head");
			enemy.SetIsForceDead(1);
			enemy.SetForcePower(hitFlyPower * 100);
			enemy.SetForceRadius(1f);
			enemy.SetForcePosition(hit.point);
			result[1] = 1;
			if (enemy.ApplyDamage(isHeadShot ? damage * headShotRate : damage, root.layer != LayerMask.NameToLayer("Hostage"), true, isHeadShot, false))
				result[2] = 1;
			showEffect(isOpenBloodEffect ? bloodEffect : null, hit, null);
			return result;
		}
		if (hit.transform.gameObject.layer == LayerMask.NameToLayer("Item"))
			return result;
		result[0] = damage;
		RemoverBase remover = hit.transform.GetComponent(typeof(RemoverBase)) as RemoverBase;
		if (remover != null)
		{
			remover.Dead();
			return result;
		}
		string surface = hit.transform.tag;
		if (surface == "Wood")
			showEffect(isOpenWoodEffect ? woodEffect : null, hit, null);
		else if (surface == "Metal")
			showEffect(isOpenMetalEffect ? metalEffect : null, hit, null);
		else
			showEffect(isOpenConcreteEffect ? concreteEffect : null, hit, null);
		if (isOpenBulletMarkEffect)
			showEffect(bulletMarkEffect, hit, hit.transform);
		return result;
	}

	// An effect at the hit point; a bullet mark stays on what it marks.
	protected virtual void showEffect(GameObject effect, RaycastHit hit, Transform parent)
	{
		if (effect == null)
			return;
		GameObject go = (GameObject)Instantiate(effect, hit.point, Quaternion.LookRotation(hit.normal));
		if (parent != null)
			go.transform.parent = parent;
		EffectAmountManager.Add(go);
	}

	public virtual void ThrowGenerateStuff(Vector3 target, int damage, Vector3 start, bool isRocket)
	{
		GameObject shot = (GameObject)Instantiate(isRocket ? rocketObject : grenadeObject, start, Quaternion.LookRotation(target - start));
		StartCoroutine(flyShot(shot, start, target, damage, isRocket));
	}

	protected virtual IEnumerator flyShot(GameObject shot, Vector3 start, Vector3 target, int damage, bool isRocket)
	{
		float length = Vector3.Distance(start, target) / (isRocket ? rocketSpeed : throwSpeed);
		Vector3 last = start;
		RaycastHit hit;
		for (float t = Time.deltaTime; t < length; t += Time.deltaTime)
		{
			Vector3 pos = Vector3.Lerp(start, target, t / length);
			if (Physics.Linecast(last, pos, out hit, throwLayerMask.value))
			{
				target = hit.point;
				break;
			}
			shot.transform.position = last = pos;
			yield return null;
		}
		Destroy(shot);
		GameObject boom = (GameObject)Instantiate(boomObject, target, Quaternion.identity);
		Boom_Remover boomRemover = boom.GetComponent(typeof(Boom_Remover)) as Boom_Remover;
		boomRemover.SetbombDamage(damage);
		boomRemover.isMGL = isRocket;
		BombEffectAmountManager.Add(boom);
	}

	public virtual void OpenShellCaseParticle(int slot, Vector3 position)
	{
		if (shellCaseParticles[slot] != null)
			ShellAmountManager.Add((GameObject)Instantiate(shellCaseParticles[slot], position, Quaternion.identity));
	}

	public virtual void OpenFireLightParticle(int slot, Vector3 position)
	{
		if (fireLightParticles[slot] != null)
			EffectAmountManager.Add((GameObject)Instantiate(fireLightParticles[slot], position, Quaternion.identity));
	}

	public virtual void SetOpenWoodEffect(bool isOpen) { isOpenWoodEffect = isOpen; }
	public virtual void SetOpenMetalEffect(bool isOpen) { isOpenMetalEffect = isOpen; }
	public virtual void SetOpenConcreteEffect(bool isOpen) { isOpenConcreteEffect = isOpen; }
	public virtual void SetOpenBloodEffect(bool isOpen) { isOpenBloodEffect = isOpen; }
	public virtual void SetOpenBulletMarkEffect(bool isOpen) { isOpenBulletMarkEffect = isOpen; }
}
