/*
 * Hands MainMenu, black and 0.5 to LevelLoadFade.FadeAndLoadLevel on Awake.
 */
using UnityEngine;

[System.Serializable]
public class ClickScreenButton : MonoBehaviour
{
	public virtual void Awake()
	{
		LevelLoadFade.FadeAndLoadLevel("MainMenu", Color.black, 0.5f);
	}

	public virtual void Update()
	{
	}
}
