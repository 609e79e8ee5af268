/*
 * Fades a full-screen texture between clear and black or white. Fade picks the start and end
 * colours and a duration, and Update lerps the texture colour over time until IsDone. Other
 * scripts reach it through Inst, which is set in Start.
 */
using UnityEngine;

public class FadeMask : MonoBehaviour
{
    public enum FadeType
    {
        WhiteIn,
        BlackIn,
        WhiteOut,
        BlackOut,
    }

    public enum SpeedType
    {
        Normal,
        Fast,
    }

	[HideInInspector]
    public bool dDebug;
    UITexture mUI;

    public static FadeMask Inst { get; private set; }

    float mEndTime;
    float mElapsed;
    bool mDone;
    Color mStartColor;
    Color mEndColor;
    public float FadeTimeNormal = 0.5f;
    public float FadeTimeFast = 0.25f;
    public bool IsDone { get; private set; }

	// Use this for initialization
	void Start () {
		mUI	= GetComponent<UITexture>();
        IsDone = true;

        Inst = this;
	}

    public void Fade(FadeType iType,float iFadeTime)
    {
        switch (iType)
        {
            // In fades go from opaque to transparent and Out fades go from transparent to opaque,
            // in the chosen colour.
            case FadeType.BlackIn:
                mStartColor = mEndColor = Color.black;
                mEndColor.a = 0;
                break;
            case FadeType.BlackOut:
                mStartColor = mEndColor = Color.black;
                mStartColor.a = 0;
                mEndColor.a = 1;
                break;
            case FadeType.WhiteIn:
                mStartColor = mEndColor = Color.white;
                mEndColor.a = 0;
                break;
            case FadeType.WhiteOut:
                mStartColor = mEndColor = Color.white;
                mStartColor.a = 0;
                mEndColor.a = 1;
                break;
        }

        // Restarting the clock and clearing IsDone lets a new fade replace one that is already
        // running.
        mEndTime = iFadeTime;
        mElapsed = 0;
        IsDone = false;
    }

    public void Fade(FadeType iType, SpeedType iSpeed)
    {
        // The speed preset maps to the inspector times FadeTimeNormal or FadeTimeFast.
        float fadeTime = 0;
        switch (iSpeed)
        {
            case SpeedType.Normal:
                fadeTime = FadeTimeNormal;
                break;
            case SpeedType.Fast:
                fadeTime = FadeTimeFast;
                break;
        }
        Fade(iType, fadeTime);
    }

    public void ForceEnd()
    {
        // Pushing elapsed past the end lets Update clamp it and apply the end colour at once;
        // nothing happens if no fade is running.
        mElapsed += mEndTime;
        Update();
    }

	// Update is called once per frame
	void Update () {
        if (IsDone)
            return;

        // Elapsed is clamped to the duration so the lerp ends exactly on the end colour; 0.2 s
        // into a 0.5 s black in, per is 0.4 and alpha is 0.6.
        mElapsed = Mathf.Min( mElapsed + Time.deltaTime , mEndTime);
        float per = mElapsed/mEndTime;

        Color color = Color.Lerp(mStartColor, mEndColor, per);
		mUI.color = color;

        if (mElapsed >= mEndTime)
        {
            IsDone = true;
        }
    }

    void OnGUI()
    {
        if (!dDebug)
            return;

        // Debug buttons, drawn only with dDebug, try a normal white in and a fast black out.
        Rect rect = new Rect(250, 200, 80, 30);

        if (GUI.Button(rect, "WIn Normal")) {
            Fade(FadeType.WhiteIn, SpeedType.Normal);
        }

        rect.y += rect.height;
        if (GUI.Button(rect, "BOut Fast")) {
            Fade(FadeType.BlackOut, SpeedType.Fast);
        }
    }
}
