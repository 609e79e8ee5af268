/*
 * Drives the blurAmount of a MotionBlur on its parent along Curve over a lifetime, then destroys
 * itself and disables the blur. Setup must run right after instantiation so that the parent camera
 * is set before Start looks it up.
 */
using UnityEngine;

/// <summary>
/// カメラのモーションブラー
/// </summary>
public class SB_CameraMotionBlur : MonoBehaviour
{
    float mLifeTime;
    float mElapsed;


    private MotionBlur mMotionBlur;

    public AnimationCurve Curve;//下がるアニメーションカーブ


    void Start()
    {
        mElapsed = 0.0f;

        mMotionBlur = transform.parent.GetComponent<MotionBlur>();
        mMotionBlur.blurAmount = 0.0f;

    }
    void OnDestroy()
    {
        mMotionBlur.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        mElapsed += Time.deltaTime;

        if ( GameSequencer.Instance.dDebug && Input.GetMouseButton (1)) {
            mElapsed += mLifeTime;
        }

        // Curve is sampled by elapsed fraction, from 0 at start to 1 at the end; in debug, holding
        // the right mouse button jumps past the lifetime.
        float ratio = mElapsed / mLifeTime;

        float blur = Curve.Evaluate( ratio );

        mMotionBlur.blurAmount = blur;
        mMotionBlur.enabled = true; //MonoBehaviourの機能でenabledは定義されいてる。

        if (mElapsed>=mLifeTime)//時間が来たら終了
        {
            Destroy(gameObject);
        }

    }

    public void Setup( GameObject iGo , float iLifeTime )
    {
        mLifeTime = iLifeTime;
        if (mLifeTime <= 0) { Destroy(gameObject); }

        gameObject.transform.parent = iGo.transform;

        if (iGo.camera == null)
        {
            return;
        }

        mLifeTime = iLifeTime;
    }
}
