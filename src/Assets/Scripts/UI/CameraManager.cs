/*
 * Owns the scene's cameras as a singleton. It shakes its own transform around the position
 * captured in Start, plays the orthographic camera's move animations, switches to the perspective
 * camera and spawns motion blur on it. Each switch also retargets the effect camera's CameraCopy
 * so it follows the active view. Inst is set in Start, so other scripts can use it only after this
 * component has started.
 */
using System;
using UnityEngine;

/// <summary>
/// カメラ管理
/// </summary>
public class CameraManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Inst      = this;
        mPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        // Position is rebuilt from the stored base every frame, so shake offsets never accumulate
        // and any other movement of this transform is overwritten.
        Vector3 pos = mPosition;
	
		if ( IsShaking ){
			mIndex ++;
			// mIndex toggles between 0 and 1, so UpDown alternates between up and down each frame.
			if( mIndex == 2 ){
				mIndex = 0;
			}

			Vector3 dir = Vector3.up;
			float rate = 0;
			switch (mDir) {
				case ShakeDir.UpDown :
					if(mIndex == 1) {
						dir = Vector3.down;
					}
					// The offset shrinks linearly with the remaining time: ShakeTime 0.5, rest
					// 0.25 and ShakeRateUD 0.2 give 0.1 before mRate is applied.
					rate = (mShakeRest / mShakeTime ) * ShakeRateUD;

				break;

				case ShakeDir.Random :
					dir = UnityEngine.Random.onUnitSphere;
					rate = ( mShakeRest / mShakeTime ) * ShakeRateRandom;
				break;
			}

			// With a curve, mRate is replaced by the curve sampled at progress 0 to 1, so the
			// curve shapes the offset on top of the linear decay.
			if( mCurve != null ){
				mRate = mCurve.Evaluate( 1.0f - mShakeRest / mShakeTime );
			}
            pos += dir * rate * mRate;

			mShakeRest -= Time.deltaTime;
			if(mShakeRest <= 0) {
				IsShaking = false;
			}
		}

        transform.position = pos;
	}

	public void Shake( ShakeTimeType iType , ShakeDir iDir , float iRate = 1.0f ){
		IsShaking = true;
		// ShakeTimes is indexed by the enum's order, so it needs an entry for each ShakeTimeType
		// in use, up to four.
		mShakeRest = mShakeTime = ShakeTimes[(int)iType];
		mDir = iDir;
		mRate = iRate;
		mCurve = null;
	}

	public void Shake( float iTime , AnimationCurve iCurve , ShakeDir iDir) {
		IsShaking = true;
		mShakeRest = mShakeTime = iTime;
		mDir = iDir;
		mRate = 1.0f;
		mCurve = iCurve;
	}

	public void MoveOrtho( MoveType iType ) {
		mType = iType;
		OrthoCamera.gameObject.SetActive (true);
		// AnimNames is indexed by MoveType order, Begining first and then ToBattle.
		OrthoCamera.animation.Play (AnimNames [(int)mType]);

		
		// エフェクトカメラのターゲットを変更
		EffectCamera.GetComponent<CameraCopy> ().Target = OrthoCamera;
	}

	// よーいの加速度を残したまま切り替え
	public void ChangeToPerspective() {
		OrthoCamera.gameObject.SetActive (false);
		PerspectiveCamera.gameObject.SetActive (true);
		ScrollManager.Inst.Braking();

		// エフェクトカメラのターゲットを変更
		EffectCamera.GetComponent<CameraCopy> ().Target = PerspectiveCamera;
	}

	public void ForceEnd() {

		// 終わらせる
		// テキトーやで?
		OrthoCamera.animation [AnimNames [(int)mType]].time = OrthoCamera.animation [AnimNames [(int)mType]].length;
		IsShaking = false;
	}


	/// <summary>
	/// モーションブラーを生成します
	/// </summary>
	public void CreateMotionBlur(float iTime) {
		if(MotionBlur == null) {
			return;
		}
		GameObject go = (GameObject)Instantiate(MotionBlur);
		//実行する
		SB_CameraMotionBlur cm = go.GetComponent <SB_CameraMotionBlur>(); //コンポーネント取得。 
		// The blur is parented to the perspective camera, which must carry the MotionBlur
		// component.
		cm.Setup (PerspectiveCamera.gameObject , iTime);

	}

	public bool dDebug;
    public Camera OrthoCamera;
    public Camera PerspectiveCamera;
    public Camera UICamera;
    public Camera EffectCamera;

	public GameObject MotionBlur;

    public String[] AnimNames;
    public bool IsShaking;
    public float ShakeRateUD;
    public float ShakeRateRandom;

    public enum ShakeDir {
        UpDown ,
        Random ,
    }

    public enum ShakeTimeType {
		VeryShort ,
        Short,
		Normal,
		Long
    }

    public enum MoveType {
        Begining,
        ToBattle,
    }

    public static CameraManager Inst { get; private set; }

    public UnityEngine.Camera GetCamera()
    {
        return UnityEngine.Camera.main;
    }

	public Rect dRect = new Rect(180, 300, 80, 20);
	void OnGUI(){
		if (!dDebug) {
			return;
		}

		Rect rect = dRect;
		if(UnityEngine.GUI.Button(rect , "Short")) {
			Shake (ShakeTimeType.Short, ShakeDir.UpDown, 1);
		}
		rect.y += rect.height;
		if(UnityEngine.GUI.Button(rect , "Long")) {
			Shake (ShakeTimeType.Normal, ShakeDir.UpDown, 1);
		}
		rect.y += rect.height;
		if(UnityEngine.GUI.Button(rect , "Short R")) {
			Shake (ShakeTimeType.Short, ShakeDir.Random, 1);
		}
		rect.y += rect.height;
		if(UnityEngine.GUI.Button(rect , "Long R")) {
			Shake (ShakeTimeType.Normal, ShakeDir.Random, 1);
		}
		rect.y += rect.height;
		// This debug button only toggles the two camera objects, without the animation or the
		// effect-camera retargeting that MoveOrtho does.
		if(UnityEngine.GUI.Button(rect , "Ortho")) {
			OrthoCamera.gameObject.SetActive (true);
			PerspectiveCamera.gameObject.SetActive (false);
		}
		rect.y += rect.height;
		if(UnityEngine.GUI.Button(rect , "Perspecthive")) {
			ChangeToPerspective ();
		}
		rect.y += rect.height;
	}

    public float[] ShakeTimes;

    private ShakeDir mDir;
    private float mRate;
    private Vector3 mPosition;
	private int mIndex;
	private AnimationCurve mCurve;
    private MoveType mType;

    private float mShakeTime;
    private float mShakeRest;
}
