/*
 * Fades the tint alpha of every child renderer to zero over FadeTime while stretching the local Z
 * scale by up to ScaleZ, then destroys the object after LifeTime.
 */
using UnityEngine;

public class EffectDashGround : MonoBehaviour
{
	public float LifeTime = 1.0f;
	public float FadeTime = 0.75f;
	public float ScaleZ = 1.125f;

	float mTime;
	float mStartAlpha;
	Color mColor;
	Renderer[] maRenderers;
	Vector3 mStartScale;

	// Use this for initialization
	void Start()
	{
		mTime = 0.0f;
		maRenderers = GetComponentsInChildren<Renderer>();
		// Needs at least one child renderer whose material has _TintColor; that first color,
		// including its starting alpha, is applied to all renderers.
		mColor = maRenderers[0].material.GetColor("_TintColor");
		mStartAlpha = mColor.a;
		mStartScale = transform.localScale;
	}

	// Update is called once per frame
	void Update()
	{
		mTime += Time.deltaTime;

		float rate = Mathf.Min(mTime / FadeTime, 1.0f);
		mColor.a = Mathf.Lerp(mStartAlpha, 0.0f, rate);
		foreach (Renderer r in maRenderers)
		{
			r.material.SetColor("_TintColor", mColor);
		}

		Vector3 scale = mStartScale;
		scale.z += rate * ScaleZ;
		transform.localScale = scale;

		if (mTime < LifeTime)
		{
			return;
		}

		GameObject.Destroy(gameObject);
	}
}
