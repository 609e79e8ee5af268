// Stand-in for the Unity engine (UnityEngine): the runtime that Unity's player provides.
// Object life cycle (Awake, Start, Update, coroutines, LateUpdate, OnGUI, OnDestroy), Instantiate,
// Destroy, scenes and Resources. The host program (stubs/Player) registers scenes and resources
// and runs the frames through the public members of Engine; the game's scripts never call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Seconds of game time in one frame.</summary>
		public static float Step = 1f / 60f;
		/// <summary>Where Debug.Log, opened URLs and started sounds are written, one line each.</summary>
		public static Action<string> Output = Console.WriteLine;
		/// <summary>The file that PlayerPrefs reads and writes.</summary>
		public static string PlayerPrefsPath = "playerprefs.txt";
		/// <summary>The loaded scene's name.</summary>
		public static string SceneName { get; private set; }

		internal static int sAssetDepth;
		internal static readonly List<GameObject> sRoots = new List<GameObject>();
		static readonly List<Component> sComponents = new List<Component>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<Object> sToDestroy = new List<Object>();
		static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<string, Object>> sResourceMakers = new Dictionary<string, Func<string, Object>>();
		static readonly Dictionary<string, Object> sResources = new Dictionary<string, Object>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> sMessages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static readonly List<KeyValuePair<FieldInfo, object>> sStatics = new List<KeyValuePair<FieldInfo, object>>();
		internal static string sPendingScene;
		static bool sLoading;
		internal static double sTime;

		// ---------------------------------------------------------------- host side

		/// <summary>A fresh player: every object gone, time at zero, random numbers seeded, and the
		/// static fields of the given assemblies back at their first values (as Unity's domain reload).</summary>
		public static void Reset(int seed, params Assembly[] gameAssemblies)
		{
			foreach (GameObject go in sRoots.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			sRoots.Clear(); sComponents.Clear(); sCoroutines.Clear(); sToDestroy.Clear(); sResources.Clear();
			sPendingScene = null; SceneName = null; sTime = 0; Time.frameCount = 0; Time.deltaTime = 0;
			Random.sRand = new System.Random(seed);
			Input.Clear(); GUI.Clear();
			if (sStatics.Count == 0)
				foreach (Assembly a in gameAssemblies)
					foreach (Type t in a.GetTypes())
					{
						if (t.IsGenericTypeDefinition) continue;
						foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
							if (!f.IsLiteral && !f.IsInitOnly) sStatics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
					}
			foreach (var kv in sStatics) kv.Key.SetValue(null, kv.Value);
		}

		public static void RegisterScene(string name, Action build) { sScenes[name] = build; }

		/// <summary>Registers what Resources.Load returns for a path; a path ending in "/" covers every path below it.
		/// The maker runs once, on the first load, with asset mode on (its objects are prefabs, not scene objects).</summary>
		public static void RegisterResource(string path, Func<string, Object> make) { sResourceMakers[path] = make; }

		/// <summary>Builds prefabs: objects made inside get no life cycle until they are instantiated.</summary>
		public static T Asset<T>(Func<T> build)
		{
			sAssetDepth++;
			try { return build(); }
			finally { sAssetDepth--; }
		}

		/// <summary>Unloads the scene (all but DontDestroyOnLoad objects) and builds the named one.</summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!sScenes.TryGetValue(name, out build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
			foreach (GameObject go in sRoots.ToArray())
				if (go.transform.parent == null && !go.mKeep && !go.mDestroyed) DestroyNow(go);
			sLoading = true;
			try { build(); }
			finally { sLoading = false; }
			SceneName = name;
			foreach (GameObject go in sRoots.ToArray()) if (go.transform.parent == null) Awaken(go);
		}

		/// <summary>Runs one frame of Step seconds.</summary>
		public static void Frame()
		{
			Time.deltaTime = Step;
			sTime += Step;
			Time.frameCount++;
			foreach (MonoBehaviour mb in Scripts())
				if (!mb.mStarted && mb.enabled) { mb.mStarted = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in Scripts()) if (mb.mStarted && mb.enabled) Call(mb, "FixedUpdate");
			foreach (MonoBehaviour mb in Scripts()) if (mb.mStarted && mb.enabled) Call(mb, "Update");
			foreach (Coroutine co in sCoroutines.ToArray())
				if (!co.mDone && sTime + 1e-6 >= co.mResumeAt) Resume(co);
			sCoroutines.RemoveAll(co => co.mDone);
			foreach (Component c in sComponents.ToArray())
				if (c.Ticks && !c.mDestroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled))
					c.EngineTick(Step);
			foreach (MonoBehaviour mb in Scripts()) if (mb.mStarted && mb.enabled) Call(mb, "LateUpdate");
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in Scripts()) if (mb.mStarted && mb.enabled) Call(mb, "OnGUI");
			GUI.EndFrame();
			Input.Clear();
			foreach (Object o in sToDestroy.ToArray()) DestroyNow(o);
			sToDestroy.Clear();
			if (sPendingScene != null) { string s = sPendingScene; sPendingScene = null; LoadScene(s); }
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / Step);
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Input for the next frame: any key down; a mouse button pressed at a screen point;
		/// the IMGUI button or toggle whose caption starts with the given text clicked.</summary>
		public static void PressAnyKey() { Input.sAnyKeyDown = true; }
		public static void PressMouse(int button, Vector3 screenPoint) { Input.sMouseDown[button] = true; Input.mousePosition = screenPoint; }
		public static void ClickGUI(string caption) { GUI.sClick = caption; }
		/// <summary>The IMGUI captions drawn in the last frame.</summary>
		public static IList<string> GUICaptions { get { return GUI.sLastDrawn; } }

		/// <summary>Every live object in creation order, active or not.</summary>
		public static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in sRoots.ToArray()) if (!go.mDestroyed) yield return go;
		}

		// ---------------------------------------------------------------- life cycle

		static IEnumerable<MonoBehaviour> Scripts()
		{
			foreach (Component c in sComponents.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb != null && !mb.mDestroyed && mb.mAwoken && mb.gameObject.activeInHierarchy) yield return mb;
			}
		}

		internal static Component NewComponent(Type type, GameObject go)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			InitSerialized(c);
			c.mGameObject = go;
			go.mComponents.Add(c);
			if (!go.mIsAsset) sComponents.Add(c);
			return c;
		}

		/// <summary>Calls Awake on the not yet awoken scripts of an active live object and its active children.</summary>
		internal static void Awaken(GameObject go)
		{
			if (go.mIsAsset || sLoading || !go.activeInHierarchy) return;
			foreach (Component c in go.mComponents.ToArray())
			{
				if (c.mAwoken || c.mDestroyed) continue;
				c.mAwoken = true;
				if (c is MonoBehaviour) Call((MonoBehaviour)c, "Awake");
				else c.EngineAwake();
			}
			foreach (Transform child in go.transform.mChildren.ToArray()) Awaken(child.gameObject);
		}

		static void Call(MonoBehaviour mb, string message)
		{
			if (mb.mDestroyed) return;
			if (mb.mCalls == null) mb.mCalls = new Dictionary<string, Action>();
			Action call;
			if (!mb.mCalls.TryGetValue(message, out call))
			{
				MethodInfo m = FindMessage(mb.GetType(), message, false);
				if (m != null && m.ReturnType == typeof(void)) call = (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
				else if (m != null) call = () => { var r = m.Invoke(mb, null) as IEnumerator; if (r != null) StartCoroutine(mb, r, message); };
				mb.mCalls[message] = call;
			}
			if (call == null) return;
			try { call(); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (Exception e) { LogException(e); }
		}

		/// <summary>A message method as Unity finds it: declared on the script's class or a base class, public or not.</summary>
		internal static MethodInfo FindMessage(Type type, string name, bool withArgument)
		{
			var key = new KeyValuePair<Type, string>(type, withArgument ? name + "/1" : name);
			MethodInfo found;
			if (sMessages.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					int n = m.GetParameters().Length;
					if (n == (withArgument ? 1 : 0)) { found = m; break; }
					if (withArgument && n == 0 && found == null) found = m;
				}
			sMessages[key] = found;
			return found;
		}

		internal static void LogException(Exception e)
		{
			var frames = new List<string>();
			foreach (string line in (e.StackTrace ?? string.Empty).Split('\n'))
				if (line.Contains(" in ") && frames.Count < 4) frames.Add(line.TrimEnd());
			Output("[exception] " + e.GetType().Name + ": " + e.Message + (frames.Count > 0 ? "\n" + string.Join("\n", frames) : ""));
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var co = new Coroutine { mOwner = owner, mRoutine = routine, mName = name };
			sCoroutines.Add(co);
			Resume(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			bool more;
			try { more = co.mRoutine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more) { co.mDone = true; return; }
			var wait = co.mRoutine.Current as WaitForSeconds;
			// WaitForSeconds starts waiting at the end of the current frame (as Unity documents it)
			co.mResumeAt = sTime + (wait != null ? Step + wait.mSeconds : Step * 0.5f);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in sCoroutines)
				if (co.mOwner == (object)owner && (name == null || co.mName == name)) co.mDone = true;
		}

		internal static void StopCoroutinesUnder(GameObject go)
		{
			foreach (Coroutine co in sCoroutines)
				for (Transform t = co.mOwner.transform; t != null; t = t.parent)
					if (t.gameObject == (object)go) { co.mDone = true; break; }
		}

		// ---------------------------------------------------------------- destroy

		internal static void Destroy(Object o)
		{
			if (ReferenceEquals(o, null) || o.mDestroyed || o.mDestroyPending) return;
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			if (go.mIsAsset) return;
			o.mDestroyPending = true;
			sToDestroy.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o.mDestroyed) return;
			var go = o as GameObject;
			if (go == null) { DestroyComponent((Component)o); ((Component)o).gameObject.mComponents.Remove((Component)o); return; }
			foreach (Transform child in go.transform.mChildren.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.mComponents.ToArray()) DestroyComponent(c);
			go.transform.SetParent(null, false);
			go.mDestroyed = true;
			sRoots.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.mDestroyed) return;
			var mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.mAwoken) Call(mb, "OnDestroy");
				StopCoroutines(mb, null);
			}
			c.mDestroyed = true;
			sComponents.Remove(c);
		}

		// ---------------------------------------------------------------- instantiate

		internal static Object Instantiate(Object original, Pose? pose)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(src, map);
			clone.name = src.name + "(Clone)";
			clone.transform.localPosition = pose.HasValue ? pose.Value.position : src.transform.position;
			clone.transform.localRotation = pose.HasValue ? pose.Value.rotation : src.transform.rotation;
			foreach (var kv in map)
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
			Awaken(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.mActiveSelf = src.mActiveSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.mComponents)
				if (!(c is Transform) && !c.mDestroyed) map[c] = NewComponent(c.GetType(), go);
			foreach (Transform child in src.transform.mChildren)
			{
				if (child.mDestroyed) continue;
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(go.transform, false);
				cc.transform.localPosition = child.localPosition;
				cc.transform.localRotation = child.localRotation;
			}
			return go;
		}

		static bool IsSerialized(FieldInfo f)
		{
			return (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField), false);
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string) && !(t.Namespace ?? "").StartsWith("System");
		}

		/// <summary>As Unity's serializer leaves them: no serialized string, array, list or [Serializable] class field is null.</summary>
		static void InitSerialized(object o)
		{
			for (Type t = o.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f) || f.GetValue(o) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(o, string.Empty);
					else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
					else if (IsSerializableClass(ft) && ft != o.GetType())
					{
						object v = Activator.CreateInstance(ft, true);
						InitSerialized(v);
						f.SetValue(o, v);
					}
				}
		}

		/// <summary>Copies what Unity serializes: public or [SerializeField] fields; references into the copied
		/// hierarchy are pointed at the copies; arrays, lists and [Serializable] classes are copied.</summary>
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (IsSerialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			var uo = v as Object;
			if (uo != null) { Object m; return map.TryGetValue(uo, out m) ? m : uo; }
			Type t = v.GetType();
			if (t.IsArray)
			{
				var a = (Array)v;
				var copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(CopyValue(e, map));
				return list;
			}
			if (IsSerializableClass(t))
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}

		// ---------------------------------------------------------------- resources

		internal static Object LoadResource(string path)
		{
			Object o;
			if (sResources.TryGetValue(path, out o)) return o;
			Func<string, Object> make;
			if (!sResourceMakers.TryGetValue(path, out make))
			{
				string best = null;
				foreach (string k in sResourceMakers.Keys)
					if (k.EndsWith("/") && path.StartsWith(k) && (best == null || k.Length > best.Length)) best = k;
				if (best == null) return null;
				make = sResourceMakers[best];
			}
			o = Asset(() => make(path));
			sResources[path] = o;
			return o;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)Engine.sTime; } }
		public static int frameCount { get; internal set; }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : class
		{
			Object o = Engine.LoadResource(path);
			if (o is T) return o as T;
			var go = o as GameObject;
			return go != null ? go.GetComponent<T>() : null;
		}
	}
}
