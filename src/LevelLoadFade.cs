using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the screen to a colour, shows the loading screen while it loads a level and fades back in.
/// ConstInstance.isFadeLoadingLevel is true from the start of the fade until the new level is shown.
/// </summary>
[Serializable]
public class LevelLoadFade : MonoBehaviour
{
	private GUITexture fadeTexture;
	private Color fadeColor;

	public static void FadeAndLoadLevel(string level, float fadeLength)
	{
		FadeAndLoadLevel(level, Color.black, fadeLength);
	}

	public static void FadeAndLoadLevel(string level, Color color, float fadeLength)
	{
		GameObject fade = new GameObject("LevelLoadFade");
		fade.transform.position = new Vector3(0, 0, 1000);
		GUITexture texture = fade.AddComponent<GUITexture>();
		texture.texture = new Texture2D(1, 1);
		texture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		texture.color = new Color(color.r, color.g, color.b, 0);
		UnityEngine.Object.DontDestroyOnLoad(fade);
		LevelLoadFade script = fade.AddComponent<LevelLoadFade>();
		script.fadeTexture = texture;
		script.fadeColor = color;
		script.StartCoroutine_Auto(script.DoFade(level, fadeLength));
	}

	/// <summary>
	/// Every build holds one version of each scene and prefab, so the name is the one to load.
	/// </summary>
	public static string GetSceneVersion(string name)
	{
		return name;
	}

	// Real time, so that a level paused at time scale 0 can still be left.
	private IEnumerator DoFade(string level, float fadeLength)
	{
		ConstInstance.isFadeLoadingLevel = true;
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - start < fadeLength)
		{
			setAlpha((Time.realtimeSinceStartup - start) / fadeLength);
			yield return null;
		}
		setAlpha(1);
		// The loading screen and its tip show while the level loads.
		GameObject loading = (GameObject)Instantiate(Resources.Load(GetSceneVersion("Prefab/Loading")));
		DontDestroyOnLoad(loading);
		((LoadingHandler)loading.GetComponent(typeof(LoadingHandler))).setTip();
		yield return null;
		Application.LoadLevel(level);
		yield return null;
		Destroy(loading);
		start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - start < fadeLength)
		{
			setAlpha(1 - (Time.realtimeSinceStartup - start) / fadeLength);
			yield return null;
		}
		ConstInstance.isFadeLoadingLevel = false;
		UnityEngine.Object.Destroy(gameObject);
	}

	private void setAlpha(float alpha)
	{
		fadeTexture.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, Mathf.Clamp01(alpha));
	}
}
