// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour.
// Only the members the game's scripts call. Life cycle, coroutines and the frame loop live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Component lookups, finds and messages here walk the in-memory lists directly, and some
	/// checks and callbacks that Unity performs are left out, as noted below.
	/// </summary>
	public class Object
	{
		internal bool mDestroyed;
		internal bool mDestroyPending;
		string mName = string.Empty;

		public virtual string name { get { return mName; } set { mName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { Engine.Destroy(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component).gameObject;
			go.transform.root.gameObject.mKeep = true;
		}
		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, new Pose(position, rotation));
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.mComponents)
						if (type.IsInstanceOfType(c) && !c.mDestroyed) list.Add(c);
			return list.ToArray();
		}
	}

	internal struct Pose
	{
		public Vector3 position; public Quaternion rotation;
		public Pose(Vector3 p, Quaternion r) { position = p; rotation = r; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mIsAsset;
		internal bool mKeep;
		/// <summary>
		/// Any string is taken as a tag here, unlike Unity, whose tag setter throws for a tag not
		/// defined in the Tag Manager.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			mIsAsset = Engine.sAssetDepth > 0;
			var t = new Transform();
			t.mGameObject = this;
			mComponents.Add(t);
			if (!mIsAsset) Engine.sRoots.Add(this);
		}

		public Transform transform { get { return (Transform)mComponents[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return mActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			mActiveSelf = value;
			if (value) Engine.Awaken(this);
			else Engine.StopCoroutinesUnder(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = Engine.NewComponent(type, this);
			Engine.Awaken(this);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
				if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public T GetComponentInChildren<T>() where T : class
		{
			var all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool includeInactive) where T : class
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.mComponents)
				if (c is T && !c.mDestroyed) list.Add(c as T);
			foreach (Transform child in go.transform.mChildren)
				Collect(child.gameObject, list, includeInactive);
		}

		public void SendMessage(string method) { SendMessage(method, null); }
		/// <summary>
		/// A message that no component answers is skipped silently here, unlike Unity, whose
		/// default RequireReceiver option logs an error.
		/// </summary>
		public void SendMessage(string method, object value)
		{
			foreach (Component c in mComponents.ToArray())
			{
				if (!(c is MonoBehaviour)) continue;
				var m = Engine.FindMessage(c.GetType(), method, value != null);
				if (m == null) continue;
				try { m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null); }
				catch (System.Reflection.TargetInvocationException e) { Engine.LogException(e.InnerException); }
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (name.Contains("/") ? go.transform.Path() == name.TrimStart('/') || go.transform.Path().EndsWith("/" + name) : go.name == name)
					return go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			var all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// An undefined tag simply matches nothing here, giving an empty array (and null from
		/// FindGameObjectWithTag), unlike Unity, which throws a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go.activeInHierarchy && go.tag == tag) list.Add(go);
			return list.ToArray();
		}

		// Unity 4 shortcut properties
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Component : Object
	{
		internal GameObject mGameObject;
		internal bool mAwoken;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }

		public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
		public T GetComponent<T>() where T : class { return mGameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return mGameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string method, object value) { mGameObject.SendMessage(method, value); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>Per-frame work of engine components (animation, particles, tweens); called after the coroutines.</summary>
		internal virtual void EngineTick(float dt) { }
		internal virtual void EngineAwake() { }
		internal virtual bool Ticks { get { return false; } }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		/// <summary>
		/// Setting this only stores the flag; Unity also calls OnEnable or OnDisable on an active
		/// object.
		/// </summary>
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mStarted;
		internal Dictionary<string, System.Action> mCalls;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMessage(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(this, value != null ? new[] { value } : null); }
			catch (System.Reflection.TargetInvocationException e) { Engine.LogException(e.InnerException); return null; }
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal string mName;
		internal double mResumeAt;
		internal bool mDone;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}
}
