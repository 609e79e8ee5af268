/*
 * Pushes the first SendLimit child rigidbodies every frame. The force runs along Dir in world
 * space, scaled by a half-sine pulse over a randomized period, plus a clamped term from how far
 * this transform moved since the last frame. restart re-randomizes the period and its phase at
 * randomized intervals.
 */
using UnityEngine;
public class ForceSender : MonoBehaviour {
	public UnityEngine.Vector3 Dir = UnityEngine.Vector3.right;
	public float Force = 1000;
	public float ForceRandomAdd = 100.0f;

	public float TimeBase = 2.5f;
	public float TimeRandomAdd = 1.5f;

	public float FreqTimeBase = 2.0f;
	public float FreqTimeRandomAdd = 1.5f;

	public Rigidbody[] Targets;

	public int SendLimit = 3;

	private float mEndTime;
	private float mDeltaTime;
	private float mFreqEndTime;
	private float mFreqDeltaTime;

	// 移動加速度メモ用
	private UnityEngine.Vector3 mLastPos;
	public float VelRate = 100.0f;
	public float VelLimit = 10.0f;

	// Use this for initialization
	void Start () {
		Targets = GetComponentsInChildren<Rigidbody> ();
		restart ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Targets == null) {
			return;
		}
		mDeltaTime += Time.deltaTime;

		if (mDeltaTime >= mEndTime) {
			restart();
		}

		mFreqDeltaTime += Time.deltaTime;
		if (mFreqDeltaTime > mFreqEndTime) {
			mFreqDeltaTime -= mFreqEndTime;
		}

		float rFor = Force + Random.Range (-ForceRandomAdd , ForceRandomAdd);

		// rate follows a half sine over each period, 0 at the ends and 1 in the middle: with Force
		// 1000, a 1/60 s frame at mid-period gives about 16.7.
		float rate = Mathf.Sin( Mathf.PI * ( mFreqDeltaTime / mFreqEndTime ) );

		float frameForce = ( rFor * Time.deltaTime ) * rate;

		Vector3 rDir = -transform.forward;
		rDir = transform.TransformDirection (Dir);
		rDir *= frameForce;

		// 保留中これは揺れとはベクトルの向首官が違う
		Vector3 sub = mLastPos - transform.position;
		// The movement term is the frame's displacement times VelRate, clamped to VelLimit: moving
		// 0.05 units gives 5, below the limit of 10.
		sub *= VelRate;
		if (sub.magnitude > VelLimit) {
			sub.Normalize ();
			sub *= VelLimit;
		}

		rDir += sub;

		mLastPos = transform.position;

		int count = 0;
		foreach (Rigidbody r in Targets) {

			count ++;
			r.AddForce( rDir );
			
			// A SendLimit of zero or less never matches, so every body is pushed.
			if( count == SendLimit  ){ break; }
		}

	}

	

	private void restart() {
		mDeltaTime = 0.0f;
		mEndTime = TimeBase + Random.Range (-TimeRandomAdd, TimeRandomAdd);

		mFreqEndTime = FreqTimeBase + Random.Range (-FreqTimeRandomAdd, FreqTimeRandomAdd);
		mFreqDeltaTime = Random.Range (0.0f, mFreqEndTime);
	}

	void OnDrawGizmos() {
		Gizmos.DrawLine (transform.position, transform.position + Force * Dir);
	}
}
