// The host: plays Unity's part for the game's scripts. It registers the scene and prefab builders,
// starts the game at its first scene and turns typed commands into frames, touches and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// The run starts at the Start scene unless --prototype is given. With no script argument,
		// commands are read from standard input.
		string script = null, firstScene = "Start";
		foreach (string a in args)
		{
			// Options may come in any order. An unrecognised --option stops with exit code 2
			// before anything runs, and any other argument is taken as the script path, with the
			// last one winning.
			if (a == "--log") EngineHost.LogEnabled = true;
			else if (a == "--xperia") XperiaPlayInput.DeviceConnected = true;
			else if (a == "--prototype") firstScene = "Prototype";
			else if (a.StartsWith("--")) { Console.Error.WriteLine("unknown option: " + a); return 2; }
			else script = a;
		}
		TextReader input = script == null ? Console.In : new StreamReader(script);
		Player player = new Player();
		player.Start(firstScene);
		string line;
		// The loop ends when the game asks to quit, when input runs out, or when Run returns false
		// for quit. The Application.Quit line is printed only in the first case.
		while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
		{
			if (!player.Run(line)) break;
		}
		if (EngineHost.QuitRequested) Console.WriteLine("Application.Quit");
		return 0;
	}
}

// Runs the game frame by frame and carries out the host's commands.
public class Player
{
	/// <summary>
	/// Numbers in commands and in the screen listing use the invariant culture, so 0.5 parses and
	/// prints the same whatever the machine's locale.
	/// </summary>
	static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

	// The game starts at "Start"; the OnGUI prototype menu's scene is started on its own (--prototype).
	public void Start(string firstScene = "Start")
	{
		Scenes.RegisterAll();
		EngineHost.LoadFirstScene(firstScene);
	}

	public void Frames(int n)
	{
		// Each frame gets empty touch and key lists, so nothing pressed by an earlier command
		// carries over. The loop stops early once a quit is requested.
		for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
		{
			Input.SetFrame(new Touch[0], new KeyCode[0], new KeyCode[0]);
			EngineHost.Frame();
		}
	}

	/// <summary>
	/// Seconds become frames at 30 per second, rounded, with a minimum of one: 0.5 s gives 15
	/// frames, and 0.01 s gives round(0.3) = 0, which is raised to 1.
	/// </summary>
	public void Wait(float seconds) { Frames(Math.Max(1, (int)Math.Round(seconds * 30f))); }

	void TouchFrame(TouchPhase phase, Vector2 pos, Vector2 delta)
	{
		Touch t = new Touch();
		t.fingerId = 0; t.phase = phase; t.position = pos; t.deltaPosition = delta; t.deltaTime = UnityEngine.Time.FrameSeconds; t.tapCount = 1;
		Input.SetFrame(new Touch[] { t }, new KeyCode[0], new KeyCode[0]);
		EngineHost.Frame();
	}

	public void Tap(Vector2 pos)
	{
		TouchFrame(TouchPhase.Began, pos, Vector2.zero);
		// A tap takes two frames, Began then Ended at the same point; the Ended frame is skipped
		// if the first frame asked to quit.
		if (!EngineHost.QuitRequested) TouchFrame(TouchPhase.Ended, pos, Vector2.zero);
	}

	public void Hold(Vector2 pos, float seconds)
	{
		TouchFrame(TouchPhase.Began, pos, Vector2.zero);
		// Between the Began and Ended frames the finger stays Stationary for the held time, so 1 s
		// gives 1 + 30 + 1 = 32 frames.
		int n = Math.Max(1, (int)Math.Round(seconds * 30f));
		for (int i = 0; i < n && !EngineHost.QuitRequested; i++) TouchFrame(TouchPhase.Stationary, pos, Vector2.zero);
		if (!EngineHost.QuitRequested) TouchFrame(TouchPhase.Ended, pos, Vector2.zero);
	}

