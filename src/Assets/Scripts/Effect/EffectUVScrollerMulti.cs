/*
 * Scrolls the main texture and bump map of a child mesh's material each frame, using the Col and
 * Alpha offset directions and speeds.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EffectUVScrollerMulti : MonoBehaviour {

	public Material Mat;
	public Params_t Col;
	public Params_t Alpha;

	void Start() {
		var rend = GetComponentInChildren<MeshRenderer>();
		if(rend == null) { return; }
		Mat = rend.material;
	}

	void UpdateTexture( Material iMat, string iName, Vector2 iOffset, float iSpeed ) {
		var offset = iMat.GetTextureOffset( iName );
		offset += iOffset * Time.deltaTime * iSpeed;
		// Subtracting the nearest integer keeps each axis within about -0.5 to 0.5, so 1.3 becomes
		// 0.3.
		offset.x -= Mathf.RoundToInt( offset.x );
		offset.y -= Mathf.RoundToInt( offset.y );
		iMat.SetTextureOffset( iName, offset );
	}

	void Update() {
		UpdateTexture( Mat, "_MainTex", Col.Offset, Col.Speed );
		UpdateTexture( Mat, "_BumpMap", Alpha.Offset, Alpha.Speed );
	}
}
