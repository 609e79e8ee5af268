/*
 * Shatters an elliptical area into triangle shards in a single pass. Start places Divides points
 * on an ellipse sized to EmitArea.e and clamped to the box, closing the ring. For each
 * neighbouring pair, CreateEffect walks outward along both edges from the centre and spawns an
 * EffectShield for each triangle. Each shard's direction is its position plus a forward bias of
 * CrashDirRate. Update destroys the emitter on its first frame.
 */
using UnityEngine;

public class EffectShieldEmitter : MonoBehaviour {
	[System.Serializable]
	public class Cube
	{
		public Vector3	c;
		public Vector3	e;
	}
	public Cube EmitArea;

	public GameObject	EffectParticle;

	public int		Divides = 16;

	// 飛んでいく方向に対する補正度。低いほど>飛んでいく>ノーマル準拠。
	public float	CrashDirRate = 2.0f;

	// 始点から終点へのベクトル
	public Vector3	LenVec_L = new Vector3( 0, 0, 1 );

	public Vector3	LenVec_R = new Vector3( 0.5f, 0, 1 );

	// 一つのベクトルを進める割合
	public Vector2	Range_T = new Vector2( 0.2f, 0.4f );


	void Start()
	{
		// Negative ends of the range are raised to 0.01 so that t values only grow.
		if( Range_T.x < 0 )
			Range_T.x = 0.01f;
		if( Range_T.y < 0 )
			Range_T.y = 0.01f;
		
		int n = Divides;
		Vector3[] pos = new Vector3[n + 1];
		float delta = Mathf.PI * 2 / n;
		for( int i = 0; i < n; i++ )
		{
			float t = delta * i;
			Vector3 vec = new Vector3( Mathf.Cos( t ), 0, Mathf.Sin( t ) );
			for( int axis = 0; axis < 3; axis++ )
			{
				// The ellipse is stretched past the box and then clamped, which flattens it toward
				// the box edges. With e.x = 2, cos = 1 gives 2.5, clamped to 2, while cos 45°
				// gives 1.77, which is kept.
				vec[axis] *= EmitArea.e[axis] * 1.25f;
				vec[axis] = Mathf.Clamp( vec[axis], -EmitArea.e[axis], EmitArea.e[axis] );
			}
			pos[i] = vec;
		}
		// Repeating the first point lets the last segment wrap back to the start.
		pos[n] = pos[0];

		for( int i = 0; i < n; i++ )
		{
			CreateEffect( pos[i], pos[i+1] );
		}
	}

	void CreateEffect( Vector3 iL, Vector3 iR )
	{
		float tL = 0;
		float tR = 0;

		tL += Random.Range( Range_T.x, Range_T.y );
		tR += Random.Range( Range_T.x, Range_T.y );
		
		Vector3 mainPoint = Vector3.zero;
		Vector3 pointL = mainPoint + iL * tL;
		Vector3 pointR = mainPoint + iR * tR;
		Vector3 crashDir = transform.forward * CrashDirRate;
		// Each step advances whichever edge lags behind, and the new triangle reuses the previous
		// edge point as mainPoint, forming a strip that runs until both edges reach t = 1.
		while( tL < 1 || tR < 1 )
		{
			Vector3 emitPos = EmitArea.c + (mainPoint + pointL + pointR) / 3;
			// The XZ layout is tilted by -90° about X and then placed in the object's orientation.
			Quaternion emitRot = transform.rotation * Quaternion.Euler(-90, 0, 0);
			emitPos = emitRot * emitPos;
			Vector3 emitDir = emitPos + crashDir;

			emitPos = emitPos + transform.position;

			emitDir.Normalize();

			GameObject createGo = (GameObject)GameObject.Instantiate( EffectParticle, emitPos, emitRot );
			EffectShield shield = createGo.GetComponent<EffectShield>();
			shield.SetPoints( mainPoint, pointL, pointR );
			shield.SetVelDir( emitDir );

			if( tL < tR )
			{
				tL += Random.Range( Range_T.x, Range_T.y );
				if( tL > 1 )
					tL = 1;
				mainPoint = pointL;
				pointL = iL * tL;
			}
			else 
			{
				tR += Random.Range( Range_T.x, Range_T.y );
				if( tR > 1 )
					tR = 1;
				mainPoint = pointR;
				pointR = iR * tR;
			}
		}
	}

	void Update()
	{
		Destroy( this.gameObject );
	}
}
