/*
 * Plays the victory sequence after a battle as a timeline that Tick advances after Init. It logs
 * the win, resets and poses the three players one after another, and levels up battlers for the
 * current stage. The seconds LevelUp returns go into mWait, which freezes the timeline until they
 * run out. Tick returns ToMap once the timeline reaches EndTime.
 */
using UnityEngine;

public class CSeqBattleResultWin : MonoBehaviour {
	public enum ResultType {
		None,
		ToMap,
	}

	public float				EndTime;

	public float				MessageTime;
	public float				ProgressResetTime;
	public float				ProgressResetTimeOffset;
	public float				LevelUpTime;
	public float				LevelUpWait=1f;
	
	private float				mWait;
	private float				mElapsed;

	public void Init()
	{
		mWait = 0;
		mElapsed = 0;
	}
	
	/// <summary>
	/// Levels the battlers chosen for the stage and adds LevelUpWait for each level-up. Rin levels
	/// with no HP check, and any stage outside 1 to 4 returns 0. On stage 1 with Rina alive at
	/// level 3, two level-ups happen, so the result is 2 × LevelUpWait.
	/// </summary>
	float LevelUp( int iStage )
	{
		float wait = 0;
		
		Battler rin = BattleSequencer.Inst.GetRin;
		Battler rina = BattleSequencer.Inst.GetRina;
		Battler ritsu = BattleSequencer.Inst.GetRitsu;

		switch( iStage )
		{
		case 1:
			rin.LevelUp( true );
			wait += LevelUpWait;
			
			if( rina.HP > 0 && rina.Level <= 3 ){
				rina.LevelUp( true );
				wait += LevelUpWait;
			}
			break;
		case 2:
			if( ritsu.HP > 0 ){
				wait += LevelUpWait;
				ritsu.LevelUp( true );
			}
			break;
		case 3:
			if( rina.HP > 0 && rina.Level <= 4 ){
				wait += LevelUpWait;
				rina.LevelUp( true );
			}

			break;
		case 4:
			rin.LevelUp( true );
			wait += LevelUpWait;
			if( ritsu.HP > 0 ){
				wait += LevelUpWait;
				ritsu.LevelUp( true );
			}
			
			break;
		}

		return wait;
	}

	// 更新
	public ResultType Tick(float iDelta)
	{
		// While a pause remains, a tick only counts it down. The tick that empties it goes on with
		// its full iDelta.
		if( mWait > 0 ){
			mWait -= iDelta;
			if( mWait > 0 ){
				return ResultType.None;
			}
		}

		float cur = mElapsed + iDelta;
		
		if(mElapsed<MessageTime&&MessageTime<=cur)
		{
			RitsuLog.Inst.Add( Message.Type.Win );
		}
		
		if(mElapsed<ProgressResetTime&&ProgressResetTime<=cur)
		{
			for( int i = 0; i < 3; i++ ){
				BattleSequencer.Inst.Players[i].ResetDelta();
			}
		}
		
		for( int i = 0; i < 3; i++ ){
			// Player 0 wins at ProgressResetTime itself, in the same tick as the reset above.
			float t = ProgressResetTime+i*ProgressResetTimeOffset;
			if(mElapsed<t&&t<=cur)
			{
				BattleSequencer.Inst.Players[i].Win();
			}
		}
		
		if(mElapsed<LevelUpTime&&LevelUpTime<=cur)
		{
			mWait = LevelUp( GameSequencer.Instance.Stage );
		}

		mElapsed = cur;
		
		if(mElapsed < EndTime)
			return ResultType.None;

		return ResultType.ToMap;
	}
}
