/*
 * Flies a particle object from its spawn point to the world point under TargetScreenPos so that it
 * arrives exactly GoalTime seconds after it starts moving, setting off in a random direction.
 * calc() solves a constant per-axis acceleration from the start offset, a random initial velocity
 * and GoalTime, and each setter re-runs it. Update waits out WaitTime, integrates the motion,
 * snaps onto the target on the frame that crosses GoalTime, then stops emission and destroys the
 * object once DeleteTime is reached.
 */
using UnityEngine;

public class EffectRitsuWindowParticle : MonoBehaviour {

	public float			StartVelocity = 1;
	
	public float			GoalTime = 0.75f;
	
	public float			DeleteTime = 3;

	public float			WaitTime = 0.5f;

	public Vector3			TargetScreenPos;
	
	Vector3					mStartPos;
	
	Vector3					mVelocity;

	Vector3					mAccel;

	float					mDeltaTime;

	ParticleSystem			mParticle;

	Vector3					mTargetWorldPos;

	Camera					mCamera;

	void Start()
	{
		mParticle = GetComponent<ParticleSystem>();
		mCamera = Camera.main;
		calc();
	}

	void calc()
	{
		if( mCamera == null )return;
		mAccel = Vector3.zero;
		mVelocity = Random.onUnitSphere * StartVelocity;
		mTargetWorldPos = mCamera.ScreenToWorldPoint( TargetScreenPos );
		mStartPos = transform.position;
		Vector3 delta = mTargetWorldPos - mStartPos;
		// From d = v*t + a*t*t/2 it follows that a = 2*(d - v*t)/(t*t); for example, d = 3, v = 1
		// and t = 1 give a = 4.
		mAccel.x = 2.0f * ( delta.x - mVelocity.x * GoalTime ) / ( GoalTime * GoalTime );
		mAccel.y = 2.0f * ( delta.y - mVelocity.y * GoalTime ) / ( GoalTime * GoalTime );
		mAccel.z = 2.0f * ( delta.z - mVelocity.z * GoalTime ) / ( GoalTime * GoalTime );
		// DeleteTime is overwritten here so that it covers the wait, the flight and one full
		// particle lifetime.
		DeleteTime = WaitTime + GoalTime + mParticle.startLifetime;
	}

	public void SetTarget( Vector3 iPos )
	{
		TargetScreenPos = iPos;
		calc();
	}

	public void SetGoalTime( float iTime )
	{
		GoalTime = iTime;
		calc();
	}

	public void SetWaitTime( float iTime )
	{
		WaitTime = iTime;
		calc();
	}

	public void SetVelocity( float iVel )
	{
		StartVelocity = iVel;
		calc();
	}

	void Update()
	{
		WaitTime -= Time.deltaTime;
		if( WaitTime > 0 )
			return;

		// The previous elapsed time is kept so that the snap branch runs only on the single frame
		// that crosses GoalTime.
		float delta = mDeltaTime;
		mDeltaTime += Time.deltaTime;

		if( mDeltaTime < GoalTime )
		{
			// Position is advanced before velocity, so the stepped path does not land exactly on
			// target; the snap below corrects for this.
			transform.position += mVelocity * Time.deltaTime;
			mVelocity += mAccel * Time.deltaTime;
		}
		else if( delta < GoalTime && GoalTime <= mDeltaTime )
		{
			transform.position = mCamera.ScreenToWorldPoint( TargetScreenPos );
		}
		else 
		{
			mParticle.Stop();
		}

		if( DeleteTime <= mDeltaTime)
		{
			Destroy( gameObject );
		}
	}

	void OnDrawGizmos()
	{
		if( mCamera == null )return;

		Vector3 end = mCamera.ScreenToWorldPoint( TargetScreenPos );
		Gizmos.DrawSphere( end, 0.3f );
	}
}
