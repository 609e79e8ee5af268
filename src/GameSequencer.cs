/*
 * Runs the main scene as a state machine stepped once per Update: each state ticks its sequence
 * object, and when that object reports a result, Update initialises the next one and switches
 * State. It also updates the sound player every frame and sets BattleSequencer's mode on each move
 * into the map or a battle. Winning a battle before the last stage raises Stage and goes back to
 * the map through the win screen. Winning the last stage or reaching the map's goal marks the game
 * cleared and plays the ending, results and thanks. A loss records the stage, and it and the
 * thanks screen load the title scene.
 */
using UnityEngine;

/// <summary>
/// メインシーンの進行（開始→マップ→戦闘→勝利/敗北…→エンディング→結果→おわり）
/// </summary>
public class GameSequencer : MonoBehaviour
{
	public enum StateType {
		None,
		Begining,
		Map,
		Battle,
		Win,
		Lose,
		Ending,
		ClearResult,
		Thanks,
	}

	public static GameSequencer Instance { get; private set; }

	public bool dDebug;
	public Rect dDebugRect = new Rect( 0, 100, 100, 30 );

	public CSeqBegining Begining;
	public CSeqMap Map;
	public CSeqBattleResultWin Win;
	public CSeqBattleResultLose Lose;
	public CSeqEnding Ending;
	public CSeqClearResult ClearResult;
	public CSeqThanks Thanks;

	/// 最後（ボス）のステージ
	public int LastStage = 4;
	/// 戻り先のシーン
	public string TitleScene = "title";

	public StateType State { get; private set; }
	public int Stage { get; set; }
	public bool IsLastStage {
		// With LastStage 4, any stage of 4 or more counts as the last, so a win there leads to the
		// ending and not to the win screen.
		get { return Stage >= LastStage; }
	}

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		float dt = Time.deltaTime;

		Singleton<SoundPlayer>.instance.update();

		switch ( State ) {
		case StateType.None:
			// 全ての Start の後に開始
			BattleSequencer.Inst.SetMode( BattleSequencer.ModeType.None );
			Stage = 0;
			Begining.Init();
			State = StateType.Begining;
			break;

		case StateType.Begining:
			BattleSequencer.Inst.Tick( false, dt );
			Begining.Tick( dt );
			if ( Begining.IsDone ) {
				BattleSequencer.Inst.SetMode( BattleSequencer.ModeType.Map );
				Map.Init( Stage, true );
				State = StateType.Map;
			}
			break;

		case StateType.Map:
			BattleSequencer.Inst.Tick( false, dt );
			Map.Tick( dt );
			if ( Map.Result == CSeqMap.ResultType.ToBattle ) {
				BattleSequencer.Inst.SetMode( BattleSequencer.ModeType.Battle );
				State = StateType.Battle;
			}
			else if ( Map.Result == CSeqMap.ResultType.Goal ) {
				ToEnding();
			}
			break;

		case StateType.Battle:
			// Only the battle state passes true here; the beginning and map states pass false.
			BattleSequencer.Inst.Tick( true, dt );
			if ( BattleSequencer.Inst.Result == BattleSequencer.ResultType.Win ) {
				if ( IsLastStage ) {
					ToEnding();
				}
				else {
					// Stage is raised before Win.Init and the later Map.Init, so the map opens on
					// the next stage.
					Stage++;
					Win.Init();
					State = StateType.Win;
				}
			}
			else if ( BattleSequencer.Inst.Result == BattleSequencer.ResultType.Lose ) {
				// Stage has not changed yet, so the result keeps the stage the party fell on.
				GlobalParam.Inst.Result.Stage = Stage;
				Lose.Init();
				State = StateType.Lose;
			}
			break;

		case StateType.Win:
			if ( Win.Tick( dt ) == CSeqBattleResultWin.ResultType.ToMap ) {
				BattleSequencer.Inst.SetMode( BattleSequencer.ModeType.Map );
				Map.Init( Stage, false );
				State = StateType.Map;
			}
			break;

		case StateType.Lose:
			if ( Lose.Tick( dt ) == CSeqBattleResultLose.ResultType.ToTitle ) {
				Application.LoadLevel( TitleScene );
				// Reset to None and disabled, so no state runs again, and the None case does not
				// restart the game, while the title scene loads.
				State = StateType.None;
				enabled = false;
			}
			break;

		case StateType.Ending:
			if ( Ending.Tick( dt ) == CSeqEnding.ResultType.ToResult ) {
				ClearResult.Init();
				State = StateType.ClearResult;
			}
			break;

		case StateType.ClearResult:
			if ( ClearResult.Tick( dt ) == CSeqClearResult.ResultType.ToThanks ) {
				Thanks.Init();
				State = StateType.Thanks;
			}
			break;

		case StateType.Thanks:
			if ( Thanks.Tick( dt ) == CSeqThanks.ResultType.ToTitle ) {
				Application.LoadLevel( TitleScene );
				State = StateType.None;
				enabled = false;
			}
			break;
		}
	}

	/// 壁越え成功
	void ToEnding()
	{
		// Set on both ways to the ending, a last-stage win and the map's goal.
		GlobalParam.Inst.Result.IsClear = true;
		Ending.Init();
		State = StateType.Ending;
	}

	void OnGUI()
	{
		// The debug GUI only appears with dDebug set, and only in the map state.
		if ( !dDebug ) return;

		if ( State == StateType.Map ) {
			Map.DebugGUI( dDebugRect );
		}
	}
}
