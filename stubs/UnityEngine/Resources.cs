// Stand-in for UnityEngine's Resources: a prefab path loads its view (src/Resources/<path>.view,
// see View.cs) as a prefab GameObject; a text file (<path>.txt) loads as a TextAsset; an art path
// (textures, materials, physic materials, fonts, audio) loads a blank placeholder of the asked type
// named by the path. A prefab without a view is missing: null, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		/// <summary>The folder holding the views (by default Resources beside the program).</summary>
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			return Load(path, null);
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + (systemTypeInstance == null ? "" : systemTypeInstance.FullName);
			Object found;
			if (s_loaded.TryGetValue(key, out found) && found)
				return found;
			found = Find(path, systemTypeInstance);
			if (found != null)
				s_loaded[key] = found;
			return found;
		}

		private static Object Find(string path, Type type)
		{
			string file = Path.Combine(Folder, path);
			if ((type == null || type == typeof(GameObject) || type == typeof(Object)) && File.Exists(file + ".view"))
				return LoadView(file + ".view", path);
			if ((type == null || type == typeof(TextAsset) || type == typeof(Object)) && File.Exists(file + ".txt"))
			{
				TextAsset text = new TextAsset(File.ReadAllText(file + ".txt"));
				text.name = Path.GetFileName(path);
				return text;
			}
			if (type == null)
				type = ArtType(path);
			if (type == null || type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
				return null;
			Object blank = (Object)Engine.Create(type);
			blank.name = Path.GetFileName(path);
			return blank;
		}

		internal static GameObject LoadView(string file, string source)
		{
			string text = File.ReadAllText(file);
			string name = text.Trim();
			if (name.StartsWith("="))
			{
				name = name.Substring(1).Trim();
				return LoadView(Path.Combine(Path.GetDirectoryName(file), name + ".view"), name);
			}
			List<GameObject> roots = View.Build(text, source, true);
			return roots.Count > 0 ? roots[0] : null;
		}

		// An untyped load of an art path: the type its top folder names.
		private static Type ArtType(string path)
		{
			string top = path.Split('/')[0].ToLowerInvariant();
			string name = top.Contains("texture") ? "Texture2D"
				: top.Contains("physic") ? "PhysicMaterial"
				: top.Contains("material") ? "Material"
				: top.Contains("font") ? "Font"
				: top.Contains("audio") || top.Contains("sound") || top.Contains("music") ? "AudioClip"
				: null;
			return name == null ? null : typeof(Object).Assembly.GetType("UnityEngine." + name);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.m_isDone = true;
			return op;
		}

		// A bundle file ".../NAME.unity3d" holds the view NAME.view found under the Resources folder.
		internal static GameObject LoadBundleView(string bundleFile)
		{
			string name = Path.GetFileNameWithoutExtension(bundleFile.Replace('\\', '/'));
			if (!Directory.Exists(Folder))
				return null;
			foreach (string file in Directory.GetFiles(Folder, name + ".view", SearchOption.AllDirectories))
				return LoadView(file, name);
			return null;
		}
	}

	public class TextAsset : Object
	{
		private string m_text;

		internal TextAsset(string text)
		{
			m_text = text;
		}

		public string text
		{
			get { return m_text; }
		}
	}
}