	public void Drag(Vector2 from, Vector2 to, float seconds)
	{
		// A drag has at least two Moved frames, each going to the next evenly spaced point and
		// reporting the step since the previous one. For example, 100 px in 0.2 s gives 6 frames
		// of about 16.7 px, and the last lands exactly on the end point before the Ended frame.
		int n = Math.Max(2, (int)Math.Round(seconds * 30f));
		TouchFrame(TouchPhase.Began, from, Vector2.zero);
		Vector2 last = from;
		for (int i = 1; i <= n && !EngineHost.QuitRequested; i++)
		{
			Vector2 p = Vector2.Lerp(from, to, (float)i / n);
			TouchFrame(TouchPhase.Moved, p, p - last);
			last = p;
		}
		if (!EngineHost.QuitRequested) TouchFrame(TouchPhase.Ended, to, Vector2.zero);
	}

	// A key pressed, held for the given time (one frame by default), and released.
	public void Key(KeyCode key, float seconds = 0f)
	{
		Input.SetFrame(new Touch[0], new KeyCode[] { key }, new KeyCode[0]);
		EngineHost.Frame();
		// The press frame counts toward the held time, so 1 s gives 29 empty frames before the
		// release frame. The default 0 gives -1, so the release comes on the very next frame.
		int held = (int)Math.Round(seconds * 30f) - 1;
		for (int i = 0; i < held && !EngineHost.QuitRequested; i++)
		{
			Input.SetFrame(new Touch[0], new KeyCode[0], new KeyCode[0]);
			EngineHost.Frame();
		}
		// If the game quits while the key is down, no release frame is sent.
		if (EngineHost.QuitRequested) return;
		Input.SetFrame(new Touch[0], new KeyCode[0], new KeyCode[] { key });
		EngineHost.Frame();
	}

	public void Click(string text)
	{
		// The click is only queued here; the single frame that follows carries it out in its
		// MouseUp GUI pass.
		GUI.QueueClick(text);
		Frames(1);
	}

	// The centre of the shown GUITexture (else GUIText) of that name, the topmost if several.
	public static Vector2? Find(string name)
	{
		// Elements come in ascending z, so a later match replaces an earlier one. A texture
		// replaces a text but a text never replaces a texture, so a text is chosen only when no
		// texture of that name is shown.
		GUIElement found = null;
		foreach (GUIElement e in Shown())
			if (e.name == name && (found == null || e is GUITexture || found is GUIText)) found = e;
		return found == null ? (Vector2?)null : found.GetScreenRect().center;
	}

	public static List<GUIElement> Shown()
	{
		List<GUIElement> list = new List<GUIElement>();
		foreach (GameObject go in EngineHost.AllObjects())
		{
			// Inactive objects and disabled GUI elements are left out.
			if (!go.active) continue;
			foreach (Component c in go.GetComponents(typeof(GUIElement)))
			{
				GUIElement e = (GUIElement)c;
				if (e.enabled) list.Add(e);
			}
		}
		return list.OrderBy(e => e.transform.position.z).ToList();
	}

	public string Screen()
	{
		StringWriter w = new StringWriter();
		// The first line lists the loaded scenes joined by +, for example: scene Start at 3.20 s.
		w.WriteLine("scene " + string.Join(" + ", EngineHost.LoadedScenes) + string.Format(Invariant, " at {0:F2} s", UnityEngine.Time.realtimeSinceStartup));
		foreach (GUIElement e in Shown())
		{
			Rect r = e.GetScreenRect();
			string rect = string.Format(Invariant, "({0:F0},{1:F0} {2:F0}x{3:F0})", r.x, r.y, r.width, r.height);
			GUITexture t = e as GUITexture;
			if (t != null)
			{
				// The colour is printed only when it differs from (0.5, 0.5, 0.5, 0.5), and a
				// missing texture shows as -.
				string color = t.color == new Color(0.5f, 0.5f, 0.5f, 0.5f) ? "" : string.Format(Invariant, " color=({0:F2},{1:F2},{2:F2},{3:F2})", t.color.r, t.color.g, t.color.b, t.color.a);
				w.WriteLine("  texture " + e.name + " " + rect + " " + (t.texture == null ? "-" : t.texture.name) + color);
			}
			else
			{
				GUIText x = (GUIText)e;
				// Newlines in the text are written as \n so each element stays on one output line.
				w.WriteLine("  text " + e.name + " " + rect + " \"" + (x.text ?? "").Replace("\n", "\\n") + "\"");
			}
		}
		foreach (GUIDraw d in GUI.LastFrame) w.WriteLine("  gui " + d);
		// The enemies and the dropped items have no GUI: their screen point (of the collider's centre).
		foreach (GameObject go in EngineHost.AllObjects())
			if (go.active && Camera.main != null && (go.tag == "Tag_Enemy" || go.layer == LayerMask.NameToLayer("Item")))
			{
				Vector3 s = Camera.main.WorldToScreenPoint(go.collider != null ? go.collider.bounds.center : go.transform.position);
				w.WriteLine(string.Format(Invariant, "  object {0} ({1:F0},{2:F0})", go.name, s.x, s.y));
			}
		return w.ToString();
	}

