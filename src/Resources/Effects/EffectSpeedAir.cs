/*
 * Spins the object to a random roll, then scrolls the child mesh UVs by Offset per second,
 * destroying the object when the accumulated Offset.y reaches 1.
 */
using UnityEngine;

public class EffectSpeedAir : MonoBehaviour {
	public Material		Material;

	public Vector2		Tiling;

	public Vector2		Offset;

	Vector2				mOffset;

	Mesh				Mesh;

	Vector2[]			UVs;
	
	void Start()
	{
		transform.Rotate( 0, 0, Random.Range( 0.0f, 360.0f ) );
		Mesh = GetComponentInChildren<MeshFilter>().mesh;
		UVs = new Vector2[Mesh.uv.Length];
		float adv = Random.Range( 0.0f, 1.0f );
		for( int i = 0; i < Mesh.uv.Length; ++i )
		{
			UVs[i].x += adv;
		}
	}

	void Update()
	{
		if( Material == null )
			return;
		if( Mathf.Abs( mOffset.y ) >= 1.0f )
		{
			Destroy( this.gameObject );
			return;
		}

		mOffset += Time.deltaTime * Offset;

		for( int i = 0; i < Mesh.uv.Length; ++i )
		{
			// Adding to the mesh's current UVs makes the scroll accumulate within the mesh, while
			// mOffset tracks the total; Offset.y = 0.5 lasts about 2 seconds.
			UVs[i] = Mesh.uv[i] + Time.deltaTime * Offset;
		}
		Mesh.uv = UVs;
	}
}
