/*
 * Shakes the main camera vertically through a fixed list of offsets that alternate in sign and
 * shrink, then restores the camera and removes itself. FixedUpdate applies one offset per physics
 * step, moving the camera and tilting its look point by the same amount. Update counts up to
 * ShakeTime and then puts back the position captured at Start and looks at the stored target.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraShaker : MonoBehaviour
{
    public float ShakeRange = 1.0f;
    public float ShakeTime = 0.25f;

    float mTime;
    Camera mCamera;
    Vector3 mOrgCameraPos;
    Vector3 mOrgCameraTarget;
    List<float> mShakeList = new List<float>();
    int mShakeIndex;

    readonly float TARGET_FAR = 1000;

    void Start()
    {
        mCamera = Camera.main;
        mOrgCameraPos = mCamera.transform.position;
        // A point far along the view direction, so that LookAt can restore the original facing.
        mOrgCameraTarget = mOrgCameraPos + mCamera.transform.forward * TARGET_FAR;
        mTime = 0;
        mShakeIndex = 0;

        // ShakeRange 1 gives y offsets of -5, 5, -4, 4 and so on down to 1.
        mShakeList.Add(-5.0f * ShakeRange);
        mShakeList.Add(5.0f * ShakeRange);
        mShakeList.Add(-4.0f * ShakeRange);
        mShakeList.Add(4.0f * ShakeRange);
        mShakeList.Add(-3.0f * ShakeRange);
        mShakeList.Add(3.0f * ShakeRange);
        mShakeList.Add(-2.0f * ShakeRange);
        mShakeList.Add(2.0f * ShakeRange);
        mShakeList.Add(-1.0f * ShakeRange);
        mShakeList.Add(1.0f * ShakeRange);
    }

    void Set(float iRange, float iTime)
    {

    }

    void Update()
    {
        mTime += Time.deltaTime;
        if(mTime >= ShakeTime)
        {
            mCamera.transform.position = mOrgCameraPos;
            mCamera.transform.LookAt(mOrgCameraTarget);
            Destroy(gameObject);
        }
    }

    void FixedUpdate()
    {
        // The list is used once; after the tenth step the camera holds its last offset until
        // ShakeTime ends.
        if(mShakeList.Count == mShakeIndex)
        {
            return;
        }
        mOrgCameraTarget = mOrgCameraPos + mCamera.transform.forward * TARGET_FAR;
        Vector3 sv = new Vector3(0, mShakeList[mShakeIndex], 0);
        mCamera.transform.LookAt(mOrgCameraTarget + sv);
        mCamera.transform.position = mOrgCameraPos + sv;
        ++mShakeIndex;
    }
}
