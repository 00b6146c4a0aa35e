// Not a Unity type: builds GameObject trees from view files, the plain text form this project gives
// prefabs (src/Resources/<path>.view) and scenes (Engine.AddScene). One line per object:
//   # a comment
//   Root/Child/Leaf: TypeA TypeB          the object at that path, with these components
//   Root/Child/Leaf: TypeA.member = value  sets a field or property of that component (added if
//                                          missing); GameObject.member and Transform.member too
// Values: text as written (or in "quotes"), numbers, true/false, enum names, vectors and colours as
// numbers separated by spaces, a list of texts separated by commas, @Path for the object at that
// path of the same view (or its component of the member's type), an art path for an asset (a blank
// placeholder, as Resources.Load gives). Components are named by type name, found in the loaded
// assemblies. A view file whose one line is "= NAME" repeats the view NAME.view of its folder
// (Resources.LoadView).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	internal static class View
	{
		private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		// Builds the view's objects; returns the roots (asset trees when asset, else live scene objects).
		internal static List<GameObject> Build(string text, string source, bool asset)
		{
			Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();
			List<GameObject> roots = new List<GameObject>();
			List<KeyValuePair<string, string>> assignments = new List<KeyValuePair<string, string>>();
			int lineNo = 0;
			foreach (string raw in text.Split('\n'))
			{
				lineNo++;
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				int colon = line.IndexOf(':');
				string path = (colon < 0 ? line : line.Substring(0, colon)).Trim().Trim('/');
				string rest = colon < 0 ? "" : line.Substring(colon + 1).Trim();
				GameObject go = Node(path, byPath, roots);
				if (rest.IndexOf('=') >= 0)
				{
					assignments.Add(new KeyValuePair<string, string>(path, rest + "\n" + source + ":" + lineNo));
					continue;
				}
				foreach (string typeName in rest.Split(new char[] { ' ', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries))
				{
					Type type = FindType(typeName);
					if (type == null)
						throw new InvalidOperationException(source + ":" + lineNo + ": no component type '" + typeName + "'");
					if (go.GetComponent(type) == null || type == typeof(Transform))
						go.AddComponent(type);
				}
			}
			foreach (KeyValuePair<string, string> a in assignments)
				Assign(byPath[a.Key], a.Value, byPath);
			if (!asset)
				foreach (GameObject root in roots)
					Engine.Materialize(root);
			return roots;
		}

		private static GameObject Node(string path, Dictionary<string, GameObject> byPath, List<GameObject> roots)
		{
			GameObject go;
			if (byPath.TryGetValue(path, out go))
				return go;
			int slash = path.LastIndexOf('/');
			go = new GameObject(path.Substring(slash + 1), true);
			if (slash < 0)
				roots.Add(go);
			else
			{
				Transform parent = Node(path.Substring(0, slash), byPath, roots).transform;
				go.transform.m_parent = parent;
				parent.m_children.Add(go.transform);
			}
			byPath[path] = go;
			return go;
		}

		private static void Assign(GameObject go, string spec, Dictionary<string, GameObject> byPath)
		{
			string where = spec.Substring(spec.IndexOf('\n') + 1);
			spec = spec.Substring(0, spec.IndexOf('\n'));
			int eq = spec.IndexOf('=');
			string target = spec.Substring(0, eq).Trim();
			string value = spec.Substring(eq + 1).Trim();
			if (value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\""))
				value = value.Substring(1, value.Length - 2);
			int dot = target.LastIndexOf('.');
			if (dot < 0)
				throw new InvalidOperationException(where + ": expected Type.member = value");
			string typeName = target.Substring(0, dot);
			string member = target.Substring(dot + 1);
			object obj;
			if (typeName == "GameObject")
				obj = go;
			else
			{
				Type type = FindType(typeName);
				if (type == null)
					throw new InvalidOperationException(where + ": no component type '" + typeName + "'");
				obj = go.GetComponent(type) ?? go.AddComponent(type);
			}
			for (Type t = obj.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(obj, Convert(value, f.FieldType, byPath, where));
					return;
				}
				PropertyInfo p = t.GetProperty(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite)
				{
					p.SetValue(obj, Convert(value, p.PropertyType, byPath, where), null);
					return;
				}
			}
			throw new InvalidOperationException(where + ": " + obj.GetType().Name + " has no member '" + member + "'");
		}

		private static object Convert(string value, Type type, Dictionary<string, GameObject> byPath, string where)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			if (value.StartsWith("@"))
			{
				GameObject go;
				if (!byPath.TryGetValue(value.Substring(1).Trim('/'), out go))
					throw new InvalidOperationException(where + ": no object '" + value + "' in this view");
				if (type.IsAssignableFrom(typeof(GameObject)))
					return go;
				return go.GetComponent(type);
			}
			if (type == typeof(string))
				return value.Replace("\\n", "\n");
			if (type == typeof(string[]))
				return value.Split(',');
			if (type.IsEnum)
				return Enum.Parse(type, value.Replace('|', ','));
			if (type == typeof(bool))
				return bool.Parse(value);
			if (type.IsPrimitive)
				return System.Convert.ChangeType(value, type, inv);
			if (typeof(Object).IsAssignableFrom(type))
				return Resources.Load(value, type);
			string[] parts = value.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
			float[] n = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				n[i] = float.Parse(parts[i], inv);
			if (type == typeof(Vector2))
				return new Vector2(n[0], n[1]);
			if (type == typeof(Vector3))
				return new Vector3(n[0], n[1], n[2]);
			if (type == typeof(Color))
				return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
			if (type == typeof(Quaternion))
				return Quaternion.Euler(new Vector3(n[0], n[1], n[2]));
			throw new InvalidOperationException(where + ": can't read '" + value + "' as " + type.Name);
		}

		internal static Type FindType(string name)
		{
			Type type;
			if (s_types.TryGetValue(name, out type))
				return type;
			try
			{
				Assembly.Load("Game");
			}
			catch (Exception)
			{
			}
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				string asmName = asm.GetName().Name;
				if (asmName != "Game" && asmName != "Stubs")
					continue;
				foreach (Type t in asm.GetTypes())
				{
					if (t.FullName == name || (t.Name == name && (type == null || t.Namespace == null)))
						type = t;
				}
			}
			if (type != null)
				s_types[name] = type;
			return type;
		}
	}
}
