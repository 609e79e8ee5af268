/*
 * Sequences four particle systems on one timer. Convergence plays from the start and stops
 * emitting at 0.5 s. The core grows with random jitter until 0.75 s, is set to size 20 as Jump and
 * Twinkle start, and the object is destroyed at 3 s. Each threshold fires once because the code
 * compares the previous elapsed time with the current one.
 */
using UnityEngine;

public class EffectStartJump : MonoBehaviour {
	public ParticleSystem		Convergence;
	public ParticleSystem		Core;
	public ParticleSystem		Jump;
	public ParticleSystem		Twinkle;

	float						mDelta;

	float						mStartSize;

	// Use this for initialization
	void Start () {
		mDelta = 0;

		mStartSize = Core.startSize;

		Core.Play(false);
		Core.startSize = 0;


		Convergence.Play();
	}
	
	// Update is called once per frame
	void Update () {
		float deltaOld = mDelta;
		mDelta += Time.deltaTime;

		float convergenceTime = 0.5f;

		if( deltaOld < convergenceTime && convergenceTime <= mDelta )
		{
			Convergence.emissionRate = 0;
		}

		float coreTime = 0.75f;
		float size = mStartSize;
		if( mDelta < coreTime )
		{
			// For example, mDelta = 0.375 gives 1.0, which is then scaled by 0.5 to 2.
			size = 0.5f + mDelta / coreTime;
			size *= Random.Range( 0.5f, 2.0f );
		}
		Core.startSize = size;
		if( deltaOld < coreTime && coreTime <= mDelta )
		{
			// Size 20 holds for this frame only; the next frame's assignment at the top restores
			// mStartSize.
			Core.startSize = 20.0f;
			Jump.Play();
			Twinkle.Play();
		}

		float nextTime = 3;

		if( deltaOld < nextTime && nextTime <= mDelta )
		{
			Destroy( gameObject );
		}
	}
}
