/*
 * Over LifeTime, blends the renderer's _TintColor from its original to EndColor and scales the
 * object up with a cubic ease-out toward EndScale times its start scale. During the last
 * AlphaFadeOutTime the alpha of the target color also falls to zero. The object is destroyed at
 * LifeTime.
 */
using UnityEngine;

public class EffectRitsuLastAround : MonoBehaviour {

	public Color EndColor;
	
	public float EndScale = 1.5f;
	
	public float LifeTime = 1.5f;
	public float AlphaFadeOutTime = 0.5f;
	
	
	
	private Material mMat;
	
	private Color mColorOrg;
	private Vector3 mScaleOrg;
	private Vector3 mEndScale;
	
	private float mElapsed;
	
	// Use this for initialization
	void Start () {
		mMat = GetComponentInChildren<Renderer>().material;
		mColorOrg = mMat.GetColor("_TintColor");
		mScaleOrg = transform.localScale;
		mEndScale = mScaleOrg*EndScale;
	}
	
	// Update is called once per frame
	void Update () {
		float dt = Time.deltaTime;

		// エフェクト更新
		mElapsed += dt;
		float t = Mathf.Min(mElapsed/LifeTime, 1f);
		
		Color end_color = EndColor;
		if(mElapsed >= LifeTime - AlphaFadeOutTime) {
			// 段々と透明になる
			float alpha_t = Mathf.Min((mElapsed - (LifeTime - AlphaFadeOutTime))/AlphaFadeOutTime, 1f);
			end_color.a = Mathf.Lerp(EndColor.a, 0f, alpha_t);
		}
		
		Color dest_color = Color.Lerp(mColorOrg, end_color, t);
		mMat.SetColor("_TintColor", dest_color);
		
		float s_t = 1f-(1f-t)*(1f-t)*(1f-t);
		transform.localScale = Vector3.Lerp(mScaleOrg, mEndScale, s_t);
		
		if(mElapsed >= LifeTime) {
			Destroy(gameObject);
		}
	}
}
