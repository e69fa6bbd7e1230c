// Helpers for the host's scene and prefab builders: objects, GUI elements, cameras, placeholders and
// sounds.
using System;
using UnityEngine;

public static class Build
{
	public static GameObject Object(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Object(name, parent).AddComponent<T>();
	}

	// A GUITexture at a pixel rect from the bottom-left corner; z orders the layers.
	public static GUITexture Texture(string name, float x, float y, float w, float h, Transform parent = null, string texture = null, float z = 0f)
	{
		GameObject go = Object(name, parent);
		go.transform.position = new Vector3(0, 0, z);
		GUITexture t = go.AddComponent<GUITexture>();
		t.texture = Placeholder(texture ?? "GUI/" + name);
		t.pixelInset = new Rect(x, y, w, h);
		return t;
	}

	public static GUIText Text(string name, float x, float y, string text = "", Transform parent = null, float z = 0f)
	{
		GameObject go = Object(name, parent);
		go.transform.position = new Vector3(x / Screen.width, y / Screen.height, z);
		GUIText t = go.AddComponent<GUIText>();
		t.text = text;
		return t;
	}

	public static Camera Camera(string name = "Main Camera", string tag = "MainCamera")
	{
		GameObject go = Object(name);
		go.tag = tag;
		return go.AddComponent<Camera>();
	}

	public static Texture2D Placeholder(string path) { return (Texture2D)Resources.Load(path, typeof(Texture2D)); }
	public static AudioClip Clip(string path) { return (AudioClip)Resources.Load(path, typeof(AudioClip)); }
	public static AudioClip[] Clips(params string[] names) { return Array.ConvertAll(names, n => Clip("Sound/" + n)); }

	// The sound player of a page or an object (AudioDynamicObject) with its clips, by name under Sound/.
	public static void Sounds(GameObject go, params string[] names) { go.AddComponent<AudioDynamicObject>().Clips = Clips(names); }
}
