// Not a Unity type: the host's side of the stand-in engine. It keeps the objects in play and runs
// the frame in Unity's order (Start before a script's first update; FixedUpdate at a fixed step;
// Update; Invokes; coroutines; LateUpdate; destruction and level loads at the end of the frame),
// delivers messages by method name, and holds the scene table the host fills. The host and the
// tests drive it: Reset, DataFolder, SetScreen, AddScene, LoadScene, Frame/Frames, the input calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		private class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float time;
			public float rate;
		}

		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<Object> s_destroyNow = new List<Object>();
		private static readonly List<KeyValuePair<Object, float>> s_destroyLater = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		private static string s_pendingLevel;
		private static float s_fixedAccumulator;

		/// <summary>Frame length in real seconds (before Time.timeScale).</summary>
		public static float FrameTime = 1f / 60f;

		/// <summary>Exceptions thrown by scripts during frames and messages: logged, as Unity does, and kept here.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>Runs after the scripts' FixedUpdate at each fixed step (the physics stand-in steps here).</summary>
		internal static event Action FixedStep;

		/// <summary>Clears every object, invoke, coroutine, input (the pad's too) and time; the scene table stays.</summary>
		public static void Reset()
		{
			// Scripts' OnDisable and OnDestroy may make objects (a singleton asked for again): they go too.
			for (int pass = 0; pass < 4 && s_objects.Count > 0; pass++)
				foreach (GameObject go in new List<GameObject>(s_objects))
					if (go.transform.m_parent == null)
						DestroyNow(go);
			s_objects.Clear();
			s_invokes.Clear();
			s_coroutines.Clear();
			s_destroyNow.Clear();
			s_destroyLater.Clear();
			s_pendingLevel = null;
			s_fixedAccumulator = 0f;
			Errors.Clear();
			Time.Reset();
			Input.Reset();
			MOGAController.Reset();
			Application.s_loadedLevelName = "";
		}

		/// <summary>The folder that holds PlayerPrefs (its file is read at once).</summary>
		public static string DataFolder
		{
			get { return PlayerPrefs.s_folder; }
			set { PlayerPrefs.Open(value); }
		}

		public static void SetScreen(int width, int height)
		{
			Screen.s_width = width;
			Screen.s_height = height;
		}

		/// <summary>Adds a scene to the table: build makes the objects the scene starts with.</summary>
		public static void AddScene(string name, Action build)
		{
			s_scenes[name] = build;
		}

		/// <summary>Adds a scene written in the view format (see README): its objects are built live.</summary>
		public static void AddScene(string name, string view)
		{
			s_scenes[name] = delegate { View.Build(view, name, false); };
		}

		/// <summary>As above, running before first (the host's part of a start straight into the scene), which returns false where the start goes to another scene first: the view is not built then.</summary>
		public static void AddScene(string name, Func<bool> before, string view)
		{
			s_scenes[name] = delegate { if (before()) View.Build(view, name, false); };
		}

		public static bool HasScene(string name)
		{
			return s_scenes.ContainsKey(name);
		}

		/// <summary>Loads a scene at once: destroys every object not kept by DontDestroyOnLoad, builds the scene.</summary>
		public static void LoadScene(string name)
		{
			if (!s_scenes.ContainsKey(name))
				throw new InvalidOperationException("Scene '" + name + "' is not in the host's scene table (host/Scenes.cs)");
			foreach (GameObject go in new List<GameObject>(s_objects))
				if (go.transform.m_parent == null && !go.m_keep)
					DestroyNow(go);
			Application.s_loadedLevelName = name;
			s_scenes[name]();
		}

		internal static void RequestLoad(string name)
		{
			if (!s_scenes.ContainsKey(name))
				throw new InvalidOperationException("Scene '" + name + "' is not in the host's scene table (host/Scenes.cs)");
			s_pendingLevel = name;
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
				Frame();
		}

		/// <summary>One frame in Unity's order.</summary>
		public static void Frame()
		{
			Time.BeginFrame(FrameTime);
			RunStarts();
			s_fixedAccumulator += Time.deltaTime;
			// Unity caps how much time one frame can feed the fixed steps (Time.maximumDeltaTime).
			// Here every whole step owed runs, however many there are.
			while (Time.fixedDeltaTime > 0f && s_fixedAccumulator >= Time.fixedDeltaTime)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.s_inFixedStep = true;
				foreach (MonoBehaviour mb in LiveBehaviours())
					if (mb.m_started)
						Call(mb, "FixedUpdate");
				if (FixedStep != null)
					Guard(FixedStep);
				Time.s_inFixedStep = false;
			}
			RunStarts();
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.m_started)
					Call(mb, "Update");
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.m_started)
					Call(mb, "LateUpdate");
			EndOfFrame();
		}

		/// <summary>Sends OnApplicationQuit to every script, as Unity does when the game ends.</summary>
		public static void Quit()
		{
			foreach (GameObject go in new List<GameObject>(s_objects))
				if (!go.m_destroyed)
					SendMessage(go, "OnApplicationQuit", null, false, SendMessageOptions.DontRequireReceiver);
		}

		// ---- input, fed by the host before a frame -----------------------------------------

		public static void PressKey(KeyCode key, bool down)
		{
			Input.Key(key, down);
		}

		public static void Touch(float x, float y, TouchPhase phase)
		{
			Input.SetTouch(x, y, phase);
		}

		public static void Tilt(float x, float y, float z)
		{
			Input.SetAcceleration(new Vector3(x, y, z));
		}

		// ---- objects -------------------------------------------------------------------------

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed)
					yield return go;
		}

		private static bool IsLive(GameObject go)
		{
			return !go.m_isAsset && !go.m_destroyed && go.activeInHierarchy;
		}

		private static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
				if (IsLive(go))
					foreach (Component c in go.m_components)
						if (c is MonoBehaviour && ((MonoBehaviour)c).m_enabled)
							list.Add((MonoBehaviour)c);
			return list;
		}

		internal static GameObject FindGameObject(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1])
					continue;
				// A path "A/B" must match the object's last names upwards.
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 1; i >= 0; i--)
				{
					if (t == null || t.gameObject.name != parts[i])
					{
						match = false;
						break;
					}
					t = t.m_parent;
				}
				if (match && (!name.StartsWith("/") || t == null))
					return go;
			}
			return null;
		}

		internal static Object[] FindAll(Type type, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!IsLive(go))
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c))
						found.Add(c);
				if (firstOnly && found.Count > 0)
					break;
			}
			return found.ToArray();
		}

		internal static List<Component> ComponentsInChildren(GameObject go, Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(go.transform, type, includeInactive, found);
			return found;
		}

		private static void Collect(Transform t, Type type, bool includeInactive, List<Component> found)
		{
			GameObject go = t.gameObject;
			if (go.m_destroyed || (!includeInactive && !go.m_isAsset && !go.activeInHierarchy))
				return;
			foreach (Component c in go.m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					found.Add(c);
			foreach (Transform child in t.m_children.ToArray())
				Collect(child, type, includeInactive, found);
		}

		private static void Subtree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform child in t.m_children)
				Subtree(child, list);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform))
				return go.transform;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && go.GetComponent(req.m_Type0) == null)
					AddComponent(go, req.m_Type0);
			Component c = (Component)Create(type);
			c.m_gameObject = go;
			go.m_components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && IsLive(go))
				Wake(mb);
			return c;
		}

		internal static object Create(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null)
				return ctor.Invoke(null);
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		// Awake (once) and OnEnable, as Unity runs them together for each script.
		private static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Call(mb, "Awake");
			}
			if (mb.m_enabled && !mb.m_enableCalled && !mb.m_destroyed && IsLive(mb.gameObject))
			{
				mb.m_enableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		private static void Sleep(MonoBehaviour mb)
		{
			if (mb.m_enableCalled)
			{
				mb.m_enableCalled = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.m_enabled == value)
				return;
			b.m_enabled = value;
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || b.m_gameObject == null || !IsLive(b.m_gameObject))
				return;
			if (value)
				Wake(mb);
			else
				Sleep(mb);
		}

		internal static void SetActive(GameObject go, bool value, bool recursive)
		{
			List<GameObject> tree = new List<GameObject>();
			Subtree(go.transform, tree);
			bool[] was = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++)
				was[i] = IsLive(tree[i]);
			go.m_activeSelf = value;
			if (recursive)
				foreach (GameObject g in tree)
					g.m_activeSelf = value;
			Refresh(tree, was);
		}

		private static void Refresh(List<GameObject> tree, bool[] was)
		{
			for (int i = 0; i < tree.Count; i++)
			{
				bool now = IsLive(tree[i]);
				if (now == was[i])
					continue;
				foreach (Component c in tree[i].m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_destroyed)
						continue;
					if (now)
						Wake(mb);
					else
						Sleep(mb);
				}
			}
		}

		internal static void SetParent(Transform t, Transform parent)
		{
			List<GameObject> tree = new List<GameObject>();
			Subtree(t, tree);
			bool[] was = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++)
				was[i] = IsLive(tree[i]);
			Vector3 position = t.position;
			Quaternion rotation = t.rotation;
			Vector3 scale = t.lossyScale;
			if (t.m_parent != null)
				t.m_parent.m_children.Remove(t);
			t.m_parent = parent;
			if (parent != null)
				parent.m_children.Add(t);
			t.position = position;
			t.rotation = rotation;
			Vector3 ps = parent != null ? parent.lossyScale : new Vector3(1f, 1f, 1f);
			t.localScale = new Vector3(ps.x != 0f ? scale.x / ps.x : 0f, ps.y != 0f ? scale.y / ps.y : 0f, ps.z != 0f ? scale.z / ps.z : 0f);
			Refresh(tree, was);
		}

		internal static void Keep(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.transform.root.gameObject.m_keep = true;
		}

		// ---- destruction ---------------------------------------------------------------------

		internal static void Destroy(Object obj, float delay)
		{
			if ((object)obj == null)
				return;
			if (delay > 0f)
				s_destroyLater.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			else
				s_destroyNow.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_children.ToArray())
					DestroyNow(child.gameObject);
				bool live = IsLive(go);
				foreach (Component c in go.m_components.ToArray())
					DestroyComponent(c, live);
				if (go.transform.m_parent != null)
					go.transform.m_parent.m_children.Remove(go.transform);
				go.transform.m_parent = null;
				go.m_destroyed = true;
				s_objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				// Unity logs this as an error and carries on. Here it throws, and a throw from
				// EndOfFrame leaves Frame with the rest of the destroy queue undone.
				if (comp is Transform)
					throw new InvalidOperationException("Can't destroy Transform component of '" + comp.name + "'");
				DestroyComponent(comp, comp.m_gameObject != null && IsLive(comp.m_gameObject));
				if (comp.m_gameObject != null)
					comp.m_gameObject.m_components.Remove(comp);
				return;
			}
			obj.m_destroyed = true;
		}

		private static void DestroyComponent(Component c, bool live)
		{
			if (c.m_destroyed)
				return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (live)
					Sleep(mb);
				if (mb.m_awoken)
					Call(mb, "OnDestroy");
			}
			c.m_destroyed = true;
		}

		private static void EndOfFrame()
		{
			for (int i = 0; i < s_destroyLater.Count; i++)
			{
				if (s_destroyLater[i].Value <= Time.time)
				{
					s_destroyNow.Add(s_destroyLater[i].Key);
					s_destroyLater.RemoveAt(i--);
				}
			}
			while (s_destroyNow.Count > 0)
			{
				Object obj = s_destroyNow[0];
				s_destroyNow.RemoveAt(0);
				DestroyNow(obj);
			}
			if (s_pendingLevel != null)
			{
				string level = s_pendingLevel;
				s_pendingLevel = null;
				LoadScene(level);
			}
			Input.EndFrame();
		}

		// ---- instantiation -------------------------------------------------------------------

		internal static Object Clone(Object original)
		{
			if ((object)original == null || original.m_destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component)
				source = ((Component)original).gameObject;
			if (source == null)
				return (Object)CloneAsset(original);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source.transform, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			Materialize(copy);
			return map[original];
		}

		// Puts a built tree (a copy of a prefab, or a scene's objects) into play: Awake and OnEnable.
		internal static void Materialize(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			Subtree(root.transform, tree);
			foreach (GameObject g in tree)
			{
				g.m_isAsset = false;
				Register(g);
			}
			foreach (GameObject g in tree)
				if (IsLive(g))
					foreach (Component c in g.m_components.ToArray())
						if (c is MonoBehaviour && !c.m_destroyed)
							Wake((MonoBehaviour)c);
		}

		private static GameObject CopyTree(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject from = source.gameObject;
			GameObject to = new GameObject(from.name, true);
			to.tag = from.tag;
			to.layer = from.layer;
			to.m_activeSelf = from.m_activeSelf;
			to.transform.localPosition = source.localPosition;
			to.transform.localRotation = source.localRotation;
			to.transform.localScale = source.localScale;
			if (parent != null)
			{
				to.transform.m_parent = parent;
				parent.m_children.Add(to.transform);
			}
			map[from] = to;
			map[source] = to.transform;
			foreach (Component c in from.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				Component cc = (Component)Create(c.GetType());
				cc.m_gameObject = to;
				to.m_components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.m_children)
				CopyTree(child, to.transform, map);
			return to;
		}

		// Copies what Unity would serialize: public and [SerializeField] fields, references into the
		// copied tree pointing at their copies.
		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0 && t.Assembly != typeof(Engine).Assembly)
						continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			Behaviour b = from as Behaviour;
			if (b != null)
				((Behaviour)to).m_enabled = b.m_enabled;
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				if (!copy.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			// Other references, plain serializable classes included, are shared between original
			// and clone. Unity serializes such classes by value, so its clone gets its own copy.
			return value;
		}

		private static object CloneAsset(Object original)
		{
			Object copy = (Object)Create(original.GetType());
			for (Type t = original.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly)
						f.SetValue(copy, f.GetValue(original));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// ---- lifecycle calls, messages, invokes, coroutines ---------------------------------

		private static void RunStarts()
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (mb.m_started || mb.m_destroyed || !mb.m_enabled || !IsLive(mb.gameObject))
					continue;
				mb.m_started = true;
				Call(mb, "Start");
			}
		}

		private static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_methods.TryGetValue(type, out byName))
				s_methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition)
						list.Add(m);
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		// Picks the method by argument count: with a value, a one-parameter method that takes it
		// (else a parameterless one); without, a parameterless one.
		private static MethodInfo Pick(Type type, string name, object value, bool hasValue)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0 && none == null)
					none = m;
				if (hasValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					return m;
			}
			return none;
		}

		private static bool Call(MonoBehaviour mb, string name)
		{
			return Call(mb, name, null, false);
		}

		private static bool Call(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo m = Pick(mb.GetType(), name, value, hasValue);
			if (m == null)
				return false;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { value } : null);
				if (result is IEnumerator)
					StartCoroutine(mb, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
			return true;
		}

		private static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		private static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// Messages go to the scripts of active objects only, enabled or not, as in Unity.
		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (!IsLive(go))
				return;
			if (!Deliver(go, name, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Report(new MissingMethodException("SendMessage " + name + " has no receiver!"));
		}

		internal static void BroadcastMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			List<GameObject> tree = new List<GameObject>();
			Subtree(go.transform, tree);
			bool received = false;
			foreach (GameObject g in tree)
				if (IsLive(g) && Deliver(g, name, value, hasValue))
					received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Report(new MissingMethodException("BroadcastMessage " + name + " has no receiver!"));
		}

		// Calls the method on each script of the object; true when one of them has it.
		private static bool Deliver(GameObject go, string name, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_destroyed && Call(mb, name, value, hasValue))
					received = true;
			}
			return received;
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
		{
			InvokeEntry e = new InvokeEntry();
			e.target = mb;
			e.method = method;
			e.time = Time.time + time;
			e.rate = rate;
			s_invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			s_invokes.RemoveAll(delegate(InvokeEntry e) { return e.target == (object)mb && (method == null || e.method == method); });
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(e))
					continue;
				if (e.target.m_destroyed)
				{
					s_invokes.Remove(e);
					continue;
				}
				if (e.time > Time.time)
					continue;
				if (e.rate > 0f)
					e.time += e.rate;
				else
					s_invokes.Remove(e);
				if (!Call(e.target, e.method))
					Report(new MissingMethodException("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called."));
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_owner = mb;
			co.m_routine = routine;
			if (mb.m_gameObject == null || !IsLive(mb.m_gameObject))
			{
				Report(new InvalidOperationException("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!"));
				co.m_done = true;
				return co;
			}
			Step(co);
			if (!co.m_done)
				s_coroutines.Add(co);
			return co;
		}

		private static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			if (!more)
			{
				co.m_done = true;
				return;
			}
			co.m_resumeFrame = Time.frameCount + 1;
			WaitForSeconds wait = co.m_routine.Current as WaitForSeconds;
			co.m_resumeTime = wait != null ? Time.time + wait.m_seconds : 0f;
		}

		private static bool Ready(Coroutine co)
		{
			object current = co.m_routine.Current;
			if (current is WaitForSeconds)
				return Time.time >= co.m_resumeTime;
			if (current is AsyncOperation)
				return ((AsyncOperation)current).isDone;
			if (current is WWW)
				return ((WWW)current).isDone;
			if (current is Coroutine)
				return ((Coroutine)current).m_done;
			// Every other yield, WaitForFixedUpdate and WaitForEndOfFrame included, resumes in the
			// next frame's coroutine pass. Unity resumes those after a fixed step or at the end of
			// the frame.
			return Time.frameCount >= co.m_resumeFrame;
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_owner.m_destroyed || !IsLive(co.m_owner.m_gameObject))
				{
					s_coroutines.Remove(co);
					continue;
				}
				if (!Ready(co))
					continue;
				Step(co);
				if (co.m_done)
					s_coroutines.Remove(co);
			}
		}
	}
}
