/*
 * Runs the approach to each battle as a timeline that Tick advances after Init(stage, isFirst). It
 * lists the stage's enemies in the log. On the first encounter it brings in the camera, status
 * panels and progress bar; otherwise it returns living players from their win pose. It creates the
 * enemies and enters them one after another, and starts music on stage 0. On the last stage it
 * also starts the boss and ends at BossEndTime instead of EndTime. Reaching the end sets Result to
 * ToBattle.
 */
using UnityEngine;

public class CSeqMap : MonoBehaviour {
	public enum ResultType {
		None,
		Goal,
		ToBattle,
		ToEnding,
	}

	public bool CanSkip
	{
		get;private set;
	}
	
	// 処理結果
	public ResultType Result
	{
		get;private set;
	}

	public float BGMFadeTime=2;
	public float BGMFadeOutTime=2;
	
	private float				mElapsed;
	private bool				mIsFirst;

	public float				EnemyFindTime;
	public float				BossStartTime = 5f;
	public float				BossEndTime = 15f;
	public Camera		BattleCamera;
	
	public float				CameraMoveTime;
	
	public float[]				StatusTimes;
	public GameObject[]			Statuses;
	public float[]				ReadyTimes;
	
	public float				EnemyEntryTime;
	public float				EnemyEntryTimeOffset;
	
	public float				ProgressBarTime;
	public GameObject			ProgressBar;
	public float				ProgressBarIconOffset;
	
	public float				BgmStartTime;
	public float				EndTime;

	private int					mStage;

	public void Init ( int iStage , bool iIsFirst )
	{
		mStage = iStage;
		mIsFirst = iIsFirst;
		
		CanSkip = false;
		Result = ResultType.None;
		mElapsed = 0;
		
		BattleSequencer.Inst.AllDeleteEnemy();
		
		if( mIsFirst ){
			BattleSequencer.Inst.DestroyProgressIcons();
		}
	}

