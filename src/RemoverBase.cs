using System;
using UnityEngine;

/// <summary>
/// The base of the scenery that a shot or a blast removes (ObjectRemover blows up): Dead when it is
/// shot, HitDead when a blast reaches it; the bomb's damage and radius are its own.
/// </summary>
[Serializable]
public class RemoverBase : MonoBehaviour
{
	public virtual void SetbombDamage(float damages) { }
	public virtual void SetbombRadius(float rad) { }

	public virtual void Dead()
	{
		Destroy(gameObject);
	}

	public virtual void HitDead()
	{
		Dead();
	}

	public virtual void Main() { }
}
