/*
 * Places a heal-line effect on a random point of a horizontal circle of radius Length around
 * Target, then slides it toward a point beside the target chosen from the target's facing.
 * UpdatePos picks the start point and computes mTargetPos through GetTargetPos; it runs in Start
 * and again on every SetTarget call, so both positions follow the latest target. Update spawns
 * FirstEffect on the first frame, holds still for ShotTime, then lerps to mTargetPos over
 * InterpolateTime. It stops ParticleLine once the move ends and destroys the object at LifeTime.
 */
using UnityEngine;


public class EffectHealLine : MonoBehaviour {
	
	public Transform Target;
	public GameObject FirstEffect;
	public ParticleSystem ParticleLine;
	public float Length = 1f;
	
	public float LineVisibleStartTime = 0.02f;
	public float ShotTime = 0.1f;
	public float InterpolateTime = 0.5f;
	public float LifeTime = 2f;
	
	private Vector3 mStartPos;
	private Vector3 mTargetPos;
	
	private float mElapsedTime;
	
	
	/// <summary>
	/// Takes whichever of the target's forward or right axes the start-to-target offset lies more
	/// along (by absolute dot product). It puts v1 one unit from the target on the start's side of
	/// that axis and points v one unit along the other axis. Example: with the offset straight
	/// along forward, right_dist is 0, so dot is 0 and t is 0, and the result is v1, one unit in
	/// front of or behind the target facing the start. A sideways offset moves the result along v
	/// by minus the minor-axis distance over the offset length.
	/// </summary>
	Vector3 GetTargetPos() {
		Vector3 vec = Target.transform.position - mStartPos;
		Vector3 target_front = Target.transform.forward;
		Vector3 target_right = Target.transform.right;
		
		float vec_front_dist = Vector3.Dot(vec, target_front);
		float vec_right_dist = Vector3.Dot(vec, target_right);
		
		Vector3 v1, v2;
		if(Mathf.Abs(vec_front_dist) > Mathf.Abs(vec_right_dist)) {
			// front
			v1 = Target.transform.position + target_front * (-Mathf.Sign(vec_front_dist));
			v2 = v1 + target_right * (Mathf.Sign(vec_right_dist));
		} else {
			// right
			v1 = Target.transform.position + target_right * (-Mathf.Sign(vec_right_dist));
			v2 = v1 + target_front * (Mathf.Sign(vec_front_dist));
		}
		
		Vector3 v = v2 - v1;
		float dot = Vector3.Dot(v, vec);
		float vec_len = Vector3.Magnitude(vec);
		float t = -dot/vec_len;
		
		Vector3 res_pos = v1 + v * t;
		
		return res_pos;
	}
	
	void UpdatePos() {
		if(Target == null) {
			return;
		}
		
		// A random angle in degrees, converted to radians, picks a point on a flat circle around
		// the target; the target's y is kept unchanged.
		float rand = Random.Range(0f, 360f);
		float r = rand * Mathf.Deg2Rad;
		Vector3 offset_pos = Length * new Vector3(Mathf.Cos(r), 0f, Mathf.Sin(r));
		transform.position = Target.position + offset_pos;
		
		// mStartPos must be stored before GetTargetPos, because GetTargetPos measures from it.
		mStartPos = transform.position;
		mTargetPos = GetTargetPos();
	}
	
	// Use this for initialization
	void Start () {
		UpdatePos();
	}
	
	
	public void SetTarget(Transform iTarget) {
		Target = iTarget;
		UpdatePos();
	}
	
	// Update is called once per frame
	void Update () {
		// mElapsedTime is only zero or less before the first increment, so FirstEffect spawns
		// once, at the start point raised to ParticleLine's current world height.
		if(mElapsedTime <= 0f) {
			Object.Instantiate(FirstEffect, mStartPos + new Vector3(0, ParticleLine.transform.position.y, 0), Quaternion.identity);
		}
		mElapsedTime += Time.deltaTime;
		
		if(mElapsedTime >= ShotTime) {
			// Movement waits until ShotTime, and the rate is clamped so it holds at the target.
			// Example: with ShotTime 0.1 and InterpolateTime 0.5, elapsed 0.35 gives rate 0.5,
			// which is halfway.
			float interpolate_rate = Mathf.Min( (mElapsedTime - ShotTime)/InterpolateTime, 1f);
			Vector3 pos = Vector3.Lerp(mStartPos, mTargetPos, interpolate_rate);
			transform.position = pos;
		}
		
		if(mElapsedTime >= ShotTime + InterpolateTime) {
			// Stop is called on every frame after the move ends, not just once.
			ParticleLine.Stop();
		}
		
		if(mElapsedTime >= LifeTime) {
			Destroy(gameObject);
		}
	}
	
	void OnDrawGizmos() {
		Gizmos.DrawWireSphere(mTargetPos, 0.1f);
	}
}
