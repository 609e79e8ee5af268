/*
 * Turn-progress marker for one battler. Its height moves between BarTopPos, CommandPos and
 * ActionPos according to the battler's state and Progress, and it eases there each frame. Setup
 * fades it in and picks sprites. When the battler is null or its HP is zero or less, it fades out
 * and destroys itself. IsLight pulses the alpha. OffsetIndex shifts the icon sideways, and the bar
 * is placed and stretched across that offset.
 */
using UnityEngine;

public class ProgressIcon : MonoBehaviour
{
	public enum Type
	{
		Rin,
		Rina,
		Ritsu,
		Mushi,
	}

	public Battler    MyBattler;
	public bool		  IsLight;
	public Transform  BarTopPos;
	public Transform  CommandPos;
	public Transform  ActionPos;
	
	public int		  OffsetIndex;
	public float      BaseAlpha    = 0.8f;
	public int        BaseOffsetX  = 10;
	public int        OffsetAddX   = 10;
	public float	  FadeTime	   = 0.75f;
	public float      InterpolateRate = 0.5f;

	public Transform	IconTrans;
	public Transform	BarTrans;
	public Transform	EndTrans;

	public UISprite		IconSprite;
	public UISprite		BarSprite;
	public UISprite		EndSprite;

	UIPanel				mPanel;
	float				mElapsed;
	bool				mFadeIn;
	bool				mFadeOut;

	void Start()
	{
		mPanel = GetComponent<UIPanel>();
		mPanel.alpha = 0.0f;
		transform.localPosition = BarTopPos.position;
		transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Only Mushi also swaps the bar and end sprites; the other types keep the prefab's.
	/// </summary>
	public void Setup(Battler iBattler, Type iType, int iIndex)
	{
		FadeIn();
		MyBattler = iBattler;
		OffsetIndex = iIndex;

		//画像設定.
		switch ( iType )
		{
		case Type.Rin :
			IconSprite.spriteName = "行動_凛";
			break;
		case Type.Rina:
			IconSprite.spriteName = "行動_鳴";
			break;
		case Type.Ritsu:
			IconSprite.spriteName = "行動_律";
			break;
		case Type.Mushi:
			IconSprite.spriteName = "行動_虫";
			BarSprite.spriteName = "行動_EN_線";
			EndSprite.spriteName = "行動_EN_点";
			break;
		}
	}

	public void FadeIn() {
		mElapsed = 0.0f;
		mFadeIn = true;
	}
	public void FadeOut() {
		mElapsed = 0.0f;
		mFadeOut = true;
	}

	void Update()
	{
		// The fade-out starts once; later frames keep its elapsed time running.
		if ( MyBattler == null || MyBattler.HP <= 0 )
		{
			if ( !mFadeOut )
			{
				FadeOut();
			}
		}

		mElapsed += Time.deltaTime;

		if ( mFadeOut ) {
			// Fade-out wins over fade-in and always returns before movement, dropping alpha from
			// BaseAlpha to zero over FadeTime.
			mPanel.alpha = BaseAlpha * (1.0f - mElapsed/FadeTime);
			if ( mElapsed < FadeTime ) {
				return;
			}
			Destroy(gameObject);
			return;
		}
		else if ( mFadeIn ) {
			mPanel.alpha = BaseAlpha * (mElapsed/FadeTime);
			if ( mElapsed >= FadeTime ) {
				mFadeIn = false;
			}
		}
		else if ( IsLight ) {
			// One pulse every 60 frames, between 0.25 and BaseAlpha, so its speed follows the
			// frame rate.
			int   frame = 60;
			float param = (float)(Time.frameCount%frame)/frame;
			float alpha = 0.0f;
			alpha = (1.0f + Mathf.Sin(2.0f * Mathf.PI * param))/2.0f;
			mPanel.alpha = Mathf.Lerp(0.25f, BaseAlpha, alpha);
		}
		else {
			mPanel.alpha = BaseAlpha;
		}


		// For example, BaseOffsetX 10, OffsetAddX 10 and index 2 put the icon at x 30 and the bar
		// at x 15 with x-scale 15.
		int offsetX = BaseOffsetX + OffsetIndex * OffsetAddX;

		Vector3 targetIc = Vector3.zero;
		Vector3 targetBr = new Vector3(1, 1, 1);
		targetIc.x += offsetX;
		IconTrans.localPosition = targetIc;
		targetBr.x = targetIc.x * 0.5f;
		targetIc.x *= 0.5f;
		
		BarTrans.localPosition = targetIc;
		BarTrans.localScale = targetBr;

		Vector3 localPos = transform.localPosition;
		// Any other state keeps the current target height.
		switch (MyBattler.State) {
		case Battler.StateType.Action:
			localPos.y = ActionPos.position.y;
			break;
		case Battler.StateType.Command:
			localPos.y = CommandPos.position.y;
			break;
		case Battler.StateType.WaitAction:
			localPos.y = Mathf.Lerp( CommandPos.position.y, ActionPos.position.y, MyBattler.Progress );
			break;
		case Battler.StateType.WaitActive:
			localPos.y = Mathf.Lerp( BarTopPos.position.y,  CommandPos.position.y, MyBattler.Progress );
			break;
		}

		// An InterpolateRate of 0.5 covers half the remaining distance each frame.
		Vector3 target = transform.localPosition * (1.0f - InterpolateRate) + localPos * InterpolateRate;
		transform.localPosition = target;
		Vector3 range = transform.localPosition;

		float height = BarTopPos.position.y - ActionPos.position.y;
		// z becomes the normalized height: 1 at BarTopPos and 0 at ActionPos.
		range.z = (range.y - ActionPos.position.y)/height;
		transform.localPosition = range;
	}

}
