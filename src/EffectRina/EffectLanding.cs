/*
 * Fades the _TintColor alpha of every child renderer from its start value to zero over FadeTime,
 * then destroys the object at LifeTime.
 */
using UnityEngine;

public class EffectLanding : MonoBehaviour {
	public float LifeTime = 1f;
	public float FadeTime = 0.75f;
	
	private float mTime;
	private float mStartAlpha;
	private Color mColor;
	private Renderer[] maRenderers;
	
	// Use this for initialization
	void Start () {
		mTime = 0;
		
		maRenderers = GetComponentsInChildren<Renderer>();
		// The color, including its RGB, comes from the first renderer only, and that same color is
		// written back to every renderer.
		mColor = maRenderers[0].material.GetColor("_TintColor");
		mStartAlpha = mColor.a;
	}
	
	// Update is called once per frame
	void Update () {
		mTime += Time.deltaTime;
		
		float t = Mathf.Min(mTime / FadeTime, 1f);
		
		mColor.a = Mathf.Lerp(mStartAlpha, 0f, t);
		foreach(Renderer r in maRenderers) {
			r.material.SetColor("_TintColor", mColor);
		}
		
		if(mTime >= LifeTime) {
			Destroy(gameObject);
		}
	}
}
