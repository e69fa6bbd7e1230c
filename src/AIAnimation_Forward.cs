using System;
using UnityEngine;

/// <summary>
/// The actions of the enemies' models (soldiers, zombies, animals, helicopters and bosses share
/// them): the ids that the AI data tables name and the Animation state each one plays.
/// </summary>
[Serializable]
public class AIAnimation_Forward : AIAnimation_Base
{
	public static int ANIMATION_IDLE = 0;
	public static int ANIMATION_WALK = 1;
	public static int ANIMATION_RUN = 2;
	public static int ANIMATION_ATTACK = 3;
	public static int ANIMATION_RELOAD = 4;
	public static int ANIMATION_FLASHED = 5;
	public static int ANIMATION_FLASH_RESUME = 6;
	public static int ANIMATION_HIT = 7;
	public static string[] STATE_NAMES = { "idle", "walk", "run", "attack", "reload", "flashed", "flash_resume", "hit" };

	public AIAnimation_Forward(Animation animation)
		: base(animation, STATE_NAMES, ANIMATION_FLASHED, ANIMATION_FLASH_RESUME)
	{
	}
}
