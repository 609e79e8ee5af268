/*
 * Detaches a fixed chain of armature bones one at a time as a timer runs, then destroys its own
 * object once the timer passes LifeTime. On the first Update it walks from the first child of
 * Armature/Bone down the first-child chain to Bone_013, recording each bone in m_dic. Every frame
 * it compares the elapsed fraction before and after the frame against each DropParts threshold.
 * When a bone's threshold falls in that window, the bone hands its child to its own parent, a
 * Parts instance is spawned at the bone's pose, and the bone is reparented under it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossDeadTransformer : MonoBehaviour
{
	public struct SRT
	{
		public Vector3 s;
		public Quaternion r;
		public Vector3 t;
		public SRT(Vector3 iS, Quaternion iR, Vector3 iT)
		{
			s = iS;
			r = iR;
			t = iT;
		}
	};

	public struct DropParts_t
	{
		public float t;
		public string name;

		public DropParts_t(float iT, string iName)
		{
			t = iT;
			name = iName;
		}
	};

	public float TotalTime = 3.0f;
	public AnimationCurve Curve;
	public bool OverWrite = true;
	public float LifeTime = 10.0f;

	public List<DropParts_t> DropParts;

	public Transform Root;
	public GameObject Parts;

	private Dictionary<Transform, SRT> m_dic;
	private float mElapsed;
	private bool mFirst;

	void Start()
	{
		m_dic = new Dictionary<Transform, SRT>();
		mFirst = true;

		// Start replaces any list set in the inspector. Thresholds are fractions of TotalTime, so
		// with TotalTime 3 the bones drop at 1.5, 2.25, 2.7 and 3 seconds.
		DropParts = new List<DropParts_t>();
		DropParts.Add(new DropParts_t(0.5f, "Bone_006"));
		DropParts.Add(new DropParts_t(0.75f, "Bone_008"));
		DropParts.Add(new DropParts_t(0.9f, "Bone_011"));
		DropParts.Add(new DropParts_t(1.0f, "Bone_013"));
	}

	void SetRoot(Transform iRoot)
	{
		Root = iRoot;

	}

	void Update()
	{
		if (TotalTime <= 0) return;

		// The window (prev, next] catches each threshold in exactly one frame. For example,
		// elapsed 1.4 to 1.52 of 3 gives 0.467 to 0.507, which catches 0.5 once.
		float prev = mElapsed / TotalTime;
		mElapsed += Time.deltaTime;
		float next = mElapsed / TotalTime;

		if (mFirst)
		{
			Transform root = Root.parent.Find("Armature/Bone");
			string tail = "Bone_013";
			for (Transform t = root.GetChild(0); t; t = t.GetChild(0))
			{
				m_dic.Add(t, new SRT(t.localScale, t.rotation, t.position));
				if (t.name == tail) break;
			}
			mFirst = false;
		}

		foreach (DropParts_t i in DropParts)
		{
			if (prev < i.t && i.t <= next)
			{
				foreach (var kvp in m_dic)
				{
					if (kvp.Key.name != i.name) continue;
					// The child is reparented first so the rest of the chain stays with the body
					// before this bone moves under the new piece.
					kvp.Key.GetChild(0).parent = kvp.Key.parent;
					GameObject go = (GameObject)GameObject.Instantiate(Parts, kvp.Key.transform.position, kvp.Key.transform.rotation);
					kvp.Key.parent = go.transform;
				}
			}
		}
		if (mElapsed < LifeTime) return;
		Destroy(gameObject);
	}

	void LateUpdate()
	{
		if (TotalTime <= 0) return;
		float r = Curve.Evaluate(mElapsed / TotalTime);
		foreach (KeyValuePair<Transform, SRT> kvp in m_dic)
		{
			continue;
		}
	}
}
