/*
 * Runs the ending sequence as a timeline. Init resets the clock and picks a background. The caller
 * then feeds frame time into Tick, which fires each timed event once when the clock crosses its
 * time, types out the thanks message, and returns ToTitle at the end. The background and several
 * events depend on GlobalParam.Inst.IsPerfect, and fades go through FadeMask.Inst.
 */
using System;
using UnityEngine;

public class CSeqThanks : MonoBehaviour
{
    public enum ResultType
    {
        None,
        ToTitle,
    }

    float mElapsed;
    public GameObject[] DisActives;
    /// <summary> 感謝メッセージ </summary>
    public GameObject ThanksMessage;
    /// <summary> 感謝のラベル </summary>
    public UILabel ThanksLabel;
    /// <summary> 表示開始時間 </summary>
    public float TextTime;
    /// <summary> メッセージが流れていく時間 </summary>
    public float TextShowingTime;
    /// <summary> テキストの演出のプレファブ </summary>
    public GameObject TextShowEffect;
    /// <summary> 感謝消えていく時間 </summary>
    public float ThanksOutTime;
    /// <summary> 感謝の文字 </summary>
    public GameObject ThanksText;

    /// <summary> 二つ目のメッセージの表示時間 </summary>
    public float SecondTextTime;
    /// <summary> またねの演出 </summary>
    public GameObject SecondShowEffectCircle;
    /// <summary> またねの演出のなかの </summary>
    public GameObject SecondShowEffectNakano;
    /// <summary> またねのラベル </summary>
    public UILabel SeeYouLabel;

    /// <summary> 墓標親 </summary>
    public GameObject Graves;
    /// <summary> 墓標演出 </summary>
    public GameObject GraveEffect;

    /// <summary> フェード開始 </summary>
    public float FadeOutTime;
    /// <summary> フェードの長さ </summary>
    public float FadeOutLength;

    /// <summary> 終了時間 </summary>
    public float EndTime;

    public GameObject BgType1;
    public GameObject BgType2;

    ResultType Result;

    int mShowCharNum;

    public static CSeqThanks Inst { get; private set; }
    // Use this for initialization
    public void Init()
    {
        // Init must run before Tick; it resets the typing count and the clock and hides every
        // object in DisActives.
        mShowCharNum = 0;
        mElapsed = 0.0f;
        Result = ResultType.None;

        Inst = this;

        foreach (var item in DisActives)
        {
            item.SetActive(false);
        }

        /// お礼背景
        if (GlobalParam.Inst.IsPerfect())
        {
            BgType2.SetActive(true);
        }
        else
        {
            BgType1.SetActive(true);
        }
         
    }
	
    public CSeqThanks.ResultType Tick(float iDelta)
    {
        float t = mElapsed + iDelta;

        // An event fires only when mElapsed is before its time and mElapsed plus iDelta reaches
        // it, so it runs once, on the crossing frame; the first frame snaps a white fade in and
        // starts the track matching the result.
        if (mElapsed < 0.01f && 0.01f <= t)
        {
            FadeMask.Inst.Fade(FadeMask.FadeType.WhiteIn, 0.01f);

            // 失敗orクリア
            if (GlobalParam.Inst.IsPerfect() == false)
            {
                Singleton<SoundPlayer>.instance.playSE("bgm_thanks1", 1);
            }
            // 完全クリア
            else
            {
                Singleton<SoundPlayer>.instance.playSE("bgm_thanks2", 1);
            }
        }
        if (mElapsed < TextTime && TextTime <= t)
        {
            ThanksMessage.SetActive(true);
            ThanksMessage.animation.Play("Show");

            // One grave shows for each child index below 9 minus Survivors, each with a spawned
            // effect, and the rest are hidden; 6 survivors show children 0 to 2.
            int graveNum = (9 - GlobalParam.Inst.Result.Survivors);
            NGUITools.SetActive(Graves, true);
            for (int i = 0; i < Graves.transform.childCount; i++)
            {
                GameObject grave = this.Graves.transform.GetChild(i).gameObject;
                if (i < graveNum)
                {
                    NGUITools.SetActive(grave, true);
                    NGUITools.AddChild(grave,GraveEffect);
                }
                else
                {
                    NGUITools.SetActive(grave, false);
                }
            }
        }
        if (mElapsed > TextTime)
        {
            // 感謝メッセージの表示
            float per = Mathf.Min(1,(mElapsed-TextTime)/TextShowingTime);
            string  text = Message.Get(Message.Type.ThanksMessage);
            string shownText = string.Empty;
            int showChar = (int)(text.Length * per);

            // An effect is spawned only when the count changes and the newly revealed character is
            // not a space.
            if ( mShowCharNum != showChar && showChar - 1 < text.Length && text[showChar-1] != ' ' )
            {
                /// タイプライター演出
                GameObject effectObj = NGUITools.AddChild(ThanksLabel.gameObject, TextShowEffect);
                ThanksLabel.UpdateNGUIText();
                
                Vector2 size = NGUIText.CalculatePrintedSize(text);
                /// 1文字当たりの幅を取る
                float charWidth = size.x / text.Length;

                // posX is the right edge of the revealed text, taken from the full text's printed
                // width and measured from the label's centre; a width of 200 with 10 of 20
                // characters shown gives 0.
                float posX = charWidth * showChar -size.x / 2;

                Vector3 childPos = new Vector3(posX, 0f, 0f);

                effectObj.transform.localPosition = childPos;
            }
            shownText = text.Substring(0,showChar);
            // halfspaceで穴埋めする

            //　editorでセットした感謝メッセージの文字数から遠ざからないように文字数に対してHalfSpaceでの穴を埋める
            for (int i = showChar; i < text.Length;i++ )
            {
                shownText += " ";
            }
            ThanksLabel.text = shownText;
            mShowCharNum = showChar;
        }
	   
        // クリアの時のみ動く
        if (GlobalParam.Inst.IsPerfect() )
        {
            // Perfect-only step: the thanks text moves away at ThanksOutTime, and later the
            // see-you label appears with its two effects at SecondTextTime.
            if (mElapsed < ThanksOutTime && ThanksOutTime <= t ){

                ThanksText.animation.Play("MoveText");
            }

        }


        if (GlobalParam.Inst.IsPerfect())
        {
            if (mElapsed < SecondTextTime && SecondTextTime <= t)
            {
                /// 演出を出す
                NGUITools.AddChild(SeeYouLabel.gameObject, SecondShowEffectCircle);
                NGUITools.AddChild(SeeYouLabel.gameObject, SecondShowEffectNakano);
                SeeYouLabel.enabled = true;
            }
        }

        if (mElapsed < FadeOutTime && FadeOutTime <= t)
        {
            FadeMask.Inst.Fade(FadeMask.FadeType.BlackOut, FadeOutLength);
        }
        // The end check uses the clock before this frame's delta and returns before advancing it,
        // so every call after EndTime returns ToTitle.
        if (mElapsed >= EndTime)
        {
            return ResultType.ToTitle;
        }

        mElapsed += iDelta;
        return ResultType.None;
    }
}
