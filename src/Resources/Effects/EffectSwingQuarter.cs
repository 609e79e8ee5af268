/*
 * Spins the object about Z at RotateSpeed degrees per second while fading the _TintColor alpha of
 * every child renderer to zero over FadeTime, and destroys it after LifeTime.
 */
using UnityEngine;

public class EffectSwingQuarter : MonoBehaviour {

	public float	LifeTime = 0.25f;

	public float	FadeTime = 0.25f;

	public float	RotateSpeed = 180.0f;

	private float	mTime;

	private float	mStartAlpha;

	private Color	mColor;

	private Renderer[]	maRenderers;

	// Use this for initialization
	void Start () {
		mTime = 0;
		maRenderers = GetComponentsInChildren<Renderer>();
		// The first renderer's colour is read and then applied to all renderers, so at least one
		// renderer must exist.
		mColor = maRenderers[0].material.GetColor( "_TintColor" );
		mStartAlpha = mColor.a;
	}
	
	// Update is called once per frame
	void Update () {
		mTime += Time.deltaTime;
		// For example, 0.125 s of a 0.25 s FadeTime gives t = 0.5, or half the starting alpha.
		float t = Mathf.Min( (mTime / FadeTime), 1.0f );
		mColor.a = Mathf.Lerp( mStartAlpha, 0, t );
		foreach( Renderer renderer in maRenderers )
		{
			renderer.material.SetColor("_TintColor", mColor );
		}

		transform.Rotate( 0, 0, Time.deltaTime * RotateSpeed );

		if( mTime >= LifeTime )
		{
			Destroy( gameObject );
		}
	}
}
