// Stand-in for the engine's visible parts (Unity is not available here): textures, fonts, materials,
// renderers, text meshes, particles and the GUITexture/GUIText elements. Nothing is drawn; the host
// lists what would be shown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get { return 64; } set { } }
		public virtual int height { get { return 64; } set { } }
	}

	// A blank placeholder texture named after its resource path.
	public class Texture2D : Texture
	{
		int m_w = 64, m_h = 64;
		public Texture2D(int width, int height) { m_w = width; m_h = height; name = "texture"; }
		internal Texture2D(string path) { name = path; }
		public override int width { get { return m_w; } set { m_w = value; } }
		public override int height { get { return m_h; } set { m_h = value; } }
	}

	public class Font : Object
	{
		public Font() { name = "font"; }
		internal Font(string path) { name = path; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
		public Material(Shader shader) { this.shader = shader; name = "material"; }
		internal Material(string name) { this.name = name; }
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { mainTextureScale = scale; }
		public void SetColor(string propertyName, Color c) { color = c; }
		public Color GetColor(string propertyName) { return color; }
	}

	public class Mesh : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows, receiveShadows;
		Material m_material = new Material("material");
		public Material material { get { return m_material; } set { m_material = value; } }
		public Material sharedMaterial { get { return m_material; } set { m_material = value; } }
		public Material[] materials { get { return new Material[] { m_material }; } set { if (value != null && value.Length > 0) m_material = value[0]; } }
		public bool isVisible { get { return enabled && gameObject.active; } }
		internal override Component CloneComponent(Dictionary<object, object> map)
		{
			Renderer r = (Renderer)base.CloneComponent(map);
			r.m_material = m_material == null ? null : new Material(m_material);
			return r;
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position) { }
		public void SetVertexCount(int count) { }
		public void SetWidth(float start, float end) { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public float characterSize = 1f;
		public float offsetZ;
		public float lineSpacing = 1f;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public int fontSize;
		public Color color = Color.white;
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit;
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 1f, maxEnergy = 1f, minEmission = 10f, maxEmission = 10f;
		public Vector3 worldVelocity, localVelocity, rndVelocity;
		public bool useWorldSpace = true;
		public int particleCount { get; private set; }
		public int emittedTotal { get; private set; }
		public void Emit() { Emit((int)minEmission); }
		public void Emit(int count) { particleCount += count; emittedTotal += count; }
		public void ClearParticles() { particleCount = 0; }
	}

	// Legacy GUI element; its screen rect is the transform's viewport position plus the pixel inset.
	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect() { return new Rect(0, 0, 0, 0); }
		public Rect GetScreenRect(Camera camera) { return GetScreenRect(); }
		public bool HitTest(Vector3 screenPosition) { return Shown && GetScreenRect().Contains(screenPosition); }
		public bool HitTest(Vector3 screenPosition, Camera camera) { return HitTest(screenPosition); }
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
		public Material material { get { return m_material; } set { m_material = value; } }
		public Vector2 pixelOffset;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment;
		public float lineSpacing = 1f;
		public float tabSize = 4f;
		public int fontSize = 20;
		public FontStyle fontStyle;
		public Color color { get { return m_material.color; } set { m_material.color = value; } }

		// An estimate of the text's extent: half the font size a character, one font size a line.
		public override Rect GetScreenRect()
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 1;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			float w = longest * fontSize * 0.5f, h = lines.Length * fontSize;
			Vector2 p = Anchor + pixelOffset;
			int col = (int)anchor % 3, row = (int)anchor / 3;
			float x = p.x - (col == 1 ? w / 2f : (col == 2 ? w : 0f));
			float y = p.y - (row == 0 ? h : (row == 1 ? h / 2f : 0f));
			return new Rect(x, y, w, h);
		}

		internal override Component CloneComponent(Dictionary<object, object> map)
		{
			GUIText t = (GUIText)base.CloneComponent(map);
			t.m_material = new Material(m_material);
			return t;
		}
	}

	public class GUILayer : Behaviour { }

	// The editor's scene-view drawings: there is no editor here, so nothing is drawn.
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public class Light : Behaviour { public float intensity = 1f; public Color color = Color.white; public float range = 10f; }
}
