/*
 * Blends a fixed chain of armature bones from the poses recorded on the first Update toward their
 * current animated poses, weighted by Curve over TotalTime. Update records each bone from the
 * first child of Armature/Bone down the first-child chain to Bone_013. LateUpdate runs after
 * animation and, when OverWrite is true, sets each bone to a lerp and slerp between its stored
 * world pose and its current pose.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossStartTransformer : MonoBehaviour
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

	public float TotalTime = 3.0f;
	public AnimationCurve Curve;
	public bool OverWrite = true;

	private Dictionary<Transform, SRT> m_dic;
	private float mElapsed;
	private bool mFirst;

	void Start()
	{
		m_dic = new Dictionary<Transform, SRT>();
		mFirst = true;
	}

	void Update()
	{
		mElapsed += Time.deltaTime;

		if (mFirst)
		{
			Transform root = transform.parent.Find("Armature/Bone");
			string tail = "Bone_013";
			for (Transform t = root.GetChild(0); t; t = t.GetChild(0))
			{
				m_dic.Add(t, new SRT(t.localScale, t.rotation, t.position));
				if (t.name == tail) break;
			}
			mFirst = false;
		}
	}

	void LateUpdate()
	{
		if (TotalTime <= 0) return;
		// A weight of 0 keeps the recorded pose and 1 leaves the animated pose; r = 0.25 moves a
		// quarter of the way from stored toward animated. The stored scale is not applied.
		float r = Curve.Evaluate(mElapsed / TotalTime);
		foreach (KeyValuePair<Transform, SRT> kvp in m_dic)
		{
			// 初期化に指定したSRTを使う場合
			Vector3 v = Vector3.Lerp(kvp.Value.t, kvp.Key.position, r);
			Quaternion q = Quaternion.Slerp(kvp.Value.r, kvp.Key.rotation, r);
			if (OverWrite)
			{
				kvp.Key.position = v;
				kvp.Key.rotation = q;
			}
		}
	}
}