	// Carries out one command line; false ends the run.
	public bool Run(string line)
	{
		// Splitting on any whitespace and dropping empty pieces makes extra spaces harmless. Blank
		// lines and lines starting with # do nothing.
		string[] p = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0 || p[0].StartsWith("#")) return true;
		try
		{
			switch (p[0])
			{
				case "wait": Wait(ParseFloat(p[1])); break;
				case "frames": Frames(int.Parse(p[1], Invariant)); break;
				case "tap":
					// Two numbers after tap are screen coordinates. Anything else is joined back
					// with single spaces and looked up as an element name, so names may contain
					// spaces.
					if (p.Length >= 3 && IsNumber(p[1])) Tap(new Vector2(ParseFloat(p[1]), ParseFloat(p[2])));
					else
					{
						string name = string.Join(" ", p.Skip(1));
						Vector2? at = Find(name);
						if (at == null) Console.WriteLine("tap: nothing shown is named " + name);
						else Tap(at.Value);
					}
					break;
				case "hold":
				{
					// The duration, always the last word, is parsed first so a bad one fails
					// before any frame runs. The words between the command and the duration form
					// the name. Coordinates are used only when the first word is a number and
					// there are at least four words, as in hold 100 200 1.5.
					ParseFloat(p[p.Length - 1]);
					string name = string.Join(" ", p.Skip(1).Take(p.Length - 2));
					Vector2? at = IsNumber(p[1]) && p.Length >= 4 ? new Vector2(ParseFloat(p[1]), ParseFloat(p[2])) : Find(name);
					if (at == null) Console.WriteLine("hold: nothing shown is named " + name);
					else Hold(at.Value, ParseFloat(p[p.Length - 1]));
					break;
				}
				// The form is drag x1 y1 x2 y2, with an optional time in seconds that defaults to
				// 0.2.
				case "drag": Drag(new Vector2(ParseFloat(p[1]), ParseFloat(p[2])), new Vector2(ParseFloat(p[3]), ParseFloat(p[4])), p.Length > 5 ? ParseFloat(p[5]) : 0.2f); break;
				// Key names are matched without regard to case, and the optional second word is
				// the held time in seconds.
				case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true), p.Length > 2 ? ParseFloat(p[2]) : 0f); break;
				// The text is the rest of the trimmed line after "click" and one space, with its
				// inner spacing kept. A bare click makes Substring throw, which is reported as a
				// bad command.
				case "click": Click(line.Trim().Substring(6).Trim()); break;
				case "screen": Console.Write(Screen()); break;
				case "quit": return false;
				default: Console.WriteLine("unknown command: " + p[0]); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
		{
			// Missing words, non-numbers, unknown key names and overflowing numbers are reported
			// and the run goes on; any other exception is not caught here.
			Console.WriteLine("bad command: " + line.Trim());
		}
		return true;
	}

	static bool IsNumber(string s) { float f; return float.TryParse(s, NumberStyles.Float, Invariant, out f); }
	static float ParseFloat(string s) { return float.Parse(s, NumberStyles.Float, Invariant); }
}
