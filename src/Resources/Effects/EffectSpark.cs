/*
 * A spark that launches within a random cone around a base rotation, falls under gravity, shows
 * its trail only after RenderStart, and destroys itself when its lifetime runs out. Start calls
 * Execute with the inspector values, and Execute stores the values it receives.
 */
using UnityEngine;

public class EffectSpark : MonoBehaviour {
	
	public float		RenderStart = 0.1f;
	public float		RenderTimeLendth = 0.075f;

	public float		LifeTime;
	public float		Velocity;
	public float		Gravity;

	// 発射各度範囲(左右上下分 in degree Y,X)
	public Vector2		DegreeRange;

	// 銃の先端から発射する場合の調整用
	public float		Offset;

	Vector3				mVelocity;
	float				mLifeTime;
	float				mTimeDelta;
	TrailRenderer		mRenderer;
	
	void Start()
	{
		Execute( LifeTime, Velocity, Gravity, transform.localRotation, DegreeRange );
		mRenderer = GetComponent<TrailRenderer>();
	}
	
	public void Execute( float iLife, float iVel, float iGravity, Quaternion iRotBase, Vector2 iDegRange )
	{
		Velocity = iVel;
		Gravity = iGravity;
		DegreeRange = iDegRange;
		mLifeTime = iLife;

		// ~ / 2 は左右分
		
		float degy = Random.Range( -iDegRange.y / 2, iDegRange.y / 2 );
		float degx = Random.Range( -iDegRange.x / 2, iDegRange.x / 2 );
		// ベースの角度を設定
		transform.rotation = iRotBase;
		
		Vector3 velDir = transform.forward;
		velDir.Normalize();
		// The range values are full widths, so DegreeRange.x = 30 gives a pitch of ±15°, and y
		// controls yaw.
		Quaternion rotOffset = Quaternion.Euler( degx, degy, 0 );
		
		Vector3 dir = rotOffset * velDir;
		mVelocity = dir * Velocity;
		
		// Offset moves the start point along the launch direction.
		transform.position += Offset * dir;
	}

	void Update()
	{
		mTimeDelta += Time.deltaTime;

		if( mTimeDelta > RenderStart )
		{
			mRenderer.time = RenderTimeLendth;
			mRenderer.enabled = true;
		}

		mLifeTime -= Time.deltaTime;
		transform.position += mVelocity * Time.deltaTime;
		// Gravity is subtracted from vertical velocity once per frame, unscaled by time.
		mVelocity.y -= Gravity;

		if( mLifeTime > 0 )
			return;

		Destroy( this.gameObject );
	}
}
