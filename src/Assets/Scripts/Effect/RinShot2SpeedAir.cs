/*
 * Shifts a child mesh's UVs by Offset per second each frame and tracks the total shift in mOffset;
 * once its y magnitude reaches 1 the object is destroyed, or the count restarts when dDebug is
 * set.
 */
using UnityEngine;

public class RinShot2SpeedAir : MonoBehaviour {
	public Material Material;
	public float OffsetU;
	public Vector2 Tiling;
	public Vector2 Offset;
	public bool dDebug;
	Vector2 mOffset;
	Mesh Mesh;
	Vector2[] UVs;

	void Start() {
		Mesh = GetComponentInChildren<MeshFilter>().mesh;
		UVs = new Vector2[Mesh.uv.Length];
		for(var i = 0 ; i < Mesh.uv.Length ; i++) {
			UVs[i].x += OffsetU;
		}
	}

	void Update() {
		if(Material == null) {
			return;
		}
		if(Mathf.Abs( mOffset.y ) >= 1.0f) {
			if(dDebug) {
				mOffset.y = 0f;
			} else {
				Destroy( gameObject );
			}
			return;
		}
		mOffset += Time.deltaTime * Offset;
		for(var i = 0 ; i < Mesh.uv.Length ; i++) {
			UVs[i] = Mesh.uv[i] + Time.deltaTime * Offset;
		}
		Mesh.uv = UVs;
	}
}
