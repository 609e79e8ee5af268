/*
 * Animates a particle beam over 1/TimeScale seconds. The Scale and Rotate curves are sampled at
 * TimeScale × elapsed and drive uniform scale, yaw around the starting angle and particle start
 * size, and then the object is destroyed.
 */
using UnityEngine;

public class BossEffectShot2ExecBeam : MonoBehaviour
{
	public AnimationCurve Scale;
	public AnimationCurve Rotate;
	public float TimeScale = 0;

	ParticleSystem mPs;
	float mParticleScale = 0;
	float mElapsed = 0;
	float mStartRot = 0;

	// Use this for initialization
	void Start()
	{
		mPs = GetComponent<ParticleSystem>();
		mParticleScale = mPs.startSize;
		mStartRot = transform.localEulerAngles.y;
	}

	// Update is called once per frame
	void Update()
	{
		// A TimeScale of zero or less freezes the beam, and the object is then never destroyed.
		if (TimeScale <= 0.0f) { return; }

		mElapsed += Time.deltaTime;
		float scale = Scale.Evaluate(TimeScale * mElapsed);
		transform.localScale = Vector3.one * scale;

		float rotDelta = Rotate.Evaluate(TimeScale * mElapsed);
		Vector3 angle = transform.localEulerAngles;
		angle.y = mStartRot + rotDelta;
		transform.localEulerAngles = angle;

		mPs.startSize = mParticleScale * scale;

		if (mElapsed < 1.0f / (TimeScale))
		{
			return;
		}

		GameObject.Destroy(gameObject);
	}
}
