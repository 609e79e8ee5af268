/*
 * Takes over every renderer under the parent, switching its material to the named shader and
 * texture. It then blends the color property from StartColor to TopColor over the TopTimeRate
 * share of LifeTime, then on to EndColor, and finally destroys only this object.
 */
using UnityEngine;

public class EffectEnemyABColorChanger : MonoBehaviour
{
	public string ShaderName = "Particles/Alpha Blended";
	public Texture Tex;
	public Color StartColor;
	public Color TopColor;
	public Color EndColor;
	public string ColorName = "_Color";
	public float TopTimeRate = 0.5f;
	public float LifeTime = 1.5f;

	float mElapsed = 0;
	Renderer[] mRenderers;

	// Use this for initialization
	void Start()
	{
		mElapsed = 0;
		// Requires a parent, and gathers the renderers of the parent and all its descendants, this
		// object included.
		mRenderers = transform.parent.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in mRenderers)
		{
			r.material.shader = Shader.Find(ShaderName);
			r.material.mainTexture = Tex;
			r.material.SetColor(ColorName, StartColor);
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (mRenderers == null)
		{
			return;
		}

		mElapsed += Time.deltaTime;
		float rate = 0;
		float topTime = LifeTime * TopTimeRate;
		Color color;
		if (mElapsed < topTime)
		{
			rate = Mathf.Min(mElapsed / topTime, 1);
			color = Color.Lerp(StartColor, TopColor, rate);
		}
		else
		{
			rate = Mathf.Min((mElapsed - topTime) / (LifeTime - topTime), 1);
			color = Color.Lerp(TopColor, EndColor, rate);
		}

		foreach (Renderer r in mRenderers)
		{
			if (r == null)
			{
				// A destroyed renderer ends the loop, which leaves the later renderers unchanged
				// this frame.
				break;
			}
			if (r.material.HasProperty(ColorName) == false)
			{
				Debug.Log(ColorName + " is Notfound !");
			}
			r.material.SetColor(ColorName, color);
		}

		if (mElapsed < LifeTime)
		{
			return;
		}

		GameObject.Destroy(gameObject);
	}
}
