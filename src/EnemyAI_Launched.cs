using System;
using UnityEngine;

/// <summary>
/// The AI of an object that a mini game's troop point launches (TroopsFPoint): it has no route and
/// flies by the push it was given. One that falls below fieldBottom has got away: like a zombie
/// that drops off the field (EnemyAI_Zombie), it is marked gone, reported to the level with
/// eraseEnemy (an escape in the mini game) and removed. A shot one is stopped by EnemyDoing, so it
/// counts once, as a kill.
/// </summary>
[Serializable]
public class EnemyAI_Launched : EnemyAI_Base
{
	public float fieldBottom = -10f;

	public override void Start()
	{
		gameControl = GameObject.FindWithTag("Player").GetComponentInChildren(typeof(GameControlBase)) as GameControlBase;
	}

	public override void Update()
	{
		if (isPaused || transform.position.y >= fieldBottom)
			return;
		(GetComponent(typeof(EnemyDoing)) as EnemyDoing).SetHP(-1);
		gameControl.eraseEnemy(gameObject);
		Destroy(gameObject);
	}
}
