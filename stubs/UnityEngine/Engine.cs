/*
 * Stands in for the Unity player loop (UnityEngine): the scene's objects, Awake/OnEnable/Start,
 * the frame (FixedUpdate and physics, Update, animation, Invokes and coroutines, LateUpdate,
 * OnGUI, destroys, scene loads), messages found by name, Instantiate and scenes registered by
 * name. Engine's public members are for the host that drives frames; the game never calls them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool building;
		static string pendingLoad;
		static AsyncOperation pendingOp;

		/// <summary>What Debug wrote, and exceptions thrown by scripts; the host prints and clears it.</summary>
		public static readonly List<string> Log = new List<string>();
		public static string LoadedScene { get; private set; }

		public static void AddScene(string name, Action build)
		{
			sceneNames.Add(name);
			builders[name] = build;
		}

		/// <summary>Loads a scene at once (the start), as the end of a frame would.</summary>
		public static void LoadScene(string name)
		{
			RequestLoad(name);
			DoLoad();
		}

		/// <summary>Takes an object out of the scene: a prefab asset, copied by Instantiate.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (GameObject g in go.Tree(true).ToList()) {
				objects.Remove(g);
				g.asset = true;
			}
			return go;
		}

		/// <summary>Destroys every object, kept ones too, and clears time and input (between tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList())
				DestroyNow(go);
			objects.Clear();
			destroys.Clear();
			invokes.Clear();
			coroutines.Clear();
			pendingLoad = null;
			Log.Clear();
			AudioSource.Heard.Clear();
			Time.Reset();
			Input.EndFrame();
			Input.Reset();
			Screen.Reset();
			Physics.Reset();
		}

		public static void Frame()
		{
			Time.Advance();
			foreach (MonoBehaviour mb in Live())
				if (!mb.started && Runs(mb)) {
					mb.started = true;
					Call(mb, "Start");
				}
			if (Time.timeScale > 0) {
				// FixedUpdate and the physics step run exactly once per frame with the frame's
				// deltaTime, while Unity runs them zero or more times per frame at fixedDeltaTime.
				ForStarted("FixedUpdate");
				Physics.Step(Time.deltaTime);
			}
			ForStarted("Update");
			foreach (Animation a in ActiveObjects().SelectMany(go => go.GetComponents<Animation>()))
				a.Advance(Time.deltaTime);
			RunInvokes();
			RunCoroutines();
			ForStarted("LateUpdate");
			// A tap is handled by an event pass; the repaint pass after it is what GUI.Drawn holds.
			for (int pass = GUI.tap != null ? 2 : 1; pass > 0; pass--) {
				GUI.BeginFrame();
				foreach (MonoBehaviour mb in Live())
					if (Runs(mb) && FindMethod(mb.GetType(), "OnGUI", false) != null) {
						GUI.ResetState();
						Call(mb, "OnGUI");
					}
				GUI.tap = null;
			}
			GUI.EndFrame();
			foreach (var d in destroys.Where(d => d.Value <= Time.time).ToList()) {
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingLoad != null)
				DoLoad();
			Input.EndFrame();
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.go.activeInHierarchy && !mb.go.asset; }

		static List<MonoBehaviour> Live() { return ActiveObjects().SelectMany(go => go.GetComponents<MonoBehaviour>()).ToList(); }

		static void ForStarted(string message)
		{
			foreach (MonoBehaviour mb in Live())
				if (mb.started && Runs(mb))
					Call(mb, message);
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static List<GameObject> ActiveObjects() { return objects.Where(go => !go.destroyed && go.activeInHierarchy).ToList(); }

		internal static bool PathEndsWith(Transform t, string[] path)
		{
			for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.name != path[i])
					return false;
			return true;
		}

		// Lifecycle

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(req.m_Type0) == null)
					AddComponent(go, req.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			if (c is MonoBehaviour)
				FillSerializedDefaults(c);
			go.Attach(c);
			if (c is MonoBehaviour && !building && !go.asset && go.activeInHierarchy)
				Awake((MonoBehaviour)c);
			return c;
		}

		// As the inspector does: serialized strings, arrays and plain serializable classes are never null.
		static void FillSerializedDefaults(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (Serialized(f) && f.GetValue(c) == null) {
					Type t = f.FieldType;
					if (t == typeof(string))
						f.SetValue(c, "");
					else if (t.IsArray)
						f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
					else if (t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t))
						f.SetValue(c, Activator.CreateInstance(t));
				}
		}

		/// <summary>
		/// Only public fields count as serialized here, so private fields marked SerializeField are
		/// neither defaulted nor copied by Instantiate, unlike Unity, which serializes them.
		/// </summary>
		static bool Serialized(FieldInfo f) { return f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly; }

		static void Awake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy)
				Call(mb, "OnEnable");
		}

		static void WakeAll(IEnumerable<GameObject> gos)
		{
			foreach (GameObject go in gos.ToList())
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
					if (!mb.awoken && !go.destroyed && go.activeInHierarchy)
						Awake(mb);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.active == value)
				return;
			bool was = go.activeInHierarchy;
			go.active = value;
			if (building || go.asset || was == go.activeInHierarchy)
				return;
			foreach (GameObject g in go.Tree(true).ToList()) {
				if (!ActiveBelow(g, go))
					continue;
				foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>()) {
					if (value && !mb.awoken)
						Awake(mb);
					else if (mb.awoken && mb.enabled)
						Call(mb, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		static bool ActiveBelow(GameObject g, GameObject root)
		{
			for (; g != root; g = g.transform.parent.gameObject)
				if (!g.active)
					return false;
			return true;
		}

		internal static void EnabledChanged(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb != null && mb.awoken && !building && mb.go.activeInHierarchy)
				Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
		}

		internal static void Keep(Object obj)
		{
			var go = obj as GameObject ?? ((Component)obj).gameObject;
			go.kept = true;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null))
				destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			var go = obj as GameObject;
			if (go == null) {
				var c = (Component)obj;
				// Destroying a Transform is silently ignored here, while Unity refuses it and logs
				// an error telling the caller to destroy the game object instead.
				if (c is Transform) return;
				c.go.components.Remove(c);
				Teardown(c);
				return;
			}
			List<GameObject> tree = go.Tree(true).ToList();
			var active = tree.Where(g => g.activeInHierarchy).ToList();
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			foreach (GameObject g in tree)
				objects.Remove(g);
			foreach (GameObject g in tree) {
				foreach (Component c in g.components.ToList()) {
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && ((MonoBehaviour)c).enabled && active.Contains(g))
						Call(c, "OnDisable");
					Teardown(c);
				}
				g.destroyed = true;
			}
		}

		static void Teardown(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb != null && mb.awoken)
				Call(mb, "OnDestroy");
			c.destroyed = true;
		}

		// Messages

		internal static void Send(GameObject go, string name, object arg, bool withArg)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				Call(mb, name, arg, withArg);
		}

		static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			string key = type.FullName + ":" + name + ":" + withArg;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType) {
				var all = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name).ToList();
				found = (withArg ? all.FirstOrDefault(m => m.GetParameters().Length == 1) : null) ?? all.FirstOrDefault(m => m.GetParameters().Length == 0);
			}
			return methods[key] = found;
		}

		internal static void Call(Component c, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = FindMethod(c.GetType(), name, withArg);
			if (m == null)
				return;
			try {
				object result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (result is IEnumerator)
					StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				Log.Add("Exception: " + e.InnerException);
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float time)
		{
			invokes.Add(Tuple.Create(mb, name, Time.time + time));
		}

		static void RunInvokes()
		{
			foreach (var inv in invokes.Where(i => i.Item3 <= Time.time).ToList()) {
				invokes.Remove(inv);
				if (!inv.Item1.destroyed)
					Call(inv.Item1, inv.Item2);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void RunCoroutines()
		{
			// A coroutine resumes on the next frame after yielding any value other than an
			// IEnumerator or an unfinished AsyncOperation, so a wait object such as WaitForSeconds
			// lasts only one frame here, unlike Unity, which waits the stated time.
			foreach (Coroutine co in coroutines.ToList()) {
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy)
					coroutines.Remove(co);
				else if (!(co.waitingFor is AsyncOperation) || ((AsyncOperation)co.waitingFor).isDone)
					Step(co);
			}
		}

		static void Step(Coroutine co)
		{
			co.waitingFor = null;
			IEnumerator top = co.stack.Peek();
			bool more;
			try {
				more = top.MoveNext();
			} catch (Exception e) {
				Log.Add("Exception: " + e);
				more = false;
				co.stack.Clear();
			}
			if (!more) {
				if (co.stack.Count > 0) co.stack.Pop();
				if (co.stack.Count == 0) coroutines.Remove(co);
			} else if (top.Current is IEnumerator) {
				co.stack.Push((IEnumerator)top.Current);
			} else {
				co.waitingFor = top.Current;
			}
		}

		// Scenes

		internal static int LoadedLevel { get { return sceneNames.IndexOf(LoadedScene); } }
		internal static string SceneName(int index) { return sceneNames[index]; }

		internal static AsyncOperation RequestLoad(string name)
		{
			if (!builders.ContainsKey(name))
				throw new ArgumentException("Scene '" + name + "' is not registered");
			pendingLoad = name;
			return pendingOp = new AsyncOperation();
		}

		static void DoLoad()
		{
			string name = pendingLoad;
			AsyncOperation op = pendingOp;
			pendingLoad = null;
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.kept).ToList())
				DestroyNow(go);
			LoadedScene = name;
			building = true;
			try {
				builders[name]();
			} finally {
				building = false;
			}
			WakeAll(objects);
			op.isDone = true;
		}

		// Instantiate: a live deep copy; references inside the copy point at the copy.

		internal static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = src.transform.position;
			copy.transform.localRotation = src.transform.rotation;
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
				CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (!building)
				WakeAll(copy.Tree(false));
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name) { layer = src.layer, tag = src.tag, active = src.active };
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			if (parent != null) {
				dst.transform.mParent = parent;
				parent.children.Add(dst.transform);
			}
			foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed)) {
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = copy;
				dst.Attach(copy);
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, dst.transform, map);
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType) {
				if (t == typeof(MonoBehaviour))
					continue;
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engine ? !f.IsInitOnly : Serialized(f))
						f.SetValue(dst, Remap(f.GetValue(src), map));
			}
			dst.AfterCopy();
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (value is Object && map.TryGetValue((Object)value, out mapped))
				return mapped;
			var array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) {
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}

	public sealed class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}
}
