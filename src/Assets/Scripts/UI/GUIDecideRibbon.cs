/*
 * Shows a screen-wide ribbon band that fades from StartColor to EndColor and shrinks in height
 * over LifeTime, then destroys itself.
 */
using UnityEngine;

public class GUIDecideRibbon : MonoBehaviour {
	public float LifeTime = 0.5f;
	public Color StartColor;
	public Color EndColor;
	public GUITexture Tex;
	public float Y;
	public float Height;
	bool mEnable;
	float mElapsed;

	void Start() {
		SetUp( 0f, 16f );
	}

	void SetUp( float iY, float iH ) {
		Y = iY;
		Height = iH;
		mEnable = true;
		mElapsed = 0f;
	}

	void Update() {
		if(Tex == null) {
			return;
		}
		if(!mEnable) {
			return;
		}
		mElapsed += Time.deltaTime;
		var cuspT = mElapsed / LifeTime;
		var t = cuspT * cuspT * cuspT;
		var color = Color.Lerp( StartColor, EndColor, t );
		Tex.color = color;
		// The sixth power of the remaining fraction makes the height drop fast: at half of
		// LifeTime it is about 1.6% of Height.
		cuspT = ( 1f - cuspT ) * ( 1f - cuspT ) * ( 1f - cuspT ) * ( 1f - cuspT ) * ( 1f - cuspT ) * ( 1f - cuspT );
		var curH = Height * cuspT;
		var rect = new Rect( -Screen.width / 2f, Y - curH / 2f, Screen.width, curH );
		Tex.pixelInset = rect;
		if(mElapsed >= LifeTime) {
			Destroy( gameObject );
		}
	}
}
