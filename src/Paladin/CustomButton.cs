using System;
using UnityEngine;

namespace Paladin.GUI
{
	/// <summary>
	/// A button drawn by a GUITexture. Utility's focus and click checks read the touches over it and
	/// tint the texture; the button remembers whether it is tinted as focused.
	/// </summary>
	[Serializable]
	public class CustomButton
	{
		private GUITexture texture;
		internal bool isFocused;

		public CustomButton(GUITexture guiTexture)
		{
			texture = guiTexture;
		}

		public GUITexture guiTexture
		{
			get { return texture; }
		}

		// Shown and touchable: the texture is set, enabled and on an active object.
		internal bool isShown
		{
			get { return texture != null && texture.enabled && texture.gameObject.active; }
		}

		// One button a texture.
		public static CustomButton[] makeButtons(GUITexture[] textures)
		{
			CustomButton[] buttons = new CustomButton[textures.Length];
			for (int i = 0; i < textures.Length; i++) buttons[i] = new CustomButton(textures[i]);
			return buttons;
		}

		public virtual void reset(Color color)
		{
			isFocused = false;
			if (texture != null) texture.color = color;
		}
	}
}
