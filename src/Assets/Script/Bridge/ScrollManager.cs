/*
 * Scrolls spawned scenery toward negative local Z at a speed that accelerates up to VelMax or
 * brakes toward BrakeTo, and tints a material while accelerating. Each LateUpdate moves every
 * Outer and Side copy back, destroys copies below LimitZMin, and spawns a new pair ObjectOffset
 * beyond the furthest Side copy while the spawn tracker is below PopZPos. Accelate and Braking
 * switch between the two modes, Init clears every copy, and ForceEnd jumps straight to full speed
 * and full tint.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollManager : MonoBehaviour
{
	public GameObject Outer;
	public GameObject Side;

	public float PopZPos = 50.0f;
	public float ObjectOffset = 10.0f;
	public float LimitZMin = -10.0f;

	private bool IsAccel;
	private bool IsBrake;

	public float Accel;
	public float VelMax;
	public float BrakeTo = 1.5f;
	public float BrakeRate = 0.05f;
	private float mVel;

	private float mLastPopPosZ;

	public Material GreenLight;
	public Color ColorFrom;
	public Color ColorTo;
	private float mColorDelta;

	List<GameObject> maOuters = new List<GameObject>();
	List<GameObject> maSiders = new List<GameObject>();

	/// <summary>
	/// シングルトンパターン
	/// </summary>
	public static ScrollManager Inst { get; private set; }
	void Start()
	{
		Inst = this;
		Init();
		Braking();
	}

	void LateUpdate()
	{
		// Distance uses the speed from before this frame's acceleration or braking.
		float move = mVel * Time.deltaTime;
		// With no Side copies left, the new pair lands at -ObjectOffset; with the default 10 that
		// is -20 + 10 = -10.
		float pop = -ObjectOffset * 2.0f;


		if ( IsAccel ) {
			mVel = Mathf.Min( mVel + Accel * Time.deltaTime, VelMax );
			mColorDelta = Mathf.Min( mColorDelta + Time.deltaTime, 1.0f );
		}
		else {
			mColorDelta = Mathf.Max( mColorDelta - Time.deltaTime, 0.0f );
		}

		Color color = Color.Lerp( ColorFrom, ColorTo, mColorDelta );
		// Sets the colour on the material itself, so every renderer using it takes the tint.
		GreenLight.SetColor( "_TintColor", color );

		// ブレーキ
		if ( IsBrake && mVel >= BrakeTo ) {
			// Braking removes a share of the current speed each frame: speed 10, frame 0.02 s and
			// rate 0.05 take off 0.01, and the result never drops below BrakeTo.
			float delta = mVel * Time.deltaTime * BrakeRate;
			mVel = Mathf.Max( mVel - delta, BrakeTo );
		}


		for ( int i = 0; i < maOuters.Count; i++ ) {
			GameObject obj = maOuters[i];
			Vector3 pos2 = obj.transform.localPosition;
			pos2.z -= move;
			obj.transform.localPosition = pos2;

			if ( LimitZMin <= pos2.z ) continue;


			Destroy( obj );
			maOuters.Remove( obj );
			// Steps back after removal so the element shifted into slot i is not skipped.
			i--;
		}

		for ( int i = 0; i < maSiders.Count; i++ ) {
			GameObject obj = maSiders[i];
			Vector3 pos2 = obj.transform.localPosition;
			pos2.z -= move;
			obj.transform.localPosition = pos2;
			
			if ( LimitZMin <= pos2.z ) {
				if ( pop < pos2.z ) {
					pop = pos2.z;
				}
				continue;
			}

			Destroy( obj );
			maSiders.Remove( obj );
			i--;
		}

		// Spawns at most one pair per frame, and each spawn moves the tracker ObjectOffset further
		// ahead.
		if ( mLastPopPosZ < PopZPos ) {
			GameObject obj = (GameObject)Instantiate( Outer, transform.position, Outer.transform.rotation );
			obj.transform.parent = transform;
			obj.transform.localPosition = Vector3.forward * ( pop + ObjectOffset );
			maOuters.Add( obj );
			
			obj = (GameObject)Instantiate( Side, transform.position, Side.transform.rotation );
			obj.transform.parent = transform;
			obj.transform.localPosition = Vector3.forward * ( pop + ObjectOffset );
			maSiders.Add( obj );
			
			mLastPopPosZ += ObjectOffset;
		}

		mLastPopPosZ -= move;
	}

	public void Init()
	{
		mLastPopPosZ = LimitZMin;
		mColorDelta = 0.0f;
		IsAccel = false;

		foreach ( GameObject o in maOuters ) {
			Destroy( o );
		}
		foreach ( GameObject o in maSiders ) {
			Destroy( o );
		}
		
		maOuters = new List<GameObject>();
		maSiders = new List<GameObject>();
	}

	public void ForceEnd()
	{
		IsAccel = true;
		mVel = VelMax;
		mColorDelta = 1.0f;
	}

	public void Accelate()
	{
		IsAccel = true;
		IsBrake = false;
	}

	public void Braking()
	{
		IsAccel = false;
		IsBrake = true;
	}
}
