/*
 * Runs the opening sequence. Init fades in, moves the camera, hides the status panels, clears the
 * log and holds the progress bar's Open animation. Each Tick then fires timed cues: the three
 * battlers' entries, the camera shake, the start of scrolling, a Ritsu animation and the opening
 * of the log. The timeline only advances while all three battlers exist. A key press ends it early
 * through Skip, which forces each part to its end state. Either way IsDone turns true.
 */
using UnityEngine;

public class CSeqBegining : MonoBehaviour {
	private float				mElapsed;
	
	
	public float				RinEntryTime;
	public float				RinaEntryTime;
	public float				RitsuEntryTime;
	public float				BridgeLightTime;
	public float				ShakeTime=2;
	public float				ScrollBeginTime=2;
	public float				RitsuLogShotTime;
	public float				RitsuLogBeginTime=2.5f;
	
	public float[]				StatusTimes;
	public GameObject[]			Statuses;
	
	public GameObject			ProgressBar;
	
	public float				EndTime;

	public void Init()
	{
		CanSkip = true;
		IsDone = false;
		mElapsed = 0;

		FadeMask.Inst.Fade( FadeMask.FadeType.BlackIn , FadeMask.SpeedType.Normal );
		CameraManager.Inst.MoveOrtho( CameraManager.MoveType.Begining );
		
		foreach( GameObject status in Statuses ){
			status.SetActive( false );
		}
		
		RitsuLog.Inst.Clear();
		
		ProgressBar.animation.Play("Open");
		// Speed 0 keeps Open from advancing. CSeqMap plays Open again with speed 1 to reveal the
		// bar.
		ProgressBar.animation["Open"].speed = 0;
		
		Singleton<SoundPlayer>.instance.playSE("se_sys_begin_engine_env" , 0.25f );
	}
	
	public bool CanSkip
	{
		get;private set;
	}
	
	public bool IsDone
	{
		get;private set;
	}

	private bool ExistsPlayers()
	{
		if( BattleSequencer.Inst.GetRin == null)
			return false;
		if( BattleSequencer.Inst.GetRina == null)
			return false;
		if( BattleSequencer.Inst.GetRitsu == null)
			return false;

		return true;
	}
	
	// 更新
	public void Tick(float iDelta)
	{
		// Until the battlers exist, nothing runs and mElapsed stays put, so no cue is passed over
		// while they are being created.
		if(false==ExistsPlayers())
			return;
		
		
		float cur = mElapsed + iDelta;
		
		// A cue fires only on the tick whose span [mElapsed, cur] first reaches its time. A time
		// of 0 or less never fires.
		if(mElapsed<RinEntryTime&&RinEntryTime<=cur)
		{
			Battler rin = BattleSequencer.Inst.GetRin;
			
			Debug.Log( "Entry" );
			rin.Entry( false );
		}
		if(mElapsed<RinaEntryTime&&RinaEntryTime<=cur)
		{
			Battler rina = BattleSequencer.Inst.GetRina;
			rina.Entry( false );
		}
		if(mElapsed<RitsuEntryTime&&RitsuEntryTime<=cur)
		{
			Battler ritsu = BattleSequencer.Inst.GetRitsu;
			ritsu.Entry( false );
		}
		
		if(mElapsed<ShakeTime&&ShakeTime<=cur)
		{
			// 揺れ開始
			Singleton<SoundPlayer>.instance.playSE("se_sys_begin_switch");
			EffectManager.Create( EffectManager.EffectType.ShakeMainCamera );
		}
		if(mElapsed<BridgeLightTime&&BridgeLightTime<=cur)
		{
		}
		if(mElapsed<ScrollBeginTime&&ScrollBeginTime<=cur)
		{
			Singleton<SoundPlayer>.instance.playSE("se_sys_begin_engine_begin");
			ScrollManager.Inst.Accelate();
		}
		
		if(mElapsed<RitsuLogShotTime&&RitsuLogShotTime<=cur)
		{
			BattleSequencer.Inst.GetRitsu.PushAnimation("ActionRitsuExecWindow");
		}
		if(mElapsed<RitsuLogBeginTime&&RitsuLogBeginTime<=cur)
		{
			RitsuLog.Inst.Open();
		}
		
		// A key press ends the sequence at once. Cues not yet reached never fire, and Skip sets
		// the end state directly.
		if( Input.anyKeyDown ){
			Skip();
			return;
		}
		
		mElapsed += iDelta;
		if(mElapsed >= EndTime){
			IsDone = true;
		}
	}
	
	
	/// <summary>
	/// Reads the three battlers with no null checks, so they must already exist. Entry is called on
	/// each of them even if it already ran on the timeline. CanSkip turns false here, and only Init
	/// turns it back to true.
	/// </summary>
	public void Skip()
	{
		FadeMask.Inst.Fade( FadeMask.FadeType.BlackIn , FadeMask.SpeedType.Fast );
		CameraManager.Inst.ForceEnd();
		
		BattleSequencer.Inst.GetRin.Entry( false );
		BattleSequencer.Inst.GetRin.ForceAnimationDone();
		BattleSequencer.Inst.GetRina.Entry( false );
		BattleSequencer.Inst.GetRina.ForceAnimationDone();
		BattleSequencer.Inst.GetRitsu.Entry( false );
		BattleSequencer.Inst.GetRitsu.ForceAnimationDone();
		
		BridgeManager.Inst.ForceEnd();
		ScrollManager.Inst.ForceEnd();
		
		RitsuLog.Inst.Clear();
		RitsuLog.Inst.Open();
		
		CanSkip = false;
		IsDone = true;
	}
}
