/*
 * Lights a cylinder and a pipe material from BeforeColor back to their original tints after Exec,
 * the pipe starting PipeLightStart seconds later, and turns on aura particles once PipeLightTime
 * has passed. Setup must run first: it caches the Animation and both original colors, then calls
 * Reset, which freezes the animation at its start and sets both materials to BeforeColor. Exec
 * starts the clock and sets the animation speed to AnimSpeed, doubled for high speed. In hyper
 * mode the colors flicker toward HyperColor on about a fifth of frames and the hyper aura also
 * turns on. OnDestroy restores both original colors.
 */
using UnityEngine;

public class RinasPipe : MonoBehaviour {

	public Material MatCylinder;
	public Material MatPipe;
	public float AnimSpeed = 1.0f;
	public Color BeforeColor = Color.grey;
	public Color HyperColor = Color.cyan;
	public float CylinderLightTime = 2.0f;
	public float PipeLightStart = 2.0f;
	public float PipeLightTime = 2.0f;
	public ParticleSystem Aura;
	public ParticleSystem AuraHyper;
	string mMatColorName = "_TintColor";
	Animation mAnim;
	Color mOrgColorCylinder;
	Color mOrgColorPipe;
	float mElapsedTime;
	bool mActive;
	bool mHyper;

	// Use this for initialization
	void Start() {
	}

	public void Setup() {
		mAnim = GetComponent<Animation>();
		mOrgColorCylinder = MatCylinder.GetColor( mMatColorName );
		mOrgColorPipe = MatPipe.GetColor( mMatColorName );
		Reset();
	}

	// Update is called once per frame
	void Update() {
		if(!mActive) {
			return;
		}
		mElapsedTime += Time.deltaTime;
		var delta = mElapsedTime / CylinderLightTime;
		var color = Color.Lerp( BeforeColor, mOrgColorCylinder, delta );
		if(mHyper && Random.value <= 0.2f) {
			color = Color.Lerp( color, HyperColor, Random.value );
		}
		MatCylinder.SetColor( mMatColorName, color );
		// Before PipeLightStart this delta is negative and Color.Lerp clamps it, so the pipe stays
		// at BeforeColor.
		delta = ( mElapsedTime - PipeLightStart ) / PipeLightTime;
		color = Color.Lerp( BeforeColor, mOrgColorPipe, delta );
		if(mHyper && Random.value <= 0.2f) {
			color = Color.Lerp( color, HyperColor, Random.value );
		}
		MatPipe.SetColor( mMatColorName, color );
		if(mElapsedTime >= PipeLightTime) {
			if(Aura != null) {
				Aura.enableEmission = true;
			}
			if(AuraHyper != null && mHyper) {
				AuraHyper.enableEmission = true;
			}
		}
	}

	public void Reset() {
		mActive = false;
		mElapsedTime = 0f;
		mAnim.Play( mAnim.clip.name );
		mAnim[mAnim.clip.name].speed = 0f;
		mAnim[mAnim.clip.name].time = 0f;
		MatCylinder.SetColor( mMatColorName, BeforeColor );
		MatPipe.SetColor( mMatColorName, BeforeColor );
		if(Aura != null) {
			Aura.enableEmission = false;
		}
		if(AuraHyper != null) {
			AuraHyper.enableEmission = false;
		}
	}

	public void Exec( bool iIsHyper, bool iIsHiSpeed = false ) {
		mActive = true;
		var speed = AnimSpeed;
		if(iIsHiSpeed) {
			speed *= 2f;
		}
		mAnim[mAnim.clip.name].speed = speed;
		mHyper = iIsHyper;
	}

	void OnDestroy() {
		MatCylinder.SetColor( mMatColorName, mOrgColorCylinder );
		MatPipe.SetColor( mMatColorName, mOrgColorPipe );
	}
}
