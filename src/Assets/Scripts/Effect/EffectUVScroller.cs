/*
 * Scrolls the main texture of the first child MeshRenderer by Col.Offset scaled by Col.Speed per
 * second, keeping the offset near zero; Reset returns it to zero.
 */
using UnityEngine;

public class EffectUVScroller : MonoBehaviour {

	public Material Mat;
	public Params_t Col;

	void Start() {
		var rend = GetComponentInChildren<MeshRenderer>();
		if(rend == null) { return; }
		Mat = rend.material;
	}

	public void Reset() {
		if(Mat == null) { return; }
		Mat.SetTextureOffset( "_MainTex", Vector2.zero );
	}

	void Update() {
		if(Mat == null) { return; }
		var offset = Mat.GetTextureOffset( "_MainTex" );
		offset += Col.Offset * Time.deltaTime * Col.Speed;
		// Subtracting the rounded value keeps each component within ±0.5; for example, 1.3 becomes
		// 0.3.
		offset.x -= Mathf.RoundToInt( offset.x );
		offset.y -= Mathf.RoundToInt( offset.y );
		Mat.SetTextureOffset( "_MainTex", offset );
	}
}
