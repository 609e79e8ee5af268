/*
 * Fires one randomized impulse at the first SendLimit child rigidbodies each time the period timer
 * wraps, instead of pushing continuously. On that frame, LateUpdate makes the first child's Spring
 * hop. restart re-randomizes the period and the reset interval.
 */
using UnityEngine;

public class ForceSender2 : MonoBehaviour {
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

		// dLastAddForce is cleared every frame and set only on a firing frame, so LateUpdate hops
		// once per impulse.
		dLastAddForce = Vector3.zero;

		mDeltaTime += Time.deltaTime;

		if (mDeltaTime >= mEndTime) {
			restart();
		}

		mFreqDeltaTime += Time.deltaTime;
		if (mFreqDeltaTime > mFreqEndTime) {
			mFreqDeltaTime -= mFreqEndTime;
		}
		else return;

		float rFor = Force + Random.Range (-ForceRandomAdd , ForceRandomAdd);

		Vector3 rDir = Dir;


		// The direction is Dir plus a random unit vector scaled between RandomDirRange.x and
		// RandomDirRange.y. It is normalized before scaling by the force, so Dir's own length does
		// not matter, and a zero sum gives no force.
		rDir += Random.onUnitSphere * Random.Range( RandomDirRange.x , RandomDirRange.y );
		rDir.Normalize ();

		rDir *= rFor;

		int count = 0;
		foreach (Rigidbody r in Targets) {

			count ++;
			r.AddForce( rDir );
			
			if( count == SendLimit  ){ break; }
		}


		
		dLastAddForce = rDir;
		
	}

	Vector3 dLastAddForce;

	void LateUpdate() {

		// Below this check, the object needs a child at index 0 carrying a Spring.
		if( dLastAddForce.sqrMagnitude < 0.1f ){ return; }


		Matrix4x4 tmat =  Matrix4x4.TRS(Vector3.zero, Quaternion.Euler( 0 , 0 , 0) , Vector3.one);

		Vector3 dir = tmat.MultiplyPoint (dLastAddForce );

		Vector3 vel = tmat.MultiplyVector (dLastAddForce );

		Debug.Log (vel);

		Vector3 pos = transform.position + dir;


		Spring move = transform.GetChild (0).GetComponent<Spring> ();
		move.Hop ();
	}

	

	private void restart() {
		mDeltaTime = 0.0f;
		mEndTime = TimeBase + Random.Range (-TimeRandomAdd, TimeRandomAdd);

		mFreqEndTime = FreqTimeBase + Random.Range (-FreqTimeRandomAdd, FreqTimeRandomAdd);
		mFreqDeltaTime = Random.Range (0.0f, mFreqEndTime);
	}


	public Vector2 RandomDirRange;
	void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		Gizmos.DrawLine (transform.position, transform.position + dLastAddForce);
		Gizmos.color = Color.white;
		Gizmos.DrawLine (transform.position, transform.position + Force * Dir);
	}
}
