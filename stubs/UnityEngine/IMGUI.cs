// Stand-in for the engine's immediate-mode GUI (Unity is not available here): GUI, GUILayout,
// GUIUtility and Event record what OnGUI draws, for the host to print; a control returns "clicked"
// in the click pass (MouseUp) of the frame after the host's `click TEXT` names its text, and the pointer
// moves onto it; the frame's repaint pass follows. Windows are drawn after the pass's other OnGUI
// controls, one a window id (a later call with the same id wins).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, Repaint = 7, Used = 12 }
	public enum ScaleMode { ScaleAndCrop }

	public class Event
	{
		public EventType type = EventType.Repaint;
		public Vector2 mousePosition;
		public static Event current { get; internal set; }
		public void Use() { type = EventType.Used; }
	}

	public class GUIStyle
	{
		/// <summary>
		/// The style name is ignored and every conversion gives a new blank style, unlike Unity,
		/// which looks the name up in the current GUI.skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
	}

	public class GUISkin : Object
	{
		public Font font;
	}

	public sealed class GUILayoutOption
	{
		internal readonly bool isWidth;
		internal readonly float value;
		internal GUILayoutOption(bool isWidth, float value) { this.isWidth = isWidth; this.value = value; }
	}

	// One recorded draw of an OnGUI pass.
	public struct GUIDraw
	{
		public string kind;
		public Rect rect;
		public string text;
		public Texture texture;
		// Degrees the draw is turned about pivot (GUIUtility.RotateAroundPivot).
		public float angle;
		public Vector2 pivot;
		public override string ToString()
		{
			return kind + " " + rect + (texture != null ? " texture=" + texture.name : "") + (text != null ? " \"" + text + "\"" : "")
				+ (angle != 0f ? " turned " + angle + " about " + pivot : "");
		}
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		static readonly List<GUIDraw> s_current = new List<GUIDraw>();
		static List<GUIDraw> s_last = new List<GUIDraw>();
		static string s_pendingClick;
		static bool s_clickUsed;
		static readonly List<int> s_windowIds = new List<int>();
		static readonly Dictionary<int, Action> s_windows = new Dictionary<int, Action>();

		public static GUISkin skin = new GUISkin();
		public static Color contentColor = Color.white;
		public static bool changed;

		// The host names the text of the control to click in the next OnGUI pass.
		public static void QueueClick(string text) { s_pendingClick = text; s_clickUsed = false; }
		public static IList<GUIDraw> LastFrame { get { return s_last.AsReadOnly(); } }
		public static bool ClickPending { get { return s_pendingClick != null; } }

		internal static void Reset() { s_current.Clear(); s_last = new List<GUIDraw>(); s_pendingClick = null; changed = false; s_windowIds.Clear(); s_windows.Clear(); }

		internal static void BeginFrame(EventType type)
		{
			s_current.Clear();
			changed = false;
			GUILayout.BeginFrame();
			Event.current = new Event();
			Event.current.mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			Event.current.type = type;
		}

		internal static void EndFrame()
		{
			foreach (int id in s_windowIds) s_windows[id]();
			s_windowIds.Clear(); s_windows.Clear();
			s_last = new List<GUIDraw>(s_current);
			if (s_pendingClick != null && (s_clickUsed || s_current.Count > 0)) s_pendingClick = null;
		}

		internal static float s_angle;
		internal static Vector2 s_pivot;

		// Each script's OnGUI starts unturned.
		internal static void BeginScript() { s_angle = 0f; }

		internal static void Record(string kind, Rect rect, string text, Texture texture)
		{
			GUIDraw d = new GUIDraw();
			d.kind = kind; d.rect = rect; d.text = text; d.texture = texture; d.angle = s_angle; d.pivot = s_pivot;
			s_current.Add(d);
		}

		internal static bool Clicked(string text, Rect rect)
		{
			if (s_pendingClick == null || s_clickUsed || text != s_pendingClick) return false;
			s_clickUsed = true;
			changed = true;
			Event.current.mousePosition = rect.center;
			Input.SetMouse(new Vector3(rect.center.x, Screen.height - rect.center.y, 0));
			return true;
		}

		public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", position, null, image); }
		/// <summary>
		/// The scale mode, alpha blending and aspect arguments are ignored here, while Unity uses
		/// them to fit and blend the texture in the rectangle.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { Record("DrawTexture", position, null, image); }
		public static void Label(Rect position, string text) { Record("Label", position, text, null); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, text, null); }

		internal static Rect Window(int id, Rect clientRect, WindowFunction func, string text, Texture image)
		{
			if (!s_windows.ContainsKey(id)) s_windowIds.Add(id);
			s_windows[id] = () => { Record("Window", clientRect, text, image); GUILayout.InWindow(clientRect, () => func(id)); };
			return clientRect;
		}
	}

	public static class GUIUtility
	{
		// The draws that follow in this OnGUI call are recorded as turned (about the last pivot).
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { GUI.s_angle += angle; GUI.s_pivot = pivotPoint; }
	}

	// Controls are laid out in areas, windows and horizontal, vertical and scroll groups at their
	// Width/Height options (100x20 without); only their places, texts and clicks matter here.
	public static class GUILayout
	{
		class Group { public bool horizontal; public float x, y, cx, cy, right, bottom, w = -1, h = -1; }
		static readonly Stack<Group> s_groups = new Stack<Group>();
		internal static Rect s_last;

		internal static void BeginFrame() { s_groups.Clear(); Push(false, new Rect(0, 0, -1, -1), null); }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(true, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(false, height); }

		static void Push(bool horizontal, Rect at, GUILayoutOption[] options)
		{
			Group g = new Group();
			g.horizontal = horizontal; g.x = g.cx = g.right = at.x; g.y = g.cy = g.bottom = at.y; g.w = at.width; g.h = at.height;
			if (options != null)
				foreach (GUILayoutOption o in options) { if (o.isWidth) g.w = o.value; else g.h = o.value; }
			s_groups.Push(g);
		}

		// The place of a control or a group of that size in the current group.
		static Rect Place(float w, float h)
		{
			Group g = s_groups.Peek();
			Rect r = new Rect(g.cx, g.cy, w, h);
			if (g.horizontal) g.cx += w; else g.cy += h;
			g.right = Math.Max(g.right, r.xMax); g.bottom = Math.Max(g.bottom, r.yMax);
			s_last = r;
			return r;
		}

		static Rect Next(GUILayoutOption[] options)
		{
			float w = 100f, h = 20f;
			if (options != null)
				foreach (GUILayoutOption o in options) { if (o.isWidth) w = o.value; else h = o.value; }
			return Place(w, h);
		}

		static void BeginGroup(bool horizontal, Vector2 scroll, GUILayoutOption[] options)
		{
			Group parent = s_groups.Peek();
			Push(horizontal, new Rect(parent.cx - scroll.x, parent.cy - scroll.y, -1, -1), options);
		}

		static void EndGroup()
		{
			Group g = s_groups.Pop();
			Place(g.w >= 0 ? g.w : g.right - g.x, g.h >= 0 ? g.h : g.bottom - g.y);
		}

		internal static void InWindow(Rect rect, Action func)
		{
			Push(false, rect, null);
			try { func(); }
			finally { while (s_groups.Count > 1) s_groups.Pop(); }
		}

		public static void BeginArea(Rect screenRect) { Push(false, screenRect, null); }
		public static void BeginArea(Rect screenRect, Texture image) { GUI.DrawTexture(screenRect, image); BeginArea(screenRect); }
		public static void EndArea() { s_groups.Pop(); }
		/// <summary>
		/// The style is ignored, so a group gets no padding, margins or background, unlike in
		/// Unity.
		/// </summary>
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { BeginGroup(true, Vector2.zero, options); }
		public static void EndHorizontal() { EndGroup(); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { BeginGroup(false, Vector2.zero, options); }
		public static void EndVertical() { EndGroup(); }
		/// <summary>
		/// The position comes back unchanged and nothing is clipped, whereas Unity returns the
		/// position as moved by scrolling input and clips the content to the view.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { BeginGroup(false, scrollPosition, options); return scrollPosition; }
		public static void EndScrollView() { EndGroup(); }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("Label", Next(options), text, null); }
		public static bool Button(string text, params GUILayoutOption[] options) { Rect r = Next(options); GUI.Record("Button", r, text, null); return GUI.Clicked(text, r); }

		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
		{
			return SelectionGrid(selected, texts, texts.Length, options);
		}

		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
		{
			Rect r = Next(options);
			int result = selected, rows = (texts.Length + xCount - 1) / xCount;
			for (int i = 0; i < texts.Length; i++)
			{
				Rect cell = new Rect(r.x + i % xCount * r.width / xCount, r.y + i / xCount * r.height / rows, r.width / xCount, r.height / rows);
				GUI.Record(i == selected ? "Selected" : "Button", cell, texts[i], null);
				if (GUI.Clicked(texts[i], cell)) result = i;
			}
			return result;
		}

		/// <summary>
		/// The options are ignored and the given rectangle is returned as is, whereas Unity sizes a
		/// layout window to fit its contents.
		/// </summary>
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			return GUI.Window(id, screenRect, func, text);
		}

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, Texture image, params GUILayoutOption[] options)
		{
			return GUI.Window(id, screenRect, func, null, image);
		}
	}

	public static class GUILayoutUtility
	{
		public static Rect GetLastRect() { return GUILayout.s_last; }
	}
}
