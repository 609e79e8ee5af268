/*
 * Ramps the attached Light's intensity from IntensityRange.x to IntensityRange.y over MaxTime.
 * After MaxTime it adds a random flicker of up to IntensityMaxAdd on each frame.
 */
using UnityEngine;

public class EffectKickCharge : MonoBehaviour {
	public Vector2 IntensityRange = new Vector2(0f, 2f);
	public float IntensityMaxAdd = 1f;
	public float MaxTime = 2f;
	
	private Light Light;
	private float mElapsedTime;
	
	// Use this for initialization
	void Start () {
		Light = GetComponent<Light>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Light == null) {
			return;
		}
		mElapsedTime += Time.deltaTime;
		
		float t = mElapsedTime / MaxTime;
		
		// Mathf.Lerp clamps t, so once t exceeds 1 the base intensity stays at IntensityRange.y
		// and only the flicker changes.
		Light.intensity = Mathf.Lerp(IntensityRange.x, IntensityRange.y, t);
		if(mElapsedTime > MaxTime) {
			Light.intensity += Random.value * IntensityMaxAdd;
		}
	}
}
