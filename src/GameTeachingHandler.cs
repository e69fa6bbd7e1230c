/*
 * Shows the tutorial overlays: a step background that steps through stepTexture, and single hint
 * textures that callers switch on and off, with the enemy marker placed on screen over a world
 * position. Awake logs each unset texture in debug builds, and Start hides the step background.
 */
using UnityEngine;

[System.Serializable]
public class GameTeachingHandler : MonoBehaviour 
{	
	public Texture[] stepTexture;
	
	public GUITexture stepBG;
	public GUITexture aim;
	public GUITexture switchw;
	public GUITexture grenade;
	public GUITexture fire;
	public GUITexture reload;
	public GUITexture enemy;
	
	/// <summary>
	/// Index of the next step texture; it goes up on every show, even past the end of stepTexture.
	/// </summary>
	int idxTexture = 0;
	
	public virtual void Awake()
	{	
		if(stepBG == null)		
			if (Debug.isDebugBuild)
				Debug.LogError("stepBG GUITexture is Empty!");
		
		if(aim == null)		
			if (Debug.isDebugBuild)			
				Debug.LogError("aim GUITexture is Empty!");

		if(switchw == null)		
			if (Debug.isDebugBuild)
				Debug.LogError("switchw GUITexture is Empty!");

		if(grenade == null)		
			if (Debug.isDebugBuild)
				Debug.LogError("grenade GUITexture is Empty!");

		if(fire == null)		
			if (Debug.isDebugBuild)
				Debug.LogError("fire GUITexture is Empty!");

		if(reload == null)		
			if (Debug.isDebugBuild)
				Debug.LogError("reload GUITexture is Empty!");
		
		if(enemy == null)		
			if (Debug.isDebugBuild)
				Debug.LogError("enemy GUITexture is Empty!");
	}
	
	// Use this for initialization
	public virtual void Start () 
	{
		stepBG.enabled = false;
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	/// <summary>
	/// Each call toggles: showing uses idxTexture and moves it on, hiding leaves it as it is, so
	/// two calls advance one step. With three textures, the fourth show keeps the third texture,
	/// because SetStepBGTexture ignores an index past the end.
	/// </summary>
	public virtual void SetStepBGNext()
	{
		if (!stepBG.enabled)
		{	//如果是disable的情況下啟動
			SetStepBGTexture(idxTexture++);
			EnableStepBGTexture(true);
		}
		
		else
		{   //當目前是啟動的情況下，則disable之			
			EnableStepBGTexture(false);
		}
	}
	
	public virtual void SetStepBGTexture(int idx)
	{
		if (idx >= stepTexture.Length)
			return;
		
		stepBG.texture = stepTexture[idx];
	}
	
	public virtual void EnableStepBGTexture(bool is_enable)
	{
		stepBG.enabled = is_enable;		
	}
	
	public virtual void EnableAimTexture(bool is_enable)
	{
		aim.enabled = is_enable;		
	}
	
	public virtual void EnableSwitchWTexture(bool is_enable)
	{
		switchw.enabled = is_enable;		
	}
	
	public virtual void EnableGrenadeTexture(bool is_enable)
	{
		grenade.enabled = is_enable;		
	}
	
	public virtual void EnableFireTexture(bool is_enable)
	{
		fire.enabled = is_enable;		
	}
	
	public virtual void EnableReloadTexture(bool is_enable)
	{
		reload.enabled = is_enable;		
	}
	
	public virtual void EnableEnemyTexture(bool is_enable, Vector3 _pos)
	{
		// Vector3.zero keeps the earlier placement; otherwise the marker sits 100 pixels left of
		// and above the screen point, and only x is kept inside the screen.
		if(_pos != Vector3.zero)
		{
			Vector3 position = Camera.main.WorldToScreenPoint(_pos);
			Rect inset = enemy.pixelInset;
			inset.x = position.x - 100;
			inset.y = position.y + 100;
			if ( inset.x < 0 )
			{
				inset.x = 0;
			}
			else if ( inset.x > (Screen.width - inset.width) )
			{
				inset.x = Screen.width - inset.width;
			}
			enemy.pixelInset = inset;
		}	
		
		enemy.enabled = is_enable;		
	}	
}
