/*
 * Plays the ending after the final battle as a timeline that Tick advances; Init resets only the
 * clock. Cues fire once each as the clock crosses their times: the win log, staggered win poses,
 * closing the progress bar and status panels, scrolling, the ending music, a stand pose for living
 * players, clearing the fog and a white-out fade. Tick returns ToResult once the clock reaches
 * EndTime.
 */
using UnityEngine;

public class CSeqEnding : MonoBehaviour {
	public enum ResultType {
		None,
		ToResult,
	}

	private float				mElapsed;


	public GameObject[]			Statuses;
	
	public GameObject			ProgressBar;
	
	public float				MessageTime;
	public float				WinTime =6;
	public float				WinTimeOffset=0.1f;
	public float				UIFadeOutTime=7.5f;
	public float				ScrollTime=8f;
	public float				PoseResetTime=8.5f;
	public float				LightTime;
	public float				BgmTime=8.5f;
	public float				CameraTime=9f;
	
	public float				FadeOutTime;
	public float				FadeOutMSec;
	public float				EndTime;
	
	public void Init()
	{
		mElapsed = 0;
	}
	
	// 更新
	public ResultType Tick(float iDelta)
	{
		float cur = mElapsed + iDelta;
		
		if(mElapsed<MessageTime&&MessageTime<=cur)
		{
			RitsuLog.Inst.Add( Message.Type.Win );
		}
		
		for( int i = 0; i < 3; i++ ){
			// With WinTime 6 and WinTimeOffset 0.1, the three players pose at 6, 6.1 and 6.2.
			float t = WinTime+i*WinTimeOffset;
			if(mElapsed<t&&t<=cur)
			{
				BattleSequencer.Inst.Players[i].Win();
			}
		}
		
		if(mElapsed<UIFadeOutTime&&UIFadeOutTime<=cur)
		{
			ProgressBar.animation.Play("Close");
			ProgressBar.animation["Close"].speed = 1;
			foreach( GameObject status in Statuses ){
				status.animation.Play("Close");
			}
		}
		
		if(mElapsed<ScrollTime&&ScrollTime<=cur)
		{
			ScrollManager.Inst.Accelate();
		}
		if(mElapsed<BgmTime&&BgmTime<=cur)
		{
			Singleton<SoundPlayer>.instance.playBGM( "bgm_ending" , 0.25f );
		}
		if(mElapsed<PoseResetTime&&PoseResetTime<=cur)
		{
			for( int i = 0; i < 3; i++ ){
				string tStandAnim = BattleSequencer.Inst.Players[i].GetCommonAnimNames( Battler.CommonAnimType.Stand );
				// Only living players are set back to the stand animation, although the name is
				// fetched for every player.
				if( BattleSequencer.Inst.Players[i].HP > 0 ){
					BattleSequencer.Inst.Players[i].SetAnimation( tStandAnim );
				}
			}
		}
		
		if(mElapsed<LightTime&&LightTime<=cur)
		{
			FogManager.Inst.Clear();
		}
		
		if(mElapsed<FadeOutTime&&FadeOutTime<=cur)
		{
			// FadeOutMSec is passed straight through as the fade length argument.
			FadeMask.Inst.Fade( FadeMask.FadeType.WhiteOut , FadeOutMSec );
		}
		
		mElapsed = cur;
		if(mElapsed < EndTime)
			return ResultType.None;
		
		return ResultType.ToResult;
	}
}
