using UnityEngine;

public class EffectColorChange : MonoBehaviour
{
	public Color Color = Color.cyan;

	Renderer[] mRenderes;

	// Use this for initialization
	void Start()
	{
		mRenderes = GetComponentsInChildren<Renderer>();
	}

	// Update is called once per frame
	void Update()
	{
		if (mRenderes == null)
		{
			return;
		}

		foreach (Renderer r in mRenderes)
		{
			// Renderer.materials returns per-renderer instances, so shared materials stay
			// unchanged; the color is reapplied every frame.
			foreach (Material mat in r.materials)
			{
				mat.color = Color;
			}
		}
	}
}
