/*
 * Draws a full-screen horizontal and vertical line from two copies of Tex, their alpha pulsing
 * within AlphaRange once per AlphaFreqTime seconds. The crossing point eases from mBasePos to
 * TargetPos over FollowTime. SetTargetPos restarts that ease from the current point, FadeIn starts
 * it from off-screen, and FadeOut sends it back off-screen.
 */
using UnityEngine;

public class GUICrossLine : MonoBehaviour {
	public GUITexture Tex;
	public float FollowTime = 0.25f;
	public Color LineColor = Color.white;
	public Vector2 AlphaRange = new Vector2( 0.25f, 0.75f );
	public float AlphaFreqTime = 0.75f;
	public float Z;
	public Vector2 TargetPos;
	public float W = 2f;
	public float H = 2f;
	public Vector2 FadeInPos = new Vector2( 0f, 0f );
	public Vector2 FadeOutPos = new Vector2( 640f, 480f );
	GUITexture mTexX;
	GUITexture mTexY;
	float mElapsed;
	float mDegree;
	float mLocalElapsed;
	Vector2 mBasePos;

	void Start() {
		mTexX = Instantiate( Tex ) as GUITexture;
		mTexY = Instantiate( Tex ) as GUITexture;
		FadeInPos = new Vector2( -Screen.width, -Screen.height );
		FadeOutPos = FadeInPos;
		mBasePos = new Vector3( FadeInPos.x, FadeInPos.y, Z );
		mElapsed = 0f;
		mLocalElapsed = 0f;
		mDegree = 0f;
	}

	Vector2 CalcedPos() {
		var delta = Mathf.Clamp( mLocalElapsed / FollowTime, 0f, 1f );
		// Ease-out quadratic: halfway through FollowTime the cross has covered 75% of the way to
		// its target.
		delta = 1f - ( 1f - delta ) * ( 1f - delta );
		var p = Vector2.Lerp( mBasePos, TargetPos, delta );
		return p;
	}

	void Update() {
		mElapsed += Time.deltaTime;
		mLocalElapsed += Time.deltaTime;
		mDegree += Time.deltaTime * 360f / AlphaFreqTime;
		if(mDegree >= 360f) {
			mDegree -= 360f;
		}
		var p = CalcedPos();
		var color = LineColor;
		var degreeDelta = ( 1f + Mathf.Sin( Mathf.Deg2Rad * mDegree ) ) / 2f;
		color.a = Mathf.Min( AlphaRange.x + degreeDelta * ( AlphaRange.y - AlphaRange.x ), 1f );
		mTexX.color = color;
		mTexY.color = color;
		mTexX.pixelInset = new Rect( -Screen.width, p.y - H / 2, Screen.width * 2, H );
		mTexY.pixelInset = new Rect( p.x - W / 2, -Screen.height, W, Screen.height * 2 );
	}

	public void SetTargetPos( Vector2 iP ) {
		// Starting from the current eased point stops the cross from jumping when the target
		// changes mid-move.
		mBasePos = CalcedPos();
		mLocalElapsed = 0f;
		TargetPos = iP;
	}
	public void FadeIn( Vector2 iTarget ) {
		mBasePos = FadeInPos;
		SetTargetPos( iTarget );
	}
	public void FadeOut() {
		SetTargetPos( FadeOutPos );
	}
}
