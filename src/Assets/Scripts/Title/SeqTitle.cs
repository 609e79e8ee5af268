/*
 * Runs the title screen. The Mode setter performs each mode's entry actions and resets the mode
 * clock. Update plays the title music once and ticks the sound player each frame. In ToBattle it
 * fires a fade-out and then loads the main scene at fixed times after the mode began. Start enters
 * Main, which builds the menu through CommandUITitle.
 */
using UnityEngine;

public class SeqTitle : MonoBehaviour
{
    /// <summary> 自分のインスタンス </summary>
	public static SeqTitle Inst;
    /// <summary> デバッグ用でモデルを出すか </summary>
    public bool dDebug;
    /// <summary> カメラ </summary>
    public Camera MainCam;
    /// <summary> プレイヤーのアニメータ </summary>
    public ActionSequencer Actor;
    /// <summary> ぐまさんのアニメーションが始まってから何秒でフェードアウトが始まるか </summary>
    public float ToBattleFadeTime;
    /// <summary> ぐまさんのアニメーションが始まってから何秒シーンチェンジが始まるか  </summary>
    public float ToBattleEndTime;

	public enum ModeType {
		Main,
		ToBattle,
	}

	/// <summary> メニューemum </summary>
	ModeType mMode;
	public ModeType Mode{
		get{ return mMode; }
		set{
			mMode	= value;
			// Every mode change restarts the clock that Update's timed checks use.
			mModeElapsed	= 0.0f;
			
			switch( mMode ){
			case ModeType.Main:		CommandUITitle.Instance.CreateTitleMenu();	PlayCam("Main");	break;
			case ModeType.ToBattle:
				CommandUITitle.Instance.CloseTitleMenu();
				Actor.ChangeAction("ActionStartJump");
				Singleton<SoundPlayer>.instance.stopBGM(0.25f);
				Singleton<SoundPlayer>.instance.playBGM("se_me_start",0);
				break;
			}
		}
	}

	float		mModeElapsed;
	bool mPlayedBgm;

	// Use this for initialization
	void Start () {
		Inst					= this;
		Mode					= ModeType.Main;
        mPlayedBgm = false;
        FadeMask.Inst.Fade(FadeMask.FadeType.BlackIn, FadeMask.SpeedType.Normal);
	}
	
	// Update is called once per frame
	void Update () {
		float	prevElapsed	= mModeElapsed;
		float	tElapsed	= mModeElapsed + Time.deltaTime;

		// BGMを再生する
        if (!mPlayedBgm)
        {
            // The title track starts on the first Update rather than in Start.
            Singleton<SoundPlayer>.instance.playBGM("bgm_title",0);
            mPlayedBgm = true;
        }

        // 音の再生
        Singleton<SoundPlayer>.instance.update();

		switch( Mode ){
		case ModeType.ToBattle:
            // Each step fires once, on the frame the clock crosses its time.
            if (prevElapsed < ToBattleFadeTime && ToBattleFadeTime <= tElapsed)
            {
                FadeMask.Inst.Fade(FadeMask.FadeType.BlackOut, FadeMask.SpeedType.Fast);
				Singleton<SoundPlayer>.instance.stopBGM(0.5f);
                GetComponent<AudioSource>().Stop();
            }

            if (prevElapsed < ToBattleEndTime && ToBattleEndTime <= tElapsed)
            {
                // With dDebug the sequence loops back to Main and fades in instead of loading; the
                // return skips the clock update, leaving the zero set by the setter.
                if (dDebug) {
                    Mode    = ModeType.Main;
                    FadeMask.Inst.Fade(FadeMask.FadeType.BlackIn, FadeMask.SpeedType.Fast);
                    return;
                }
                GlobalParam.Inst.Result.GameStart();
                Application.LoadLevel("main");
            }
			break;
		}

		mModeElapsed	= tElapsed;
	}

    public void PlayCam(string iName)
    {
        MainCam.GetComponent<Animator>().Play( iName );

    }
}
