/*
 * A single flat mesh shard that drifts, spins and fades to endColor, then destroys itself.
 * SetPoints builds the mesh from points centred on their centroid, and SetVelDir stores the travel
 * direction; both take effect when called right after Instantiate, because Start runs later and
 * reads mVelDir. Start randomises lifetime, colour, velocity and torque. Update moves and damps
 * the shard and rewrites every vertex colour each frame.
 */
using UnityEngine;

[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (MeshRenderer))]
public class EffectShield : MonoBehaviour {
	[System.Serializable]
	public class Point
	{
		public Vector3 offset;
	}
	public Point[]		points;

	public Vector2		LifeTimeRange = new Vector2( 1, 2 );
	public Vector2		ScaleRange = new Vector2( 0.75f, 1.25f );
	public Vector2		TorqueRange = new Vector2( 90 * 1, 90 * 8 );
	public Vector2		VelocityRange = new Vector2( 3, 5 );
	public Vector2		RotRange = new Vector2( 30, 30 );
	public float		RotDamping = 0.01f;
	public float		VelDamping = 0.01f;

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
	Vector3				mVelDir;
	Vector3				mVelocity;

	public void SetPoints( Vector3 p0, Vector3 p1, Vector3 p2 )
	{
		if( points == null || points.Length == 0 )
		{
			points = new Point[3];
			points[0] = new Point();
			points[1] = new Point();
			points[2] = new Point();
		}
		if( points.Length == 3 )
		{
			// Offsets are taken relative to the centroid. For example, p0 = (0,0,0), p1 = (3,0,0)
			// and p2 = (0,3,0) give c = (1,1,0) and offsets (-1,-1,0), (2,-1,0), (-1,2,0).
			Vector3 c = (p0 + p1 + p2) / 3;
			points[0].offset = p0 - c;
			points[1].offset = p1 - c;
			points[2].offset = p2 - c;
		}

		// One vertex and one triangle index are made per point, so three points give the single
		// triangle 0, 1, 2.
		int idx = points.Length;

		vertices = new Vector3[idx];
		colors = new Color[idx];
		triangles = new int[idx];
		
		for( int i = 0; i < idx; i++ )
		{
			vertices[i] = points[i].offset;
			colors[i] = mMainColor;
			triangles[i] = i;
		}

		GetComponent<MeshFilter> ().mesh = mesh = new Mesh ();
		mesh.name = "Shield Particle";
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.triangles = triangles;
	}
	public void SetVelDir( Vector3 iDir )
	{
		mVelDir = iDir;
	}

	void Start()
	{
		mLifeTime = Random.Range( LifeTimeRange.x, LifeTimeRange.y );
		float rndColorRate = Random.value;
		mMainColor = Color.Lerp( centerColorA, centerColorB, rndColorRate );
		Quaternion qOffsetRot = Quaternion.Euler(
			Random.Range( -RotRange.x, RotRange.x ),
			Random.Range( -RotRange.y, RotRange.y ),
			0 );
		mVelocity = qOffsetRot * mVelDir * Random.Range( VelocityRange.x, VelocityRange.y );
		// Each axis is drawn from -TorqueRange.x to TorqueRange.y degrees per second, which is -90
		// to 720 by default.
		mTorque = new Vector3(
			Random.Range( -TorqueRange.x, TorqueRange.y ),
			Random.Range( -TorqueRange.x, TorqueRange.y ),
			Random.Range( -TorqueRange.x, TorqueRange.y ) );

	}
	
	void Update()
	{
		mElapsedTime += Time.deltaTime;

		transform.position += mVelocity * Time.deltaTime;
		// Damping is applied per frame rather than scaled by time, so it removes 1% of the speed
		// each frame at the default value.
		mVelocity -= mVelocity * VelDamping;

		transform.Rotate( Time.deltaTime * mTorque );
		mTorque -= mTorque * RotDamping;

		if( colors != null && mesh != null )
		{
			// lifeRate can pass 1 on the final frame, but Color.Lerp clamps its result to
			// endColor.
			float lifeRate = mElapsedTime / mLifeTime;
			Color c = Color.Lerp( mMainColor, endColor, lifeRate );
			for( int i = 0; i < colors.Length; i++ )
				colors[i] = c;
			mesh.colors = colors;
		}

		if( mElapsedTime < mLifeTime )
			return;

		Destroy( this.gameObject );
	}

}
