/*
 * Spins about Y while Delta climbs toward 1 at Speed per second, and TornadoCalculator turns Delta
 * into a point on a rising spiral. Two timers build up by EmitRateMain and EmitRateSub, and each
 * time one crosses 1 the main or sub effect spawns at the spiral point, aimed at the look point,
 * with particle size scaled by Delta within its scale range. Once Delta passes 1 the object is
 * destroyed.
 */
using UnityEngine;

public class Tornado : MonoBehaviour {
	public float Speed = 1f;							//	わたぼこりの移動速度。
	public float RotY;
	[RangeAttribute( 0, 1f )]
	public float Delta;
	[RangeAttribute( 0, 100 )]
	public float EmitRateMain = 0.1f;
	public Vector2 EffectMainScaleRange = new Vector2( 0f, 1f );
	[RangeAttribute( 0, 100 )]
	public float EmitRateSub = 0.1f;
	public Vector2 EffectSubScaleRange = new Vector2( 0f, 1f );
	public TornadoCalculator Calculator;
	public GameObject EffectMain;							//	わたぼこりメインエフェクト。
	public GameObject EffectSub;							//	わたぼこりサブエフェクト。
	public Vector3 RotOffset = new Vector3( 90f, 0f, 0f );	//	わたぼこりエフェクトの回転。
	float mEmitTimeMain;										//	わたぼこりメイン生成用タイマー。
	float mEmitTimeSub;									//	わたぼこりサブ生成用タイマー。

	void Start() {
		mEmitTimeMain = 0f;
		mEmitTimeSub = 0f;
	}

	void Update() {
		var euler = transform.rotation.eulerAngles;
		euler.y += Time.deltaTime * RotY;
		transform.rotation = Quaternion.Euler( euler );
		Delta += Speed * Time.deltaTime;
		var posCenter = Calculator.Get( transform, Delta );
		if(Delta > 1f) {								//	デルタ処理。
			Delta -= 1f;
			Destroy( gameObject );
		} else {
			// With EmitRateMain 0.1 the timer crosses 1 after 10 seconds; subtracting 1 instead of
			// zeroing carries leftover time into the next spawn.
			mEmitTimeMain += Time.deltaTime * EmitRateMain;
			if(mEmitTimeMain >= 1f) {				//	わたぼこりメイン生成。
				mEmitTimeMain -= 1f;
				if(EffectMain != null) {
					var fx = Instantiate( EffectMain, posCenter, Quaternion.identity ) as GameObject;
					var scale = Mathf.Lerp( EffectMainScaleRange.x, EffectMainScaleRange.y, Delta );
					var lookat = transform.position + Calculator.GetLook();
					fx.transform.LookAt( lookat );
					// RotOffset is applied after LookAt in the effect's local frame, by default
					// tilting it 90 degrees about X.
					fx.transform.rotation *= Quaternion.Euler( RotOffset );
					fx.particleSystem.startSize *= scale;
				}
			}
			mEmitTimeSub += Time.deltaTime * EmitRateSub;
			if(mEmitTimeSub >= 1f) {				//	わたぼこりサブ生成。
				mEmitTimeSub -= 1f;
				if(EffectSub != null) {
					var fx = Instantiate( EffectSub, posCenter, Quaternion.identity ) as GameObject;
					var scale = Mathf.Lerp( EffectSubScaleRange.x, EffectSubScaleRange.y, Delta );
					var lookat = transform.position + Calculator.GetLook();
					fx.transform.LookAt( lookat );
					fx.transform.rotation *= Quaternion.Euler( RotOffset );
					fx.particleSystem.startSize *= scale;
				}
			}
		}
	}

	void OnDrawGizmos() {
		var size = 0.5f;
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere( Calculator.Get( transform, Delta ), size );
		Gizmos.color = Color.green;
		Gizmos.DrawSphere( transform.position + Calculator.GetLook(), size );
	}
}
