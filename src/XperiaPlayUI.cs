using System;
using System.Collections.Generic;
using UnityEngine;
using Paladin.Util;

/// <summary>
/// The keypad's focus grid, shared by every page: each page adds its buttons by kind (a column) and
/// index (a row); the arrows move the focus between the enabled entries and the focused button is
/// tinted while the keypad is out.
/// </summary>
[Serializable]
public class XperiaPlayUI
{
	private class Entry
	{
		public GameObject gameObject;
		public int kind;
		public int index;
		public bool enabled;
	}

	private List<Entry> entries = new List<Entry>();
	private int kind;
	private int index;
	private int maxKind;
	private int maxIndex;
	private GameObject shownObject;
	private Color originalColor = ConstParameter.COLOR_NORMAL;

	public int Kind
	{
		get { return kind; }
		set { kind = value; }
	}

	public int Index
	{
		get { return index; }
		set { index = value; }
	}

	// The tint the focused button gets back when the focus leaves it.
	public Color OriginalColor
	{
		set { originalColor = value; }
	}

	public virtual void Init()
	{
		Release();
	}

	public virtual void Add(GameObject go, int kind_, int index_)
	{
		Add(go, kind_, index_, true);
	}

	public virtual void Add(GameObject go, int kind_, int index_, bool enabled_)
	{
		Entry old = find(kind_, index_);
		if (old != null) entries.Remove(old);
		Entry e = new Entry();
		e.gameObject = go;
		e.kind = kind_;
		e.index = index_;
		e.enabled = enabled_;
		entries.Add(e);
	}

	public virtual void SetObjectMaxKind()
	{
		maxKind = 0;
		foreach (Entry e in entries) maxKind = Mathf.Max(maxKind, e.kind + 1);
	}

	public virtual void SetObjectMaxIndex(int kind_)
	{
		maxIndex = 0;
		foreach (Entry e in entries) if (e.kind == kind_) maxIndex = Mathf.Max(maxIndex, e.index + 1);
	}

	public virtual void SetShowEffectObject(int kind_, int index_)
	{
		restoreShown();
		kind = kind_;
		index = index_;
		Entry e = find(kind_, index_);
		shownObject = e == null ? null : e.gameObject;
		List<GUITexture> textures = shownTextures();
		if (textures.Count > 0) originalColor = textures[0].color;
	}

	// Tints the focused button while the keypad is out, and gives it its own tint back when not.
	public virtual void ShowEffect(bool keyboardState)
	{
		tint(keyboardState ? ConstParameter.COLOR_FOCUSED : originalColor);
	}

	// The focused button's texture, or, for a button made of a group (a chapter, a sub-level), its
	// children's, which are tinted together as the pages tint such a button.
	private List<GUITexture> shownTextures()
	{
		List<GUITexture> textures = new List<GUITexture>();
		if (shownObject != null && shownObject.guiTexture != null) textures.Add(shownObject.guiTexture);
		else if (shownObject != null)
			foreach (Transform child in shownObject.transform) if (child.guiTexture) textures.Add(child.guiTexture);
		return textures;
	}

	private void tint(Color color)
	{
		foreach (GUITexture texture in shownTextures()) texture.color = color;
	}

	public virtual void NextIndexShowEffectObject(bool forward)
	{
		if (maxIndex <= 0) return;
		int next = index;
		for (int i = 0; i < maxIndex; i++)
		{
			next = (next + (forward ? 1 : maxIndex - 1)) % maxIndex;
			if (CheckObjectEnable(kind, next))
			{
				SetShowEffectObject(kind, next);
				return;
			}
		}
	}

	public virtual void NextKindShowEffectObject(bool forward)
	{
		if (maxKind <= 0) return;
		int next = kind;
		for (int i = 0; i < maxKind; i++)
		{
			next = (next + (forward ? 1 : maxKind - 1)) % maxKind;
			SetObjectMaxIndex(next);
			if (maxIndex == 0) continue;
			int start = Mathf.Min(index, maxIndex - 1);
			for (int j = 0; j < maxIndex; j++)
			{
				int candidate = (start + j) % maxIndex;
				if (CheckObjectEnable(next, candidate))
				{
					SetShowEffectObject(next, candidate);
					return;
				}
			}
		}
		SetObjectMaxIndex(kind);
	}

	public virtual void ChangeObjectEnable(int kind_, int index_, bool enabled_)
	{
		Entry e = find(kind_, index_);
		if (e != null) e.enabled = enabled_;
	}

	public virtual bool CheckObjectEnable(int kind_, int index_)
	{
		Entry e = find(kind_, index_);
		return e != null && e.enabled && e.gameObject != null && e.gameObject.active;
	}

	public virtual void Release()
	{
		restoreShown();
		shownObject = null;
		entries.Clear();
		kind = 0;
		index = 0;
		maxKind = 0;
		maxIndex = 0;
	}

	private Entry find(int kind_, int index_)
	{
		foreach (Entry e in entries) if (e.kind == kind_ && e.index == index_) return e;
		return null;
	}

	private void restoreShown()
	{
		tint(originalColor);
	}
}
