/*
 * Raises the object above its start position by curve Y evaluated at the elapsed seconds, and
 * turns off child particle emission once EmitterStopTime has passed.
 */
using UnityEngine;

public class RinShot2RisingBall : MonoBehaviour {
	public AnimationCurve Y;
	public float EmitterStopTime = 1f;
	float mElapsed;
	ParticleSystem[] maParticles;
	Vector3 mStartPos;

	void Start() {
		maParticles = GetComponentsInChildren<ParticleSystem>();
		mStartPos = transform.position;
	}

	void Update() {
		mElapsed += Time.deltaTime;
		if(mElapsed >= EmitterStopTime) {
			foreach(var emitter in maParticles) {
				emitter.enableEmission = false;
			}
		}
		var newPos = mStartPos + Vector3.up * ( Y.Evaluate( mElapsed ) );
		transform.position = newPos;
	}
}
