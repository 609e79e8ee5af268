/*
 * Owns the single list of battlers for a fight and drives the battle loop over it. SetMode(None)
 * rebuilds the three-member player party, SetupEnemies appends a stage's enemies from
 * GetEnemyList, and SetMode(Battle) then creates the enemies' progress icons and calls BattleInit
 * on every battler, so enemies must be set up before switching to Battle. Each Tick waits for the
 * command UI, updates every battler, lets the event sequencer hold the loop, checks for a win or
 * loss, then runs at most one pending action or command, and otherwise advances every battler with
 * AddDelta. LateUpdate pushes animation and the players' HP, level and MP to the status panels.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DB;

public class BattleSequencer : MonoBehaviour
{
	public enum ModeType {
		None,
		Map,
		Battle,
	}
	public enum ResultType {
		None,
		Win,
		Lose,
	}

	public enum ModelPosType {
		PL1, PL2, PL3, EN1, EN2, EN3, EN4, EN5,
	}

	/// <summary>
	/// シングルトンパターン
	/// </summary>
	public static BattleSequencer Inst { get; private set; }
	/// <summary>
	/// Changed only through SetMode.
	/// </summary>
	public ModeType Mode { get; private set; }
	/// <summary>
	/// Every SetMode call resets this to None, and only IsWinOrLose sets Win or Lose during a
	/// checked Tick.
	/// </summary>
	public ResultType Result { get; private set; }

	public GameObject ProgressIconPrefab;
	public Transform ProgressUIRoot;
	/// <summary>
	/// LateUpdate indexes this array by each player's Index, and the party built in SetMode uses 0
	/// to 2, so it needs at least three entries.
	/// </summary>
	public StatusManager[] Statuses;

	public GameObject PrefabRin;
	public GameObject PrefabRina;
	public GameObject PrefabRitsu;

	public GameObject PrefabEnemyA;
	public GameObject PrefabEnemyB;
	public GameObject PrefabEnemyLarge;
	public GameObject PrefabEnemyBoss;

	/// <summary>
	/// Players and enemies share this list, with players added first; enemies are numbered from 0
	/// too, so Index alone does not identify a battler.
	/// </summary>
	private List<Battler> maBattlers;
	public List<Battler> Battlers {
		get { return maBattlers; }
	}

	/// 全プレイヤー
	public List<Battler> Players {
		// Builds a new filtered list on every read, so callers can change it without touching
		// maBattlers.
		get { return maBattlers.FindAll( ( b ) => { return b.Belong == BelongType.Player; } ); }
	}

	/// 全エネミー
	public List<Battler> Enemies {
		get { return maBattlers.FindAll( ( b ) => { return b.Belong == BelongType.Enemy; } ); }
	}

	/// 主人公
	public Battler GetRin {
		// The first enemy also has Index 0, but Find returns the first match and the party is
		// added before any enemy, so this resolves to the player while that order holds.
		get { return maBattlers.Find( ( b ) => { return b.Index == 0; } ); }
	}

	/// 主人公パートナー
	public Battler GetRina {
		get { return maBattlers.Find( ( b ) => { return b.Index == 1; } ); }
	}

	public Battler GetRitsu {
		get { return maBattlers.Find( ( b ) => { return b.Index == 2; } ); }
	}

	private Transform GetModelPos( ModelPosType iType )
	{
		// Finds the scene object named after the enum member, e.g. ModelPosType.EN2 looks up
		// "EN2"; when no such object exists, Find returns null and reading transform throws.
		return GameObject.Find( Enum.GetName( iType.GetType(), iType ) ).transform;
	}



	/// <summary>
	/// 生存判定
	/// </summary>
	public static bool Alive( Battler b )
	{
		// Zero or negative HP counts as dead.
		return ( b.HP > 0 );
	}

	/// <summary>
	/// Comparator for healing order: larger missing HP first, then lower Index. Example: l at
	/// 30/100 (missing 70) and r at 15/20 (missing 5) gives 5 - 70 = -65, so l sorts first.
	/// </summary>
	private int SortHp( Battler l, Battler r )
	{
		// たとえMHPが大きくても、たくさん減っているほうが選ばれてしまう（個人仕様）
		int iResult = ( r.MHP - r.HP ) - ( l.MHP - l.HP );

		if ( iResult != 0 ) return iResult;
		return l.Index - r.Index;
	}

	/// 生存者絞込み・前衛後衛絞込み
	public List<Battler> GetFormationBattlers( List<Battler> iBattlers, FormationType iType )
	{
		return iBattlers.FindAll( ( b ) => { return ( b.HP > 0 ) && ( b.Formation == iType ); } );
	}

	/// プレイヤー側で生存でHPが減っているバトラー
	public List<Battler> PlayerNeedsHeals {
		get {
			List<Battler> list = null;

			// Result is living players below full HP, most-damaged first; it is empty when nobody
			// is hurt.
			list = Players.FindAll( b => Alive( b ) );

			list = list.FindAll( ( b ) => { return b.HP != b.MHP; } );
			list.Sort( ( l, r ) => {
				return SortHp( l, r );
			} );
			return list;
		}
	}



	public List<Battler> GetCurrentBattlers( Battler iBattler )
	{
		return ( iBattler.Belong == BelongType.Player ? Players : Enemies );
	}



	public List<Battler> GetOpponentBattlers( Battler iBattler )
	{
		return ( iBattler.Belong == BelongType.Player ? Enemies : Players );
	}

	/// <summary>
	/// 技を使用できるかどうか
	/// </summary>
	public List<Battler> GetAttackableBattlers( Battler iAttacker, ActionInfo iInfo )
	{
		List<Battler> list = new List<Battler>();

		// Actions with bit value 2 set in ExEffect reach every opponent regardless of row;
		// otherwise the row rules below apply.
		if ( 0 < ( iInfo.ExEffect & 2u ) ) {
			list = GetOpponentBattlers( iAttacker );
		}
		else {
			// A front-row attacker hits the opposing front row, falling back to the back row only
			// when that front row has no living member. A back-row attacker reaches anyone only
			// when its own front row is empty; otherwise the list stays empty and there is no
			// target.
			switch ( iAttacker.Formation ) {
			case FormationType.Front:
				list = GetFormationBattlers( GetOpponentBattlers( iAttacker ), FormationType.Front );
				if ( list.Count <= 0 ) {
					list = GetFormationBattlers( GetOpponentBattlers( iAttacker ), FormationType.Back );
				}
				break;
			case FormationType.Back:
				List<Battler> currentFront = GetFormationBattlers( GetCurrentBattlers( iAttacker ), FormationType.Front );
				if ( currentFront.Count <= 0 ) {
					list = GetFormationBattlers( GetOpponentBattlers( iAttacker ), FormationType.Front );
					if ( list.Count <= 0 ) {
						list = GetFormationBattlers( GetOpponentBattlers( iAttacker ), FormationType.Back );
					}
				}
				break;
			}
		}

		// GetOpponentBattlers includes dead battlers, so this final filter keeps only living ones
		// in every branch.
		return list.FindAll( ( b ) => { return Alive( b ); } );
	}

	void Start()
	{
		// Inst and the battler list exist only after Start runs, so SetMode and Tick cannot be
		// used before then.
		Inst = this;
		maBattlers = new List<Battler>();
	}



	/// <summary>
	/// プログレスシークパークを作成し、バトラーに持たせる
	/// </summary>
	public void SetupProgressIcon( Battler iBattler, ProgressIcon.Type iType, int iIndex )
	{
		// The icon is created at the origin, parented under the UI root, and bound to its battler
		// by Setup.
		GameObject pIconGo = (GameObject)Instantiate( ProgressIconPrefab, Vector3.zero, Quaternion.identity );
		pIconGo.transform.parent = ProgressUIRoot;
		ProgressIcon pIcon = pIconGo.GetComponent<ProgressIcon>();
		pIcon.Setup( iBattler, iType, iIndex );
	}

	public void LightProgressIcon( Battler[] iBattlers, bool iOn )
	{
		if ( iBattlers == null ) return;

		foreach ( Battler b in iBattlers ) {
			// Scans every ProgressIcon in the scene once per battler and toggles only the icons
			// bound to that battler.
			foreach ( ProgressIcon p in FindObjectsOfType( typeof( ProgressIcon ) ) ) {
				if ( p.MyBattler != b ) continue;
				p.IsLight = iOn;
			}
		}

	}



	/// <summary>
	/// プログレスシークパークを削除
	/// </summary>
	public void DestroyProgressIcons()
	{
		// Removes every ProgressIcon in the scene, enemy and player icons alike.
		foreach ( ProgressIcon p in FindObjectsOfType( typeof( ProgressIcon ) ) ) {
			Destroy( p.gameObject );
		}
	}

	public void OnDestroy()
	{
		// SetMode(None) also calls this to reset the roster, so each battler is destroyed before
		// the list is emptied.
		maBattlers.ForEach( ( b ) => { b.Destroy(); } );
		maBattlers.Clear();
	}

	public void AllDeleteEnemy()
	{
		// Players stay in the list; only enemy battlers are destroyed and removed.
		Enemies.ForEach( ( b ) => { b.Destroy(); } );
		maBattlers.RemoveAll( ( b ) => { return ( b.Belong == BelongType.Enemy ); } );
	}

	public void SetMode( ModeType iMode )
	{
		Result = ResultType.None;
		Mode = iMode;
		switch ( iMode ) {
		case ModeType.None:
			OnDestroy();
			// The party gets Index 0 to 2, with the first two in the front row and the third in
			// the back, placed at PL1 to PL3.
			Battler rin = new BattlerRin( 0, FormationType.Front, PrefabRin, GetModelPos( ModelPosType.PL1 ) );
			Battler rina = new BattlerRina( 1, FormationType.Front, PrefabRina, GetModelPos( ModelPosType.PL2 ) );
			Battler ritsu = new BattlerRitsu( 2, FormationType.Back, PrefabRitsu, GetModelPos( ModelPosType.PL3 ) );

			/// プレイヤーパーティのみここで作成
			maBattlers.Add( rin );
			maBattlers.Add( rina );
			maBattlers.Add( ritsu );
			break;
		case ModeType.Map:
			foreach ( Battler b in maBattlers ) {
				b.ResetDelta();
			}
			break;
		case ModeType.Battle:
			/// ステート遷移する前に行動ゲージのアイコンを作成
			int i = 3;
			foreach ( Battler b in Enemies ) {
				SetupProgressIcon( b, ProgressIcon.Type.Mushi, i );
				i++;
			}

			foreach ( Battler b in maBattlers ) {
				// Every battler is initialised here, players included, after the icons exist.
				b.BattleInit();
			}
			break;
		}
	}

	/// ステージごとに出現するエネミーの構成を返す
	public static List<EnemyPopInfo> GetEnemyList( int iStage )
	{
		List<EnemyPopInfo> retList = new List<EnemyPopInfo>();

		// An unlisted stage number yields an empty list, and with no enemies IsWinOrLose reports
		// Win on the next checked Tick.
		switch ( iStage ) {
			case 0:
				retList.Add( new EnemyPopInfo( "小型A", DB.Enemy.Type.A, FormationType.Front, ModelPosType.EN1 ) );
				retList.Add( new EnemyPopInfo( "小型B", DB.Enemy.Type.A, FormationType.Front, ModelPosType.EN2 ) );
				break;
			case 1:
				retList.Add( new EnemyPopInfo( "小型A", DB.Enemy.Type.A, FormationType.Front, ModelPosType.EN1 ) );
				retList.Add( new EnemyPopInfo( "小型改A", DB.Enemy.Type.B, FormationType.Front, ModelPosType.EN2 ) );
				retList.Add( new EnemyPopInfo( "小型改B", DB.Enemy.Type.B, FormationType.Back, ModelPosType.EN5 ) );
				break;
			case 2:
				retList.Add( new EnemyPopInfo( "小型", DB.Enemy.Type.A, FormationType.Front, ModelPosType.EN2 ) );
				retList.Add( new EnemyPopInfo( "小型改", DB.Enemy.Type.B, FormationType.Back, ModelPosType.EN4 ) );
				retList.Add( new EnemyPopInfo( "大型", DB.Enemy.Type.Large, FormationType.Front, ModelPosType.EN1 ) );
				break;
			case 3:
				retList.Add( new EnemyPopInfo( "大型A", DB.Enemy.Type.Large, FormationType.Front, ModelPosType.EN1 ) );
				retList.Add( new EnemyPopInfo( "大型B", DB.Enemy.Type.Large, FormationType.Front, ModelPosType.EN2 ) );
				break;
			case 4:
				retList.Add( new EnemyPopInfo( "特型", DB.Enemy.Type.Boss, FormationType.Back, ModelPosType.EN5 ) );
				break;
			default:
				break;
		}

		return retList;
	}

	/// バトル開始前にエネミーを出す
	public void SetupEnemies( int iSet )
	{
		List<Battler> Enemies = new List<Battler>();
		List<EnemyPopInfo> infos;

		infos = GetEnemyList( iSet );

		// Enemy Index counts from 0 in pop order, and it still increases when an entry's type
		// matches no case and no battler is created.
		int i = 0;
		foreach ( EnemyPopInfo info in infos ) {
			Transform modelPos = GetModelPos( info.ModelPos );
			switch ( info.EnemyType ) {
			case DB.Enemy.Type.A:
				Enemies.Add( new BattlerEnemyA( i, info.InstanceName, info.Formation, PrefabEnemyA, modelPos ) );
				break;
			case DB.Enemy.Type.B:
				Enemies.Add( new BattlerEnemyB( i, info.InstanceName, info.Formation, PrefabEnemyB, modelPos ) );
				break;
			case DB.Enemy.Type.Large:
				Enemies.Add( new BattlerEnemyLarge( i, info.InstanceName, info.Formation, PrefabEnemyLarge, modelPos ) );
				break;
			case DB.Enemy.Type.Boss:
				Enemies.Add( new BattlerEnemyBoss( i, info.InstanceName, info.Formation, PrefabEnemyBoss, modelPos ) );
				break;
			}
			i++;
		}

		// Enemies go after the players, which keeps GetRin and the FindIndex order in Tick
		// favouring the party.
		foreach ( Battler b in Enemies ) {
			maBattlers.Add( b );
		}
	}

	/// バトル終了判定
	private bool IsWinOrLose()
	{
		// Win is tested first, so a step where all enemies and the lead both fall counts as Win.
		// Loss depends only on the Index 0 battler, not on the whole party.
		bool bIsEnemiesAlive = Enemies.Exists( ( b ) => { return b.HP > 0; } );
		bool bIsPlayersAlive = Players.Exists( ( b ) => { return b.HP > 0; } );

		if ( !bIsEnemiesAlive ) {
			Result = ResultType.Win;
			return true;
		}

		if ( GetRin.HP <= 0 ) {
			Result = ResultType.Lose;
			return true;
		}

		return false;
	}

	public void Tick( bool iIsCheckBattle, float iDelta )
	{
		// In debug mode a right click deals 100 damage to each living enemy.
		if ( GameSequencer.Instance.dDebug ) {
			if ( Input.GetMouseButtonDown( 1 ) ) {
				foreach ( Battler b in Enemies ) {
					if ( b.HP <= 0 ) continue;
					b.Damage( 100, 0f, Vector3.zero, false );
				}
			}
		}
		/// コマンド選択中は何もしない（FF4）
		if ( !CommandUI.Instance.Done ) return;

		/// Update
		foreach ( Battler b in maBattlers ) {
			// Runs every Tick once the command UI is done, before any early return below.
			b.Persistent( iDelta );
		}

		/// 主人公モデルの行動
		if ( GetRin != null && GetRin.State == Battler.StateType.WaitCommand ) {
			// The lead's command comes from the command UI's current selection whenever it waits
			// for a command.
			ActionInfo info = CommandUI.Instance.SelectedAction;
			Battler[] target = CommandUI.Instance.SelectedTargets;
			GetRin.DecideCommand( info, target );
		}

		// While the event sequencer reports true, win checks, actions, commands and AddDelta all
		// wait for a later Tick.
		if ( BattlerEventSequencer.Instance.Tick( iDelta ) )
			return;
		// With iIsCheckBattle false, pending actions still run, but win checks, commands and
		// AddDelta are skipped.
		if ( iIsCheckBattle && IsWinOrLose() )
			return;

		/// 行動順番が回ってきたらそれぞれ行動
		if ( maBattlers.Exists( ( b ) => { return b.NeedAction(); } ) ) {
			// FindIndex takes the first ready battler in list order, so players act before enemies
			// that are ready in the same Tick.
			int index = maBattlers.FindIndex( ( b ) => { return b.NeedAction(); } );
			maBattlers[ index ].Action();
			return;
		}

		if ( !iIsCheckBattle ) return;

		/// 順番にコマンドをコールして、選択、キャンセル
		if ( maBattlers.Exists( ( b ) => { return b.NeedCommand(); } ) ) {
			int index = maBattlers.FindIndex( ( b ) => { return b.NeedCommand(); } );
			maBattlers[ index ].Command();
			return;
		}

		/// いずれのモデルも行動順番を待つ状態じゃ無ければ始まる
		if ( maBattlers.Exists( ( b ) => { return !b.NeedAddDelta(); } ) )
			return;
		// Reached only when every battler reports NeedAddDelta, so one battler that does not holds
		// back all of them.
		foreach ( Battler b in maBattlers ) {
			b.AddDelta( iDelta );
		}
	}

	void LateUpdate()
	{
		foreach ( Battler b in maBattlers ) {
			b.UpdateAnim();
		}

		/// HPと行動順番とLvの更新
		foreach ( Battler b in Players ) {
			Statuses[ b.Index ].SetLevel( b.Level );
			Statuses[ b.Index ].SetHP( b.MHP, b.HP );
			// SetKP gets 0 while waiting to become active, the pending action's MPUse while
			// waiting to act, and -1 in any other state.
			int useMP = -1;
			switch ( b.State ) {
			case Battler.StateType.WaitActive:
				useMP = 0;
				break;
			case Battler.StateType.WaitAction:
				useMP = b.MPUse;
				break;
			}

			Statuses[ b.Index ].SetKP( b.MMP, b.MP, b.MPDiv, useMP );
		}
	}

	public void OnGUI()
	{
		CommandDialog.Instance.OnGUI();
	}
}
