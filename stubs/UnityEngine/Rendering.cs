// Stand-in for the engine's visible parts (Unity is not available here): textures, fonts, materials,
// renderers, text meshes, particles and the GUITexture/GUIText elements. Nothing is drawn; the host
// lists what would be shown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	// A blank placeholder texture named after its resource path.
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { name = "texture"; }
		internal Texture2D(string path) { name = path; }
	}

	public class Font : Object
	{
		internal Font(string path) { name = path; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
		internal Material(string name) { this.name = name; }
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { mainTextureScale = scale; }
	}

	public class Renderer : Component
	{
		Material m_material = new Material("material");
		public Material material { get { return m_material; } }
		internal override Component CloneComponent(Dictionary<object, object> map)
		{
			Renderer r = (Renderer)base.CloneComponent(map);
			r.m_material = m_material == null ? null : new Material(m_material);
			return r;
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	// Legacy GUI element; its screen rect is the transform's viewport position plus the pixel inset.
	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect() { return new Rect(0, 0, 0, 0); }
		public bool HitTest(Vector3 screenPosition) { return Shown && GetScreenRect().Contains(screenPosition); }
		internal bool Shown { get { return !m_destroyed && enabled && gameObject.active; } }
		internal Vector2 Anchor { get { Vector3 p = transform.position; return new Vector2(p.x * Screen.width, p.y * Screen.height); } }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public override Rect GetScreenRect()
		{
			Vector2 a = Anchor;
			return new Rect(a.x + pixelInset.x, a.y + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		Material m_material = new Material("Font Material");
		public Material material { get { return m_material; } }
		public Vector2 pixelOffset;
		const int fontSize = 20;

		// An estimate of the text's extent below its upper-left anchor: half the font size a character,
		// one font size a line.
		public override Rect GetScreenRect()
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 1;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			float w = longest * fontSize * 0.5f, h = lines.Length * fontSize;
			Vector2 p = Anchor + pixelOffset;
			return new Rect(p.x, p.y - h, w, h);
		}

		internal override Component CloneComponent(Dictionary<object, object> map)
		{
			GUIText t = (GUIText)base.CloneComponent(map);
			t.m_material = new Material(m_material);
			return t;
		}
	}

	// The editor's scene-view drawings: there is no editor here, so nothing is drawn.
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
