// Stand-in for the engine's runtime (Unity is not available here): the live objects, the messages
// sent to scripts (Awake, Start, Update...), coroutines, Destroy, scene loading and Resources. The host
// program registers scene and prefab builders here and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int resumeFrame;
		internal float resumeTime = float.NegativeInfinity;
		internal Coroutine waitFor;
	}

	public static class EngineHost
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Component> tickers = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();
		static int buildDepth;
		static int assetDepth;

		public static bool LogEnabled;
		public static bool QuitRequested;
		public static string LoadedLevelName = "";
		public static readonly List<string> LoadedScenes = new List<string>();
		public static int ExceptionCount;
		public static readonly List<string> OpenedUrls = new List<string>();
		public static Action<string> Output = Console.WriteLine;

		internal static bool BuildingAsset { get { return assetDepth > 0; } }

		// ---------------- registration by the host ----------------
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }

		// Forgets every object, coroutine and cached asset, and resets time and input (tests start here).
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); tickers.Clear(); coroutines.Clear();
			pendingDestroys.Clear(); pendingLoads.Clear(); assets.Clear(); OpenedUrls.Clear();
			QuitRequested = false; LoadedLevelName = ""; LoadedScenes.Clear(); ExceptionCount = 0;
			// Random is reseeded to a fixed value on reset, so runs repeat exactly; Unity seeds it
			// differently on each start.
			Time.Reset(); Input.SetFrame(null, null, null); GUI.Reset(); Random.seed = 12345;
		}

		public static void LoadFirstScene(string name) { LoadNow(name, false); }

		// ---------------- the frame ----------------
		public static void Frame()
		{
			Time.Advance();
			RunStarts();
			// A behaviour that becomes active during the Update pass gets its first Update next frame.
			foreach (MonoBehaviour b in behaviours.FindAll(b => b.m_started && IsRunning(b)))
				if (IsRunning(b)) Call(b, "Update");
			StepCoroutines();
			// Rigidbodies move once per frame by deltaTime, after Update and the coroutines. Unity
			// steps physics in fixed time steps before Update, and this frame never calls
			// FixedUpdate.
			foreach (Component c in tickers.ToArray())
				if (!c.m_destroyed && c.gameObject.m_active) Tick(c);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.m_started && IsRunning(b)) Call(b, "LateUpdate");
			// A click (MouseUp) and a touch's start (MouseDown) are OnGUI passes of their own, before
			// the frame's repaint.
			foreach (EventType type in new EventType[] { EventType.MouseUp, EventType.MouseDown, EventType.Repaint })
			{
				if (type == EventType.MouseUp && !GUI.ClickPending) continue;
				if (type == EventType.MouseDown && !Input.GetMouseButtonDown(0)) continue;
				GUI.BeginFrame(type);
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (b.m_started && IsRunning(b)) { GUI.BeginScript(); Call(b, "OnGUI"); }
				GUI.EndFrame();
			}
			EndOfFrame();
		}

		static void Tick(Component c)
		{
			try
			{
				if (c is Animation) ((Animation)c).Step(Time.deltaTime);
				else if (c is AudioSource) ((AudioSource)c).Step(Time.unscaledDeltaTime);
				else if (c is Rigidbody) ((Rigidbody)c).Step(Time.deltaTime);
			}
			catch (Exception e) { Report(e, c.name + "." + c.GetType().Name); }
		}

		static bool IsRunning(MonoBehaviour b) { return !b.m_destroyed && b.enabled && b.gameObject.m_active; }

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
				{
					if (b.m_started || !b.m_awoken || !IsRunning(b)) continue;
					b.m_started = true;
					any = true;
					Call(b, "Start");
				}
				if (!any) break;
			}
		}

		static void EndOfFrame()
		{
			if (pendingDestroys.Count > 0)
			{
				List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
				foreach (KeyValuePair<Object, float> p in pendingDestroys) if (p.Value <= Time.time) due.Add(p);
				foreach (KeyValuePair<Object, float> p in due) { pendingDestroys.Remove(p); DestroyNow(p.Key); }
			}
			while (pendingLoads.Count > 0)
			{
				KeyValuePair<string, bool> load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				LoadNow(load.Key, load.Value);
			}
		}

		// ---------------- scenes ----------------
		internal static void RequestLoad(string name, bool additive)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			pendingLoads.Add(new KeyValuePair<string, bool>(name, additive));
		}

		static void LoadNow(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.m_destroyed && go.transform.parent == null && !go.m_keepOnLoad) DestroyNow(go);
				pendingDestroys.RemoveAll(p => p.Key == null);
				LoadedLevelName = name;
				LoadedScenes.Clear();
				Time.LevelLoaded();
			}
			int first = objects.Count;
			buildDepth++;
			try { build(); }
			finally { buildDepth--; }
			LoadedScenes.Add(name);
			Debug.Log("Loaded level " + name + (additive ? " (additive)" : ""));
			List<GameObject> created = objects.GetRange(first, objects.Count - first);
			foreach (GameObject go in created) if (go.m_active && !go.m_destroyed) Activate(go);
		}

		// ---------------- objects ----------------
		internal static void Register(GameObject go)
		{
			go.m_registered = true;
			objects.Add(go);
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.m_keepOnLoad = true;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform)) return go.transform;
			Component c = (Component)Activator.CreateInstance(type);
			c.m_gameObject = go;
			go.m_components.Add(c);
			Attach(c);
			if (go.m_registered && go.m_active && buildDepth == 0) ActivateComponent(c);
			return c;
		}

		static void Attach(Component c)
		{
			if (!c.gameObject.m_registered) return;
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			else if (c is Animation || c is AudioSource || c is Rigidbody) tickers.Add(c);
		}

		internal static void ActiveChanged(GameObject go)
		{
			if (!go.m_registered || go.m_destroyed) return;
			if (go.m_active)
			{
				if (buildDepth == 0) Activate(go);
			}
			else
			{
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.m_enableSent) { b.m_enableSent = false; Call(b, "OnDisable"); }
				}
				foreach (Coroutine co in coroutines) if (co.owner.gameObject == go) co.done = true;
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.gameObject.m_registered || !mb.m_awoken) return;
			if (b.enabled && mb.gameObject.m_active && !mb.m_enableSent) { mb.m_enableSent = true; Call(mb, "OnEnable"); }
			else if (!b.enabled && mb.m_enableSent) { mb.m_enableSent = false; Call(mb, "OnDisable"); }
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray()) ActivateComponent(c);
		}

		static void ActivateComponent(Component c)
		{
			if (c.m_destroyed || !c.gameObject.m_active) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) { c.OnEngineActivate(); return; }
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				Call(b, "Awake");
			}
			if (!b.m_destroyed && b.enabled && b.gameObject.m_active && !b.m_enableSent)
			{
				b.m_enableSent = true;
				Call(b, "OnEnable");
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToArray()) DestroyComponent(c);
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				go.transform.m_parent = null;
				go.m_destroyed = true;
				objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component"); return; }
				DestroyComponent(comp);
				comp.gameObject.m_components.Remove(comp);
				return;
			}
			obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_destroyed) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (b.m_enableSent) { b.m_enableSent = false; Call(b, "OnDisable"); }
				if (b.m_awoken) Call(b, "OnDestroy");
				foreach (Coroutine co in coroutines) if (co.owner == b) co.done = true;
				behaviours.Remove(b);
			}
			else
			{
				c.OnEngineDestroy();
				tickers.Remove(c);
			}
			c.m_destroyed = true;
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
				foreach (GameObject go in objects)
					if (go.m_active && !go.m_destroyed && go.transform.parent == null && go.name == parts[0])
					{
						Transform t = go.transform.Find(parts[1]);
						if (t != null && t.gameObject.m_active) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in objects) if (go.m_active && !go.m_destroyed && go.name == name) return go;
			return null;
		}

		internal static GameObject[] FindWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects) if (go.m_active && !go.m_destroyed && go.tag == tag) list.Add(go);
			return list.ToArray();
		}

		internal static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				foreach (GameObject go in objects) if (go.m_active && !go.m_destroyed) list.Add(go);
				return list.ToArray();
			}
			foreach (GameObject go in objects)
				if (go.m_active && !go.m_destroyed)
					foreach (Component c in go.m_components)
						if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		// Every live object of the scene, in creation order (for the host's screen listing and tests).
		public static IList<GameObject> AllObjects() { return objects.AsReadOnly(); }

		// ---------------- Instantiate ----------------
		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (ReferenceEquals(original, null) || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null) return original.CloneAsset();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> clones = new List<GameObject>();
			GameObject root = CloneTree(src, map, clones);
			foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
			{
				if (p.Key is MonoBehaviour) CopyScriptFields(p.Key, p.Value, map);
				else if (p.Value is Component) ((Component)p.Value).RemapReferences(map);
			}
			root.name = src.name + "(Clone)";
			if (place) { root.transform.localPosition = position; root.transform.localRotation = rotation; }
			else { root.transform.localPosition = src.transform.position; root.transform.localRotation = src.transform.rotation; }
			if (!BuildingAsset)
			{
				foreach (GameObject go in clones) { go.m_isAsset = false; Register(go); }
				foreach (GameObject go in clones) foreach (Component c in go.m_components) Attach(c);
				if (buildDepth == 0)
					foreach (GameObject go in clones) if (go.m_active && !go.m_destroyed) Activate(go);
			}
			object result;
			return map.TryGetValue(original, out result) ? (Object)result : root;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<GameObject> clones)
		{
			GameObject go = new GameObject(src.name, false);
			go.m_active = src.m_active;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			clones.Add(go);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy;
				if (c is MonoBehaviour)
				{
					copy = (Component)Activator.CreateInstance(c.GetType());
					((Behaviour)copy).enabled = ((Behaviour)c).enabled;
				}
				else copy = c.CloneComponent(map);
				copy.m_gameObject = go;
				copy.m_destroyed = false;
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_children)
			{
				GameObject cc = CloneTree(child.gameObject, map, clones);
				cc.transform.m_parent = go.transform;
				go.transform.m_children.Add(cc.transform);
			}
			return go;
		}

		// Copies what the engine would serialize: public fields and [SerializeField] ones.
		static void CopyScriptFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		internal static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (depth > 8) return v;
			if (t.IsArray)
			{
				System.Array a = (System.Array)v;
				System.Array copy = System.Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			// Arrays are copied element by element. Lists and other collections are shared with
			// the original, and so are [Serializable] classes inside a namespace and fields whose
			// class is not [Serializable]. Unity's Instantiate copies serialized lists and
			// namespaced [Serializable] classes, and leaves non-serialized class fields at the
			// clone's own defaults.
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace == null && !(v is IEnumerable))
			{
				object copy = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (!f.IsInitOnly) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}

		// ---------------- Resources ----------------
		internal static Object LoadResource(string path, Type type)
		{
			if (path == null) return null;
			Object cached;
			string key = path + "|" + (type == null ? "" : type.Name);
			if (assets.TryGetValue(key, out cached)) return cached;
			Object result;
			Func<GameObject> build;
			// A path with no prefab builder still gives a new placeholder texture, sound, font or
			// material named after the path, where Unity returns null when nothing is stored
			// there. Every result, null included, is cached per path and type.
			if (prefabBuilders.TryGetValue(path, out build))
			{
				assetDepth++;
				try { result = build(); }
				finally { assetDepth--; }
				if (result != null) result.name = path.Substring(path.LastIndexOf('/') + 1);
				if (type != null && result != null && !type.IsInstanceOfType(result)) result = null;
			}
			else if (type == typeof(AudioClip)) result = new AudioClip(path);
			else if (type == null || type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Object)) result = new Texture2D(path);
			else if (type == typeof(Font)) result = new Font(path);
			else if (type == typeof(Material)) result = new Material(path);
			else result = null;
			assets[key] = result;
			return result;
		}

		// ---------------- messages ----------------
		internal static MethodInfo FindMessage(Type type, string name, bool withArgument)
		{
			string key = type.FullName + "." + name + (withArgument ? "/1" : "/0");
			MethodInfo m;
			if (messageCache.TryGetValue(key, out m)) return m;
			m = null;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == (withArgument ? 1 : 0)) { m = mi; break; }
			messageCache[key] = m;
			return m;
		}

		static void Call(MonoBehaviour b, string message)
		{
			MethodInfo m = FindMessage(b.GetType(), message, false);
			if (m == null) return;
			try
			{
				object r = m.Invoke(b, null);
				if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
			}
			catch (TargetInvocationException e) { Report(e.InnerException, b.GetType().Name + "." + message); }
		}

		internal static bool SendMessage(GameObject go, string methodName, object value)
		{
			bool found = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_destroyed) continue;
				MethodInfo m = FindMessage(b.GetType(), methodName, true);
				object[] args = null;
				if (m != null) args = new object[] { value };
				else m = FindMessage(b.GetType(), methodName, false);
				if (m == null) continue;
				found = true;
				try
				{
					object r = m.Invoke(b, args);
					if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
				}
				catch (TargetInvocationException e) { Report(e.InnerException, b.GetType().Name + "." + methodName); }
			}
			return found;
		}

		internal static void CallAll(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) if (!b.m_destroyed) Call(b, message);
		}

		internal static void Report(Exception e, string where)
		{
			ExceptionCount++;
			Console.Error.WriteLine("Exception in " + where + ": " + e);
		}

		internal static Type FindType(string name)
		{
			Type t;
			if (typeCache.TryGetValue(name, out t)) return t;
			t = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type found = a.GetType(name, false);
				if (found == null && name.IndexOf('.') < 0)
				{
					try { foreach (Type x in a.GetTypes()) if (x.Name == name && typeof(Component).IsAssignableFrom(x)) { found = x; break; } }
					catch (ReflectionTypeLoadException) { }
				}
				if (found != null && typeof(Component).IsAssignableFrom(found)) { t = found; break; }
			}
			if (t != null) typeCache[name] = t;
			return t;
		}

		// ---------------- coroutines ----------------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			if (routine == null) { co.done = true; return co; }
			Resume(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Report(e, co.owner.GetType().Name + " coroutine"); more = false; }
			if (!more) { co.done = true; return; }
			object y = co.routine.Current;
			co.waitFor = null;
			co.resumeTime = float.NegativeInfinity;
			co.resumeFrame = Time.frameCount + 1;
			if (y is WaitForSeconds) co.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) co.waitFor = (Coroutine)y;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.m_destroyed || !co.owner.gameObject.m_active) { co.done = true; continue; }
				if (Time.frameCount < co.resumeFrame) continue;
				if (co.waitFor != null && !co.waitFor.done) continue;
				if (Time.time < co.resumeTime) continue;
				Resume(co);
			}
			coroutines.RemoveAll(c => c.done);
		}
	}
}
