// Stand-in for the Unity engine (UnityEngine): the built-in components and assets the scripts use.
// Only the members the game's scripts call. Nothing is drawn or heard: renderers, lights, particles and
// audio keep their values; the legacy Animation plays named clips of a given length in game time;
// particle systems and audio sources know how long they live; a started sound prints one line.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	/// <summary>A named clip with a length, and the curves set on it: a Transform's m_LocalScale or
	/// m_LocalPosition axis, or a float field or property of a component, on the object or a child by path.</summary>
	public class AnimationClip : Object
	{
		public float length;
		public float frameRate = 30f;
		public WrapMode wrapMode;
		internal readonly List<KeyValuePair<string[], AnimationCurve>> mCurves = new List<KeyValuePair<string[], AnimationCurve>>();
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			mCurves.Add(new KeyValuePair<string[], AnimationCurve>(new[] { relativePath, type.AssemblyQualifiedName, propertyName }, curve));
		}

		internal void Sample(GameObject root, float time)
		{
			foreach (var c in mCurves)
			{
				Transform t = c.Key[0].Length == 0 ? root.transform : root.transform.Find(c.Key[0]);
				Component target = t != null ? t.GetComponent(Type.GetType(c.Key[1])) : null;
				if (target == null) continue;
				float v = c.Value.Evaluate(time);
				string prop = c.Key[2];
				if (target is Transform && prop.StartsWith("m_Local"))
				{
					int axis = prop[prop.Length - 1] - 'x';
					Vector3 vec = prop.StartsWith("m_LocalScale") ? t.localScale : t.localPosition;
					vec[axis] = v;
					if (prop.StartsWith("m_LocalScale")) t.localScale = vec; else t.localPosition = vec;
					continue;
				}
				var f = target.GetType().GetField(prop);
				if (f != null) { f.SetValue(target, v); continue; }
				var p = target.GetType().GetProperty(prop);
				if (p != null) p.SetValue(target, v);
			}
		}
	}

	public class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public float time;
		public float speed = 1f;
		public float weight;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
	}

	/// <summary>The legacy animation component: states per clip, advanced by time x speed every frame.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] internal List<AnimationClip> mClips = new List<AnimationClip>();
		[SerializeField] internal AnimationClip mClip;
		public bool playAutomatically = true;
		Dictionary<string, AnimationState> mStates;

		public AnimationClip clip { get { return mClip; } set { mClip = value; } }

		public void AddClip(AnimationClip c, string newName)
		{
			mClips.Add(c);
			if (mStates != null) States()[newName] = new AnimationState { clip = c, name = newName, wrapMode = c.wrapMode };
			if (mClip == null) mClip = c;
		}

		Dictionary<string, AnimationState> States()
		{
			if (mStates == null)
			{
				mStates = new Dictionary<string, AnimationState>();
				foreach (AnimationClip c in mClips)
					mStates[c.name] = new AnimationState { clip = c, name = c.name, wrapMode = c.wrapMode };
			}
			return mStates;
		}

		public AnimationState this[string name]
		{
			get { AnimationState s; return States().TryGetValue(name, out s) ? s : null; }
		}
		public IEnumerator GetEnumerator() { return new List<AnimationState>(States().Values).GetEnumerator(); }

		public bool isPlaying
		{
			get { foreach (AnimationState s in States().Values) if (s.enabled) return true; return false; }
		}

		public bool Play() { return mClip != null && Play(mClip.name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null)
			{
				Debug.Log("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState o in States().Values) if (o != s) { o.enabled = false; o.time = 0; }
			s.enabled = true;
			s.weight = 1;
			return true;
		}
		/// <summary>
		/// Unlike Unity, which fades over fadeLength and applies the PlayMode, this stub ignores
		/// both and switches at once through Play, so the other states stop and rewind immediately.
		/// </summary>
		public bool CrossFade(string name, float fadeLength, PlayMode mode) { return Play(name); }
		/// <summary>
		/// Unlike Unity, which moves the weight toward targetWeight over fadeLength, this stub sets
		/// the weight at once and ignores fadeLength.
		/// </summary>
		public void Blend(string name, float targetWeight, float fadeLength)
		{
			AnimationState s = this[name];
			if (s == null) return;
			s.enabled = true;
			s.weight = targetWeight;
		}
		public void Stop() { foreach (AnimationState s in States().Values) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }

		internal override bool Ticks { get { return true; } }
		internal override void EngineAwake() { if (playAutomatically && mClip != null) Play(mClip.name); }
		internal override void EngineTick(float dt)
		{
			foreach (AnimationState s in States().Values)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode w = s.wrapMode == WrapMode.Default ? s.clip.wrapMode : s.wrapMode;
				bool ends = (w == WrapMode.Default || w == WrapMode.Once) && (s.time >= s.length || s.time < 0);
				// PingPong is not mirrored here: it falls to the clamp branch and holds the last
				// frame, unlike Unity, which plays back and forth. For ClampForever the state also
				// stays enabled at the end, because it is not counted in ends.
				float t = w == WrapMode.Loop && s.length > 0 ? ((s.time % s.length) + s.length) % s.length : Mathf.Clamp(s.time, 0, s.length);
				s.clip.Sample(gameObject, t);
				if (ends)
				{
					s.enabled = false;
					s.time = 0;
				}
			}
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>The state last asked for.</summary>
		public string State { get; private set; }
		/// <summary>
		/// Unlike Unity, which runs the state machine, this stub only records the name; nothing is
		/// sampled or advanced.
		/// </summary>
		public void Play(string stateName) { State = stateName; }
	}

	public class RenderTexture : Texture { }

	public class Texture : Object
	{
		public int width = 256, height = 256;
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
		Matrix4x4 mProjection;
		/// <summary>
		/// Unlike Unity, which builds the projection from fieldOfView, the clip planes and the
		/// aspect until one is assigned, this stub returns only what was last set, and an all-zero
		/// matrix before that.
		/// </summary>
		public Matrix4x4 projectionMatrix { get { return mProjection; } set { mProjection = value; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.LiveObjects())
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float PixelWidth { get { return (targetTexture != null ? targetTexture.width : Screen.width) * rect.width; } }
		float PixelHeight { get { return (targetTexture != null ? targetTexture.height : Screen.height) * rect.height; } }
		float HalfHeightAt(float depth)
		{
			return orthographic ? orthographicSize : depth * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float hh = HalfHeightAt(v.z), hw = hh * PixelWidth / PixelHeight;
			if (Mathf.Abs(hh) < 1e-6f) hh = hw = 1e-6f;
			return new Vector3((v.x / hw + 1) * 0.5f * PixelWidth, (v.y / hh + 1) * 0.5f * PixelHeight, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float hh = HalfHeightAt(s.z), hw = hh * PixelWidth / PixelHeight;
			var v = new Vector3((s.x / PixelWidth * 2 - 1) * hw, (s.y / PixelHeight * 2 - 1) * hh, s.z);
			return transform.position + transform.rotation * v;
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), transform.forward);
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1)) - transform.position);
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Unlike Unity, which returns null for a name it cannot find, this stub always returns a
		/// new Shader with that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	/// <summary>Named colour and texture-offset properties; a renderer's material is its own copy, as in Unity.</summary>
	public class Material : Object
	{
		Dictionary<string, Color> mColors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();
		public Shader shader;
		public Texture mainTexture;
		public int renderQueue = 2000;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; mainTexture = source.mainTexture; renderQueue = source.renderQueue;
			mColors = new Dictionary<string, Color>(source.mColors);
			mOffsets = new Dictionary<string, Vector2>(source.mOffsets);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		/// <summary>
		/// Unlike Unity, which asks the shader, this stub is true only for a name already given a
		/// colour or texture offset on this material.
		/// </summary>
		public bool HasProperty(string prop) { return mColors.ContainsKey(prop) || mOffsets.ContainsKey(prop); }
		public Color GetColor(string prop) { Color c; return mColors.TryGetValue(prop, out c) ? c : new Color(0, 0, 0, 0); }
		public void SetColor(string prop, Color c) { mColors[prop] = c; }
		public Vector2 GetTextureOffset(string prop) { Vector2 v; return mOffsets.TryGetValue(prop, out v) ? v : Vector2.zero; }
		public void SetTextureOffset(string prop, Vector2 v) { mOffsets[prop] = v; }
	}

	public class Renderer : Component
	{
		[SerializeField] internal bool mEnabled = true;
		[SerializeField] internal Material[] mMaterials = new Material[0];
		bool mOwnCopies;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public Material sharedMaterial
		{
			get { return mMaterials.Length > 0 ? mMaterials[0] : null; }
			set { mMaterials = new[] { value }; mOwnCopies = false; }
		}
		public Material[] materials
		{
			get
			{
				if (!mOwnCopies)
				{
					for (int i = 0; i < mMaterials.Length; i++) if (mMaterials[i] != null) mMaterials[i] = new Material(mMaterials[i]);
					mOwnCopies = true;
				}
				return mMaterials;
			}
			set { mMaterials = value; mOwnCopies = true; }
		}
		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { mMaterials = new[] { value }; mOwnCopies = true; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class LineRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 1f;
	}

	/// <summary>Plays for its duration (or loops), emits at its rate while emission is on, and is alive
	/// while it plays or any emitted particle has not yet reached its lifetime. Nothing is drawn.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public float gravityModifier;
		public Color startColor = Color.white;
		public float startLifetime = 5f;
		public float startSize = 1f;
		public float startSpeed = 5f;
		bool mPlaying;
		float mTime;
		float mAliveUntil;
		float mEmitCarry;

		public bool isPlaying { get { return mPlaying; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			mPlaying = true;
			mTime = 0;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false);
		}
		public void Stop() { mPlaying = false; foreach (ParticleSystem p in Children()) p.mPlaying = false; }
		public void Emit(int count)
		{
			if (count <= 0) return;
			// No particles are made, unlike Unity; Emit only pushes IsAlive's end time to now plus
			// startLifetime, and position, velocity and colour are ignored.
			mAliveUntil = Math.Max(mAliveUntil, Time.time + startLifetime);
		}
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
		{
			mAliveUntil = Math.Max(mAliveUntil, Time.time + lifetime);
		}
		public bool IsAlive(bool withChildren)
		{
			if (mPlaying || Time.time < mAliveUntil) return true;
			if (withChildren) foreach (ParticleSystem p in Children()) if (p.IsAlive(false)) return true;
			return false;
		}

		IEnumerable<ParticleSystem> Children()
		{
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) if (p != this) yield return p;
		}

		internal override bool Ticks { get { return true; } }
		internal override void EngineAwake() { if (playOnAwake) Play(false); }
		internal override void EngineTick(float dt)
		{
			if (!mPlaying) return;
			mTime += dt;
			if (enableEmission && emissionRate > 0)
			{
				mEmitCarry += emissionRate * dt;
				int n = (int)mEmitCarry;
				mEmitCarry -= n;
				Emit(n);
			}
			if (!loop && mTime >= duration) mPlaying = false;
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public class Projector : Behaviour
	{
		public float fieldOfView = 60f;
	}

	public class GUITexture : Behaviour
	{
		public Color color = Color.gray;
		public Rect pixelInset;
		public Texture texture;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];

		public void CombineMeshes(CombineInstance[] combine)
		{
			var v = new List<Vector3>(); var t = new List<int>(); var u = new List<Vector2>(); var c = new List<Color>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				int b = v.Count;
				foreach (Vector3 p in ci.mesh.vertices) v.Add(ci.transform.MultiplyPoint(p));
				foreach (int i in ci.mesh.triangles) t.Add(b + i);
				u.AddRange(ci.mesh.uv);
				c.AddRange(ci.mesh.colors);
			}
			vertices = v.ToArray(); triangles = t.ToArray(); uv = u.ToArray(); colors = c.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public class MeshFilter : Component
	{
		[SerializeField] internal Mesh mShared;
		bool mOwn;
		public Mesh sharedMesh { get { return mShared; } set { mShared = value; mOwn = false; } }
		public Mesh mesh
		{
			get
			{
				if (!mOwn)
				{
					var m = new Mesh { name = mShared != null ? mShared.name : "Mesh" };
					if (mShared != null) { m.vertices = (Vector3[])mShared.vertices.Clone(); m.triangles = (int[])mShared.triangles.Clone(); m.uv = (Vector2[])mShared.uv.Clone(); m.colors = (Color[])mShared.colors.Clone(); }
					mShared = m; mOwn = true;
				}
				return mShared;
			}
			set { mShared = value; mOwn = true; }
		}
	}

	public class Collider : Component
	{
		[SerializeField] internal bool mEnabled = true;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	/// <summary>A body moved by its velocity; forces change the velocity (mass 1 unless set).</summary>
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public bool useGravity = true;
		public Vector3 velocity;
		public void AddForce(Vector3 force) { velocity += force / mass * Time.deltaTime; }
		internal override bool Ticks { get { return true; } }
		/// <summary>
		/// Unlike Unity, which steps bodies on the fixed timestep with collisions, drag and mass,
		/// this stub moves the body once per frame by its velocity and lets it pass through
		/// everything.
		/// </summary>
		internal override void EngineTick(float dt)
		{
			if (useGravity) velocity += Physics.gravity * dt;
			transform.position += velocity * dt;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>The nearest active, enabled box collider along the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float best = distance;
			foreach (GameObject go in Engine.LiveObjects())
			{
				var box = go.GetComponent<BoxCollider>();
				if (box == null || !box.enabled || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				Vector3 o = t.InverseTransformPoint(ray.origin) - box.center;
				Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - box.center - o;
				float near = 0, far = best;
				bool missed = false;
				for (int i = 0; i < 3 && !missed; i++)
				{
					float half = box.size[i] * 0.5f;
					if (Mathf.Abs(d[i]) < 1e-8f) { missed = Mathf.Abs(o[i]) > half; continue; }
					float a = (-half - o[i]) / d[i], b = (half - o[i]) / d[i];
					if (a > b) { float s = a; a = b; b = s; }
					near = Mathf.Max(near, a); far = Mathf.Min(far, b);
					missed = near > far;
				}
				if (missed || near > best) continue;
				best = near;
				// Only the transform is filled in here, unlike Unity, which also sets point,
				// distance, normal and collider, so those stay at their defaults.
				hit.transform = t;
			}
			return hit.transform != null;
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Plays nothing aloud: a started clip prints "[sound] name" and plays for its length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float mLeft;

		public bool isPlaying { get { return mLeft > 0; } }
		public void Play()
		{
			if (clip == null) return;
			mLeft = loop ? float.MaxValue : clip.length;
			Engine.Output(string.Format("[sound] {0} (volume {1:0.##})", clip.name, volume));
		}
		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			Engine.Output(string.Format("[sound] {0} (volume {1:0.##})", c.name, volume * volumeScale));
		}
		public void Stop() { mLeft = 0; }
		internal override bool Ticks { get { return true; } }
		internal override void EngineTick(float dt) { if (mLeft > 0) mLeft -= dt; }
	}
}
