/*
 * Drives a falling particle child and marks where it hits the ground. SetColor can be called right
 * after Instantiate and before Start, as EffectRitsuLastHealCircle does, so the color is stored
 * and only applied in Start. Each frame, when the particle's world y drops below GroundY after the
 * last frame was at or above 0, Update spawns LandingEffect at the last position and stops
 * emission. The object is destroyed at LifeTime.
 */
using UnityEngine;

public class EffectHealShot : MonoBehaviour {
	public GameObject LandingEffect;
	public ParticleSystem OrgParticle;
	
	public float LifeTime = 2f;
	public float GroundY = 0.001f;
	public float OffsetY = 2.656705f;
	
	private float mElapsedTime;
	private Vector3 mLastPos;
	
	private ParticleSystem mParticle;
	
	
	private bool mColorChanged = false;
	private Color mColor = new Color();
	
	// Use this for initialization
	void Start () {
		mParticle = GetComponentInChildren<ParticleSystem>();
		// The prefab's color is copied first, and any color passed to SetColor earlier overrides
		// it, so the order of these two steps matters.
		mParticle.startColor = OrgParticle.startColor;
		
		if(mColorChanged) {
			mParticle.startColor = mColor;
		}
		
		Vector3 pos = new Vector3(0, OffsetY, 0);
		mParticle.transform.localPosition = pos;
	}
	
	public void SetColor(Color iColor) {
		mColorChanged = true;
		
		// The requested color is blended 75 to 100 percent over the original, so each shot varies
		// slightly.
		mColor = Color.Lerp(OrgParticle.startColor, iColor, Random.Range(0.75f, 1.0f));
	}
	
	// Update is called once per frame
	void Update () {
		if(mParticle == null) {
			return;
		}
		mElapsedTime += Time.deltaTime;
		
		// mLastPos starts at the origin, so on the first frame the check passes as if the last
		// frame was above ground.
		if(mLastPos.y >= 0f) {
			if(mParticle.transform.position.y < GroundY) {
				Vector3 dot_pos = new Vector3(mLastPos.x, GroundY, mLastPos.z);
				Object.Instantiate(LandingEffect, dot_pos, Quaternion.identity);
				
				mParticle.emissionRate = 0f;
			}
		}
		mLastPos = mParticle.transform.position;
		
		if(mElapsedTime >= LifeTime) {
			Destroy(gameObject);
		}
	}
}
