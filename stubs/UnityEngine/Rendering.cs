/*
 * Stands in for Unity's cameras, renderers, materials, textures and immediate-mode GUI
 * (UnityEngine). Nothing is drawn: GUI.Label, Button and DrawTexture record what each frame shows
 * (text, rect through GUI.matrix, style name) for the host, and GUI.Button is true when the host's
 * click of that frame lies in its rect.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get { return Engine.ActiveObjects().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		public float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

		// Half the view's height at distance z in front of the camera.
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z);
			Vector3 local = new Vector3((v.x - 0.5f) * 2 * h * aspect, (v.y - 0.5f) * 2 * h, v.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(local.z);
			return new Vector3(local.x / (2 * h * aspect) + 0.5f, local.y / (2 * h) + 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			return new Vector3((s.x - rect.x * Screen.width) / (rect.width * Screen.width), (s.y - rect.y * Screen.height) / (rect.height * Screen.height), s.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 v)
		{
			return new Vector3(rect.x * Screen.width + v.x * rect.width * Screen.width, rect.y * Screen.height + v.y * rect.height * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 v = ScreenToViewportPoint(s);
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(near, orthographic ? transform.forward : near - transform.position);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = { new Material() };

		/// <summary>
		/// This returns the renderer's own slot, not a copy. Unity's material getter instantiates a
		/// per-renderer copy the first time it is read.
		/// </summary>
		public Material material { get { return mats[0]; } set { mats[0] = value; } }
		public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }

		internal override void AfterCopy() { mats = mats.Select(m => new Material(m)).ToArray(); }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, where Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material() { }
		public Material(Shader shader) { }
		/// <summary>
		/// The copy takes only texture, color and name, not values set through SetColor, SetFloat
		/// or SetVector. Unity copies all properties.
		/// </summary>
		public Material(Material source) { mainTexture = source.mainTexture; color = source.color; name = source.name; }

		/// <summary>
		/// Properties are kept apart from color and mainTexture, so a call such as
		/// SetColor("_Color") leaves color unchanged, unlike Unity.
		/// </summary>
		public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public void SetVector(string propertyName, Vector4 vector) { properties[propertyName] = vector; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// No pixel is kept and Apply does nothing, where Unity stores the pixels and uploads them.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class Font : Object { }

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public Font font;
		public int fontSize;
	}

	public static class GUIUtility
	{
		public static int hotControl;
	}

	/// <summary>One thing OnGUI drew in a frame, in screen pixels (top-left origin).</summary>
	public sealed class GUIItem
	{
		public string kind, text, style;
		public Rect rect;
		public Texture texture;

		public override string ToString()
		{
			return kind + (text != "" ? " \"" + text + "\"" : "") + (style != "" ? " [" + style + "]" : "") + (texture != null ? " " + texture.name : "")
				+ string.Format(" at ({0:0},{1:0} {2:0}x{3:0})", rect.x, rect.y, rect.width, rect.height);
		}
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;
		public static int depth;
		internal static Vector2? tap;
		static List<GUIItem> frame = new List<GUIItem>();

		/// <summary>What the last frame's OnGUI calls drew.</summary>
		public static IList<GUIItem> Drawn { get; private set; } = new List<GUIItem>();

		internal static void BeginFrame() { frame = new List<GUIItem>(); }
		internal static void EndFrame() { Drawn = frame; }

		internal static void ResetState()
		{
			matrix = Matrix4x4.identity;
			color = Color.white;
			depth = 0;
		}

		static GUIItem Record(string kind, Rect r, string text, GUIStyle style, Texture texture)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0));
			var item = new GUIItem { kind = kind, text = text ?? "", style = style == null ? "" : style.name, texture = texture, rect = new Rect(a.x, a.y, b.x - a.x, b.y - a.y) };
			frame.Add(item);
			return item;
		}

		public static void Label(Rect position, string text) { Record("Label", position, text, null, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style, style == null ? null : style.normal.background); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, "", null, image); }
		public static bool Button(Rect position, string text) { return Button(position, text, null); }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			GUIItem item = Record("Button", position, text, style, style == null ? null : style.normal.background);
			if (tap == null || !item.rect.Contains(tap.Value))
				return false;
			tap = null;
			return true;
		}
	}
}
