// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer, Material and Shader:
// they keep their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	// Shader.Find gives the one shader of that name, made on first ask.
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader shader;
			if (!s_shaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				s_shaders[name] = shader;
			}
			return shader;
		}
	}

	// Keeps its shader and its named colours and textures; "_Color" is color, "_MainTex" is
	// mainTexture. A placeholder shader offers every property the game asks for.
	public class Material : Object
	{
		private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

		public Shader shader;

		// A blank material: the default shader and a blank texture, its art being missing.
		public Material()
		{
			shader = Shader.Find("Diffuse");
			m_textures["_MainTex"] = new Texture();
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			foreach (KeyValuePair<string, Color> pair in source.m_colors)
				m_colors[pair.Key] = pair.Value;
			foreach (KeyValuePair<string, Texture> pair in source.m_textures)
				m_textures[pair.Key] = pair.Value;
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public bool HasProperty(string propertyName)
		{
			return true;
		}

		// A colour never set reads white.
		public Color GetColor(string propertyName)
		{
			Color value;
			if (m_colors.TryGetValue(propertyName, out value))
				return value;
			return Color.white;
		}

		public void SetColor(string propertyName, Color color)
		{
			m_colors[propertyName] = color;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture value;
			m_textures.TryGetValue(propertyName, out value);
			return value;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_textures[propertyName] = texture;
		}
	}

	public class Renderer : Component
	{
		private Material m_sharedMaterial = new Material();
		private bool m_materialIsOwn;

		public bool enabled = true;

		public Material sharedMaterial
		{
			get { return m_sharedMaterial; }
			set { m_sharedMaterial = value; m_materialIsOwn = false; }
		}

		// The renderer's own copy of its shared material, made on first use, so changing it
		// leaves the shared one alone.
		public Material material
		{
			get
			{
				if (!m_materialIsOwn && m_sharedMaterial != null)
				{
					Material own = new Material(m_sharedMaterial);
					own.name = m_sharedMaterial.name + " (Instance)";
					m_sharedMaterial = own;
					m_materialIsOwn = true;
				}
				return m_sharedMaterial;
			}
			set { m_sharedMaterial = value; m_materialIsOwn = true; }
		}

		// Nothing is drawn, so the box has no size; it sits at the object's position. A text mesh's
		// box holds its text: each character half its characterSize wide, each line characterSize
		// times lineSpacing high (as SpriteText.TotalWidth measures), in the object's scale.
		public Bounds bounds
		{
			get
			{
				TextMesh mesh = GetComponent<TextMesh>();
				if (mesh == null)
					return new Bounds(transform.position, Vector3.zero);
				string[] lines = mesh.text.Split('\n');
				int widest = 0;
				foreach (string line in lines)
					widest = Mathf.Max(widest, line.Length);
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(widest * mesh.characterSize * 0.5f * scale.x, lines.Length * mesh.characterSize * mesh.lineSpacing * scale.y, 0f));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}
}
