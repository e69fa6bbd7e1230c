using UnityEngine;

namespace Paladin.Util
{
	/// <summary>
	/// The GUI is laid out for a 960x640 screen; these scale and centre it on the real one.
	/// </summary>
	public class ScreenParameter
	{
		public static float DESIGN_WIDTH = 960f;
		public static float DESIGN_HEIGHT = 640f;

		public static float getCurrentScaleX()
		{
			return Screen.width / DESIGN_WIDTH;
		}

		public static float getCurrentScaleY()
		{
			return Screen.height / DESIGN_HEIGHT;
		}

		// The horizontal margin left when the layout keeps its proportions at the height's scale.
		public static float getCurrentOffsetX()
		{
			return (Screen.width - DESIGN_WIDTH * getCurrentScaleY()) / 2f;
		}
	}
}