	// 更新
	public void Tick(float iDelta)
	{
		float cur = mElapsed + iDelta;

		// Debug shortcut: a right click adds EndTime to the step. With original step d, cur
		// becomes mElapsed + 2d + EndTime, so every cue up to EndTime fires in this tick.
		if(GameSequencer.Instance.dDebug && Input.GetMouseButtonDown( 1 ) )
		{
			iDelta += EndTime;
			cur += iDelta;
		}
		
		if(mElapsed<EnemyFindTime&&EnemyFindTime<=cur)
		{
			// Tallies the stage's pop list by enemy type in an array sized to the type enum. Three
			// of one kind plus one boss log that kind's name with 3, and a separate boss line with
			// no count.
			int count = System.Enum.GetValues ( typeof(DB.Enemy.Type) ).Length;
			System.Collections.Generic.List<DB.EnemyPopInfo> infos = BattleSequencer.GetEnemyList ( mStage );
			int[] tTypeCounts = new int[ count ];

			foreach ( var info in infos ) {
				tTypeCounts[ (int)info.EnemyType ]++;
			}
			
			RitsuLog.Inst.Add ( Message.Type.FindEnemy );
			
			
			if(GameSequencer.Instance.IsLastStage ){
				Singleton<SoundPlayer>.instance.stopBGM(BGMFadeOutTime);
			}
			
			for( int i = 0; i < tTypeCounts.Length; i++ ){
				if(tTypeCounts[i] == 0 ){
					continue;
				}
				if( i == (int)DB.Enemy.Type.Boss ){
					RitsuLog.Inst.Add ( Message.Type.BossCount );
				}else{
					RitsuLog.Inst.Add ( Message.Type.EnemyCount , DB.Enemy.GetName ( (DB.Enemy.Type)(i) ), tTypeCounts[i].ToString() );
				}
			}
		}
		
		if( mIsFirst ){
			if(mElapsed<CameraMoveTime&&CameraMoveTime<=cur)
			{
				BattleCamera.animation.Play("ToBattle");
			}
			
			for(int i=0;i<StatusTimes.Length;++i)
			{
				if(mElapsed<StatusTimes[i]&&StatusTimes[i]<=cur)
				{
					Statuses[i].animation.Play("Open");
					Statuses[i].SetActive(true);
				}
			}
		}else{
			// ReadyTimes is indexed up to StatusTimes.Length, so it must be at least that long.
			// Missing or dead players are skipped.
			for(int i=0;i<StatusTimes.Length;++i)
			{
				if(mElapsed<ReadyTimes[i]&&ReadyTimes[i]<=cur)
				{
					Battler player = BattleSequencer.Inst.Players[i];
					if( player == null ){
						continue;
					}
					
					if( player.HP <= 0){
						continue;
					}
					
					player.SetAnimation( player.GetCommonAnimNames( Battler.CommonAnimType.Stand ) );
					player.PushAnimation( player.GetCommonAnimNames( Battler.CommonAnimType.WinToReady ) );
				}
			}
		}
		
		if(mElapsed<EnemyEntryTime&&EnemyEntryTime<=cur)
		{
			// Runs before the entry loop below. The first enemy, due at EnemyEntryTime itself,
			// therefore enters in the same tick it is created.
			BattleSequencer.Inst.SetupEnemies( mStage );
		}

		System.Collections.Generic.List<Battler> enemies = BattleSequencer.Inst.Enemies;
		for( int i = 0; i < enemies.Count; ++i )
		{
			float t = EnemyEntryTime+i*EnemyEntryTimeOffset;
			if(mElapsed<t&&t<=cur)
			{
				enemies[i].Entry( false );
			}
		}
		
		if( mIsFirst ){
			if(mElapsed<ProgressBarTime&&ProgressBarTime<=cur)
			{
				ProgressBar.animation.Play("Open");
				// Speed 1 releases the hold that CSeqBegining put on this animation.
				ProgressBar.animation["Open"].speed = 1;
			}
			
			// Icons follow at t, t + 0.5 and t + 1 for Rin, Rina and Ritsu.
			float t = ProgressBarTime+ProgressBarIconOffset;
			if(mElapsed<t&&t<=cur)
			{
				BattleSequencer.Inst.SetupProgressIcon(BattleSequencer.Inst.GetRin , ProgressIcon.Type.Rin , 0 );
				
			}
			if(mElapsed<t+0.5f&&t+0.5f<=cur)
			{
				BattleSequencer.Inst.SetupProgressIcon(BattleSequencer.Inst.GetRina , ProgressIcon.Type.Rina , 1 );
			}
			
			if(mElapsed<t+1f&&t+1f<=cur)
			{
				BattleSequencer.Inst.SetupProgressIcon(BattleSequencer.Inst.GetRitsu , ProgressIcon.Type.Ritsu , 2 );
			}
		}
		
		if(mElapsed<BgmStartTime&&BgmStartTime<=cur)
		{
			if( GameSequencer.Instance.Stage == 0){
				Singleton<SoundPlayer>.instance.playBGM("bgm_battle" , BGMFadeTime );
			}
		}
		
		if( GameSequencer.Instance.IsLastStage ){
			if(mElapsed<BossStartTime&&BossStartTime<=cur)
			{
				CameraManager.Inst.ChangeToPerspective();	
				BattleSequencer.Inst.Enemies[0].Start();
			}
			
			mElapsed += iDelta;
			// Result is never cleared here, so every later Tick passes this check again and adds
			// another BattleStart line.
			if(mElapsed >= BossEndTime){
				Result = ResultType.ToBattle;
				RitsuLog.Inst.Add( Message.Type.BattleStart );
			}
		}else{
			mElapsed += iDelta;
			if(mElapsed >= EndTime){
				Result = ResultType.ToBattle;
				RitsuLog.Inst.Add( Message.Type.BattleStart );
			}
		}

	}
	

	/// <summary>
	/// Draws a column of buttons to the right of iRect. Buttons 0 to 4 restart the sequence for
	/// that stage as a first encounter, and Goal sets Result to Goal.
	/// </summary>
	public void DebugGUI( Rect iRect )
	{
		Rect childRect = iRect;
		childRect.x +=  childRect.width;
		for( int i = 0; i < 5; i++ ){
			if( GUI.Button( childRect , "Encount" + i ) ){
				GameSequencer.Instance.Stage = i;
				Init( i , true );
			}
			
			childRect.y += childRect.height;
		}
		
		if( GUI.Button( childRect , "Goal" ) ){
			Result = ResultType.Goal;
		}
	}
}
