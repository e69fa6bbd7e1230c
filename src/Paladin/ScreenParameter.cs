using UnityEngine;

namespace Paladin.Util
{
	/// <summary>
	/// The GUI is laid out for a 960x640 screen. On the real one it keeps its proportions: it is scaled
	/// by the screen's height, in x as in y, and centred across the width.
	/// </summary>
	public class ScreenParameter
	{
		public static float DESIGN_WIDTH = 960f;
		public static float DESIGN_HEIGHT = 640f;

		public static float getCurrentScaleX()
		{
			return getCurrentScaleY();
		}

		public static float getCurrentScaleY()
		{
			return Screen.height / DESIGN_HEIGHT;
		}

		// The margin left on each side of the scaled layout.
		public static float getCurrentOffsetX()
		{
			return (Screen.width - DESIGN_WIDTH * getCurrentScaleY()) / 2f;
		}
	}
}
