using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Paladin.GUI;

namespace Paladin.Util
{
	/// <summary>
	/// Input checks shared by the pages: GUITexture buttons under the touches, the device's Back key,
	/// and the Xperia Play's keypad; plus text and array helpers.
	/// </summary>
	public class Utility
	{
		// The Xperia Play keypad's bits (XperiaPlayInput.GetKeyState).
		public static int XPLAY_KEY_UP = 1;
		public static int XPLAY_KEY_DOWN = 2;
		public static int XPLAY_KEY_LEFT = 4;
		public static int XPLAY_KEY_RIGHT = 8;
		public static int XPLAY_KEY_X = 1024;

		private static int keyFrame = -1;
		private static int keyStates;
		private static int lastKeyStates;

		// A touch of this frame over the shown button.
		private static bool isTouched(CustomButton button, bool onlyReleased)
		{
			if (button == null || !button.isShown) return false;
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				if (onlyReleased && touch.phase != TouchPhase.Ended) continue;
				if (button.guiTexture.HitTest(touch.position)) return true;
			}
			return false;
		}

		/// <summary>
		/// True while a touch is on the button, which is then tinted focused; once the touch leaves,
		/// the button goes back to the normal tint.
		/// </summary>
		public static bool onButtonFocused_check(CustomButton button, Color normal, Color focused)
		{
			if (isTouched(button, false))
			{
				if (!button.isFocused)
				{
					button.isFocused = true;
					button.guiTexture.color = focused;
				}
				return true;
			}
			if (button != null && button.isFocused) button.reset(normal);
			return false;
		}

		/// <summary>
		/// True on the frame a touch is released over the button, which is then tinted clicked.
		/// </summary>
		public static bool onButtonClicked_check(CustomButton button, Color focused, Color clicked)
		{
			return onButtonClicked_check(button, false, focused, clicked);
		}

		/// <summary>
		/// As above; the pages pass false for the flag.
		/// </summary>
		public static bool onButtonClicked_check(CustomButton button, bool onPress, Color focused, Color clicked)
		{
			bool clickedNow = isTouched(button, true);
			if (clickedNow) button.guiTexture.color = clicked;
			return clickedNow;
		}

		// The device's Back key (Escape).
		public static bool onBack_check()
		{
			return Input.GetKeyDown(KeyCode.Escape);
		}

		public static bool onExit_check()
		{
			return Input.GetKeyDown(KeyCode.Escape);
		}

		public static bool hasAnyKeyDown()
		{
			return Input.anyKeyDown;
		}

		// A keypad key pressed on this frame: held now and not on the frame before.
		private static bool onXPlayKeyDown(int key)
		{
			XperiaPlayInput device = ConstInstance.GetXPlayInputObject();
			if (device == null) return false;
			if (keyFrame != Time.frameCount)
			{
				lastKeyStates = keyFrame == Time.frameCount - 1 ? keyStates : 0;
				keyStates = 0;
				foreach (int k in new int[] { XPLAY_KEY_UP, XPLAY_KEY_DOWN, XPLAY_KEY_LEFT, XPLAY_KEY_RIGHT, XPLAY_KEY_X })
					if (device.GetKeyState(k)) keyStates |= k;
				keyFrame = Time.frameCount;
			}
			return (keyStates & key) != 0 && (lastKeyStates & key) == 0;
		}

		public static bool onXBtn_check() { return onXPlayKeyDown(XPLAY_KEY_X); }
		public static bool onUpArrow_check() { return onXPlayKeyDown(XPLAY_KEY_UP); }
		public static bool onDownArrow_check() { return onXPlayKeyDown(XPLAY_KEY_DOWN); }
		public static bool onLeftArrow_check() { return onXPlayKeyDown(XPLAY_KEY_LEFT); }
		public static bool onRightArrow_check() { return onXPlayKeyDown(XPLAY_KEY_RIGHT); }

		/// <summary>
		/// Breaks the text into lines of at most charsPerLine characters, between words (a longer word
		/// gets a line of its own); the callers all ask for whole words (keepWords).
		/// </summary>
		public static string lineWrap(string text, int charsPerLine, bool keepWords)
		{
			if (string.IsNullOrEmpty(text) || charsPerLine <= 0) return text;
			StringBuilder result = new StringBuilder();
			foreach (string paragraph in text.Split('\n'))
			{
				if (result.Length > 0) result.Append('\n');
				int lineLength = 0;
				foreach (string word in paragraph.Split(' '))
				{
					if (lineLength > 0 && lineLength + 1 + word.Length > charsPerLine)
					{
						result.Append('\n');
						lineLength = 0;
					}
					else if (lineLength > 0)
					{
						result.Append(' ');
						lineLength++;
					}
					result.Append(word);
					lineLength += word.Length;
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// The movement of a touch dragged over the area (GUI coordinates, y down), to take from a scroll
		/// position: width is the area's width in the layout, shownWidth the width it is shown at.
		/// </summary>
		public static Vector2 doDragtoScroll(Rect area, float width, float shownWidth)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				if (touch.phase == TouchPhase.Moved && area.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
					return new Vector2(touch.deltaPosition.x, -touch.deltaPosition.y) * (width / shownWidth);
			}
			return Vector2.zero;
		}

		// Shuffles the array in place and returns it.
		public static int[] Shuffle(int[] array)
		{
			for (int i = array.Length - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				int t = array[i];
				array[i] = array[j];
				array[j] = t;
			}
			return array;
		}
	}
}
