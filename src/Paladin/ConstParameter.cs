using UnityEngine;

namespace Paladin.Util
{
	/// <summary>
	/// The tints of a GUITexture button (0.5 is a texture's own colour).
	/// </summary>
	public class ConstParameter
	{
		public static Color COLOR_NORMAL = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static Color COLOR_FOCUSED = new Color(0.75f, 0.75f, 0.75f, 1f);
		public static Color COLOR_CLICKED = new Color(1f, 1f, 1f, 1f);
		public static Color COLOR_DISABLED = new Color(0.25f, 0.25f, 0.25f, 1f);
	}
}
