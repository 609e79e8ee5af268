/*
 * Scales an object uniformly by ScaleCurve over LifeTime seconds, toggling its renderer every
 * frame when Blink is set, then destroys it once LifeTime has passed.
 */
using UnityEngine;

public class RinShot2Circle : MonoBehaviour {
	public AnimationCurve ScaleCurve;
	public float LifeTime;
	public bool Blink;
	float mElapsed;
	Renderer mRender;

	void Start() {
		mRender = GetComponent<Renderer>();
	}

	// Update is called once per frame
	void Update() {
		mElapsed += Time.deltaTime;
		if(Blink) {
			mRender.enabled = !mRender.enabled;
		}
		var cuspT = mElapsed / LifeTime;
		var scale = ScaleCurve.Evaluate( cuspT );
		transform.localScale = Vector3.one * scale;
		if(mElapsed >= LifeTime) {
			Destroy( gameObject );
		}
	}
}
