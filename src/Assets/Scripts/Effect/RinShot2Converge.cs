/*
 * Spins this object about Y while moving each Targets object from a start height toward the end
 * height, at a distance taken from LengthCurve, until MoveStopTime. After that it stops particle
 * emission in its children, and it destroys itself at LifeTime.
 */
using UnityEngine;

public class RinShot2Converge : MonoBehaviour {
	public GameObject[] Targets;
	public Vector2 HeightRangeFromTo = new Vector2( 2f, 0f );
	public AnimationCurve LengthCurve;
	public float LifeTime = 1f;
	public float MoveStopTime = 0.8f;
	public float RotateY = 180f;
	float mElapsed;

	void Start() {
		mElapsed = 0f;
	}

	// Update is called once per frame
	void Update() {
		mElapsed += Time.deltaTime;
		var euler = transform.rotation.eulerAngles;
		euler.y += RotateY * Time.deltaTime;
		transform.rotation = Quaternion.Euler( euler );
		if(mElapsed < MoveStopTime) {
			// cuspT runs from 0 to 1 over MoveStopTime; with the defaults, at 0.4 s it is 0.5,
			// giving a height of 1 between 2 and 0.
			var cuspT = mElapsed / MoveStopTime;
			var height = Mathf.Lerp( HeightRangeFromTo.x, HeightRangeFromTo.y, cuspT );
			var length = LengthCurve.Evaluate( cuspT );
			foreach(var go in Targets) {
				go.transform.localPosition = new Vector3( 0f, height, length );
			}
		} else {
			var emitters = GetComponentsInChildren<ParticleSystem>();
			foreach(var emitter in emitters) {
				emitter.emissionRate = 0f;
			}
		}
		if(mElapsed >= LifeTime) {
			Destroy( gameObject );
		}
	}
}
