// Stand-in for Unity's renderers and art assets: they keep what the scripts give them and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Material values live in a table keyed by property name, and the int overloads turn ids from
	/// PropertyToID back into those names.
	/// </summary>
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class Font : Object { }
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		internal static readonly List<string> names = new List<string>();
		/// <summary>
		/// Unlike Unity, ids here count up from 0 in the order names are first asked for.
		/// </summary>
		public static int PropertyToID(string name)
		{
			if (!ids.TryGetValue(name, out int id)) { ids[name] = id = names.Count; names.Add(name); }
			return id;
		}
		// As in Unity any int names a property: one that PropertyToID never gave is its own.
		internal static string NameOf(int id) => id >= 0 && id < names.Count ? names[id] : "#" + id;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Shader shader;
		public Vector2 mainTextureOffset;
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			mainTextureOffset = source.mainTextureOffset;
			values = new Dictionary<string, object>(source.values);
		}
		public Color color { get => Get("_Color", Color.white); set => SetColor("_Color", value); }
		T Get<T>(string name, T fallback) => values.TryGetValue(name, out object v) && v is T t ? t : fallback;
		public void SetColor(string name, Color value) => values[name] = value;
		public void SetColor(int nameID, Color value) => SetColor(Shader.NameOf(nameID), value);
		public void SetFloat(string name, float value) => values[name] = value;
		public void SetFloat(int nameID, float value) => SetFloat(Shader.NameOf(nameID), value);
		public void SetVector(string name, Vector4 value) => values[name] = value;
		public void SetVector(int nameID, Vector4 value) => SetVector(Shader.NameOf(nameID), value);
	}

	public class Renderer : Component
	{
		bool enabledValue = true, instanced;
		Material shared;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		internal override bool IsEnabled => enabledValue;
		public bool enabled { get => enabledValue; set { enabledValue = value; Engine.Refresh(gameObject, false); } }
		public Material sharedMaterial { get => shared; set { shared = value; instanced = false; } }
		// As in Unity, reading material gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!instanced && shared != null) { shared = new Material(shared) { name = shared.name + " (Instance)" }; instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
		/// <summary>
		/// Unlike Unity, which boxes the drawn geometry, these bounds are centred on the transform
		/// with its lossy scale as their size.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class SpriteRenderer : Renderer
	{
		// As in Unity, a new sprite renderer draws with the default sprite material.
		public SpriteRenderer() { sharedMaterial = Resources.Load<Material>("Sprites-Default"); }
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class GUI
	{
		/// <summary>
		/// This is always false here, while Unity returns true in the frame the button is clicked.
		/// </summary>
		public static bool Button(Rect position, string text) => false;
	}
}
