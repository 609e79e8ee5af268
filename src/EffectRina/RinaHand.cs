/*
 * Flies a hand effect from its spawn point to AttackTarget plus TargetOffset under constant
 * acceleration over GetTotalMoveTime seconds. Init picks a random launch direction that is mostly
 * backward, up and to one side, with iIndex choosing the side. It then solves for the acceleration
 * that carries the hand to the target. Update runs a local clock that SlowRate slows during the
 * slow window, fades both tints from their light colors, spawns the turn effect once, faces along
 * the velocity and destroys the hand after its trail time.
 */
using UnityEngine;

public class RinaHand : MonoBehaviour {
	public float SlowStartTime = 0.25f;
	public float SlowTime = 0.5f;
	public float SlowRate = 0.25f;
	public float AttackTime = 0.25f;
	public Transform AttackTarget;
	public Vector3 TargetOffset = new Vector3( 0f, 3f, 0f );
	public float StartVelocity = 1f;
	public Vector2 RandomRangeX = new Vector2( 5f, 6f );
	public Vector2 RandomRangeY = new Vector2( 5f, 6f );
	public Vector2 RandomRangeZ = new Vector2( 5f, 6f );
	public Vector2 RandomRangeSphere = new Vector2( 2f, 4f );
	public GameObject PrefabBirth;
	public GameObject PrefabTurn;
	public float TurnEffectTime = 0.5f;
	public Material MatHand;
	public Color HandLightColor = new Color32( 150, 169, 151, 255 );
	public Color HandColor = new Color32( 54, 61, 58, 128 );
	public Material MatTail;
	public Color TailLightColor = new Color32( 96, 110, 96, 255 );
	public Color TailColor = new Color32( 33, 36, 33, 255 );
	Vector3 mTargetPos;
	TrailRenderer mTrail;
	float mElapsed;
	Vector3 mStartPos;
	Vector3 mVelocity;
	Vector3 mAccel;

	float GetTotalMoveTime() {
		return SlowStartTime + SlowTime + AttackTime;
	}

	float GetDeltaTime() {
		// Between SlowStartTime and SlowStartTime + SlowTime the clock runs at SlowRate; with the
		// defaults, local time 0.25 to 0.75 advances at quarter speed.
		if(SlowStartTime <= mElapsed && mElapsed < SlowStartTime + SlowTime) {
			return Time.deltaTime * SlowRate;
		}
		return Time.deltaTime;
	}

	public void SetTarget( Transform iTarget ) {
		AttackTarget = iTarget;
	}

	void Start() {
		Init( AttackTarget, Random.Range( 0, 2 ) );

		MatHand.SetColor( "_TintColor", HandLightColor );
		MatTail.SetColor( "_TintColor", TailLightColor );
	}

	public void Init( Transform iTarget, int iIndex ) {
		mElapsed = 0f;
		mStartPos = transform.position;
		AttackTarget = iTarget;
		mTargetPos = AttackTarget.transform.position + TargetOffset;
		var toEnemy = ( mTargetPos - mStartPos );
		var forward = -transform.forward * Random.Range( RandomRangeZ.x, RandomRangeZ.y );
		var right = -transform.right * Random.Range( RandomRangeX.x, RandomRangeX.y );
		var up = transform.up * Random.Range( RandomRangeY.x, RandomRangeY.y );
		if(iIndex == 1) {
			right *= -1f;
		}
		var initVelocity = ( forward + right + up + Random.onUnitSphere * Random.Range( RandomRangeSphere.x, RandomRangeSphere.y ) );
		initVelocity.Normalize();
		mVelocity = initVelocity * StartVelocity;
		// From p = v t + a t²/2 solved for a, aiming the displacement at toEnemy after the total
		// move time; toEnemy 10 along x with zero velocity and total time 1 gives a = 20.
		mAccel = 2.0f * ( toEnemy - mVelocity * GetTotalMoveTime() ) / ( GetTotalMoveTime() * GetTotalMoveTime() );
		mTrail = GetComponent<TrailRenderer>();
		if(Random.value < 0.25f) {
			Instantiate( PrefabBirth, transform.position, transform.rotation );
		}
	}

	void Update() {
		if(mTrail == null) {
			return;
		}
		var befElapsed = mElapsed;
		var deltatime = GetDeltaTime();
		mElapsed += deltatime;

		const float colorCuspT = 0.25f;
		var lightingT = Mathf.Min( mElapsed / colorCuspT, 1.0f );
		MatHand.SetColor( "_TintColor", Color.Lerp( HandLightColor, HandColor, lightingT ) );
		MatTail.SetColor( "_TintColor", Color.Lerp( TailLightColor, TailColor, lightingT ) );
		var effTiming = TurnEffectTime;
		// Comparing against the previous elapsed time fires the turn effect on just the frame that
		// crosses TurnEffectTime.
		if(befElapsed < effTiming && effTiming <= mElapsed) {
			var rot = transform.rotation * Quaternion.Euler( 90f, 0f, 0f );
			Instantiate( PrefabTurn, transform.position, rot );
		}
		transform.position += mVelocity * deltatime;
		mVelocity += mAccel * deltatime;
		var targetDir = mVelocity.normalized;
		if(Vector3.Dot( targetDir, targetDir ) > 0.0f) {
			transform.rotation = Quaternion.LookRotation( targetDir );
		}
		if(mElapsed > ( GetTotalMoveTime() + mTrail.time )) {
			Destroy( gameObject );
		}
	}

	void OnGUI() {

	}

	void OnDrawGizmos() {
		Gizmos.color = Color.cyan;
		Gizmos.DrawSphere( mStartPos, 0.25f );
		Gizmos.color = Color.gray;
		Gizmos.DrawSphere( mTargetPos, 0.25f );
	}
}
