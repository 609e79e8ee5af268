/*
 * A projectile that starts at a random point around its spawn and roams under constant
 * acceleration, reaching mRoamingTarget at RoamingTime. It then snaps there and flies in a
 * straight line along mAttackVec. Init sets all motion state, and Start calls it with
 * AttackTarget. Update does nothing until Init has fetched mTrail, so with a null target the
 * object never moves or dies. After roaming the object keeps moving until RoamingTime plus
 * AttackTime plus the trail's time, which lets the trail finish.
 */
using UnityEngine;

public class EffectRinaShot1 : MonoBehaviour {
	public Transform AttackTarget;
	
	public float RoamingTime = 0.75f;
	public float AttackTime = 0.1f;
	public float StartOffsetY;
	public float StartOffsetRange = 1f;
	public float RoamingOffsetY;
	public float HItOffsetY = 1f;
	
	public Vector2 LeftRange = new Vector2(3f, 5f);
	public float StartVelocity = 1f;
	public Vector2 LeftAngleRange = new Vector2(-30, -60);
	public Vector2 LeftRandomAdd = new Vector2(1f, 1.5f);
	public Vector3 RoamingEular = new Vector3(0f, -90, 0f);
	
	public GameObject PrefabBirth;
	public GameObject PrefabTurn;
	
	private Vector3 mRoamingTarget;
	private TrailRenderer mTrail;
	private Vector3 mAttackVec;
	
	
	private float mElapsed;
	private Vector3 mStartPos;
	
	private Vector3 mVelocity;
	private Vector3 mAccel;
	
	private float mRotZ;
	
	// Use this for initialization
	void Start () {
		Init(AttackTarget, Random.Range(1f, 10f));
	}
	void SetTarget(Transform iTrans) {
		AttackTarget = iTrans;
	}
	
	public void Init(Transform iTarget, float iAddVelY) {
		if(iTarget == null) {
			return;
		}

		mElapsed = 0f;
		
		// Normalizing the inside-unit-circle point puts the start on a circle of radius
		// StartOffsetRange around the spawn.
		Vector2 rand_offset = StartOffsetRange * Random.insideUnitCircle.normalized;
		Vector3 offset = new Vector3(rand_offset.x, StartOffsetY, rand_offset.y);
		// dir includes StartOffsetY, so the roaming target tilts up or down with it.
		Vector3 dir = offset.normalized;
		
		mStartPos = transform.position + offset;
		
		AttackTarget = iTarget;
		mRoamingTarget = mStartPos + Random.Range(LeftRange.x, LeftRange.y) * dir + RoamingOffsetY * Vector3.up;
		Vector3 vec = mRoamingTarget - mStartPos;
		
		mVelocity = Random.onUnitSphere * Random.Range(LeftRandomAdd.x, LeftRandomAdd.y) + Vector3.up * StartVelocity;
		
		// Solves s = vT + aT²/2 for a, so starting at mVelocity the shot covers vec in
		// RoamingTime. Example: vec (4,0,0), velocity (0,1,0), T 0.75 gives a ≈ (14.2,-2.67,0).
		mAccel = 2 * (vec - mVelocity * RoamingTime) / (RoamingTime * RoamingTime);
		
		Vector3 end_pos = AttackTarget.position + HItOffsetY * Vector3.up;
		// The 1.25 factor carries the shot a quarter of the distance past the hit point.
		mAttackVec = (end_pos - mRoamingTarget)*1.25f;
		
		mTrail = GetComponent<TrailRenderer>();
		
		// Degrees per second, chosen so the spin over the whole roam totals 90 to 360 degrees.
		mRotZ = Random.Range(90f, 360f)/RoamingTime;
		
		transform.position = mStartPos;
		
		Object.Instantiate(PrefabBirth, mStartPos, transform.rotation);
	}
	
	// Update is called once per frame
	void Update () {
		if(mTrail == null) {
			return;
		}
		
		
		float old_elapsed = mElapsed;
		mElapsed += Time.deltaTime;
		
		// Position is advanced before velocity, so the roam ends a little off mRoamingTarget; the
		// snap on the transition frame corrects that.
		if(mElapsed < RoamingTime) {
			// 加速度ベースで徘徊移動
			transform.position += mVelocity * Time.deltaTime;
			
			mVelocity += mAccel * Time.deltaTime;
			
			// 回転
			transform.Rotate(0f, 0f, mRotZ*Time.deltaTime);
		} else if(old_elapsed < RoamingTime && RoamingTime <= mElapsed) {
			// insideへの状態遷移
			mAccel = Vector3.zero;
			Object.Instantiate(PrefabTurn, transform.position, transform.rotation);
			transform.position = mRoamingTarget;
		}
		
		if(mElapsed > RoamingTime + AttackTime + mTrail.time) {
			Destroy(gameObject);
		} else if(mElapsed >= RoamingTime) {
			// Constant speed that covers mAttackVec in AttackTime; the same speed keeps going
			// while the trail runs out.
			Vector3 move = (mAttackVec / AttackTime) * Time.deltaTime;
			transform.position += move;
		}
	}
	
	void OnGUI() {
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.cyan;
		Gizmos.DrawSphere(mStartPos, 0.25f);
		
		Gizmos.color = Color.gray;
		Gizmos.DrawSphere(mRoamingTarget, 0.25f);
	}
}
