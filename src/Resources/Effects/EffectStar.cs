/*
 * Builds a star-shaped fan mesh made of a centre vertex plus frequency copies of points rotated
 * about Z, where each pair of neighbouring rim vertices forms a triangle with the centre. Start
 * builds the mesh and randomises lifetime, colour, velocity, orientation, spin and scale. Update
 * applies scaled gravity and per-frame damping, spins the star, fades all vertex colours to
 * endColor, and destroys the object after its lifetime.
 */
using UnityEngine;

[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (MeshRenderer))]
public class EffectStar : MonoBehaviour {
	[System.Serializable]
	public class Point
	{
		public Vector3 offset;
	}
	public Point[]		points;

	public int			frequency = 1;

	public Vector2		LifeTimeRange = new Vector2( 1, 2 );
	public Vector2		ScaleRange = new Vector2( 0.75f, 1.25f );
	public Vector2		TorqueRange = new Vector2( 90 * 1, 90 * 8 );
	public Vector2		VelocityRange = new Vector2( 3, 5 );
	public Vector2		RotRange = new Vector2( 30, 30 );
	public float		RotDamping = 0.01f;
	public float		VelDamping = 0.01f;
	public float		FeelGravity;

	public Color		centerColorA;
	public Color		centerColorB;

	public Color		endColor;
	
	Mesh				mesh;
	Vector3[]			vertices;
	Color[]				colors;
	int[]				triangles;

	float				mLifeTime;
	float				mElapsedTime;
	Color				mMainColor;
	Vector3				mTorque;
	Vector3				mVelocity;


	void Start()
	{
		GetComponent<MeshFilter> ().mesh = mesh = new Mesh ();
		mesh.name = "Star Mesh";

		if( frequency < 1 )
			frequency = 1;

		if( points == null || points.Length == 0 )
		{
			// With no points given, a single point at the origin is used.
			points = new Point[1];
			points[0] = new Point();
		}
		// Three points are replaced by a fixed triangle whose centroid is the origin.
		if( points.Length == 3 )
		{
			float sqrt = Mathf.Sqrt(2);
			points[0].offset = new Vector3( 0, sqrt / 3, 0 );
			points[1].offset = new Vector3( sqrt / 4, -sqrt / 6, 0 );
			points[2].offset = new Vector3( -sqrt / 4, -sqrt / 6, 0 );
		}

		mLifeTime = Random.Range( LifeTimeRange.x, LifeTimeRange.y );
		float rndColorRate = Random.value;
		mMainColor = Color.Lerp( centerColorA, centerColorB, rndColorRate );
		Quaternion qOffsetRot = Quaternion.Euler(
			Random.Range( -RotRange.x, RotRange.x ),
			Random.Range( -RotRange.y, RotRange.y ),
			0 );
		mVelocity = qOffsetRot * transform.forward
			* Random.Range( VelocityRange.x, VelocityRange.y );
		// The orientation is randomised only after velocity has been taken from the spawn-time
		// forward direction.
		transform.rotation = Random.rotation;
		mTorque = new Vector3(
			Random.Range( -TorqueRange.x, TorqueRange.y ),
			Random.Range( -TorqueRange.x, TorqueRange.y ),
			Random.Range( -TorqueRange.x, TorqueRange.y ) );

		// A Z scale of 0 keeps the star flat.
		transform.localScale = new Vector3(
			Random.Range( ScaleRange.x, ScaleRange.y ),
			Random.Range( ScaleRange.x, ScaleRange.y ),
			0 );
		
		// For example, frequency 2 with 3 points gives idx = 6, which means 7 vertices (index 0 is
		// the centre at zero), 18 triangle indices and a step of -60°.
		int idx = frequency * points.Length;

		vertices = new Vector3[idx + 1];
		colors = new Color[idx + 1];
		triangles = new int[idx * 3];
		
		float delta = -360f / (idx);
		colors[0] = mMainColor;

		int iplus = 1;
		int itriangles = 1;

		for( int i = 0; i < frequency; i++ )
		{
			for( int j = 0; j < points.Length; j++ )
			{
				// Vertex k is rotated by delta*(k-1). Slots 3k-3 are left at 0, the centre, so
				// triangle k becomes (0, k, k+1).
				vertices[iplus] = Quaternion.Euler( 0, 0, delta * (iplus - 1) ) * points[j].offset;
				colors[iplus] = mMainColor;
				triangles[itriangles+0] = iplus;
				triangles[itriangles+1] = iplus + 1;
				iplus++;
				itriangles += 3;
			}
		}

		// The last triangle's index would be idx+1, past the rim, so it is wrapped back to vertex
		// 1 to close the fan.
		triangles[triangles.Length-1] = 1;

		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.triangles = triangles;
	}

	void Update()
	{
		mElapsedTime += Time.deltaTime;

		transform.position += mVelocity * Time.deltaTime;
		// FeelGravity scales Physics.gravity, and 0 disables falling.
		mVelocity += FeelGravity * Physics.gravity * Time.deltaTime;
		mVelocity -= mVelocity * VelDamping;
		transform.Rotate( Time.deltaTime * mTorque );
		mTorque -= mTorque * RotDamping;

		float lifeRate = mElapsedTime / mLifeTime;
		Color c = Color.Lerp( mMainColor, endColor, lifeRate );
		for( int i = 0; i < colors.Length; i++ )
			colors[i] = c;
		mesh.colors = colors;

		if( mElapsedTime < mLifeTime )
			return;
		
		Destroy( this.gameObject );
	}
}
