/*
 * Models one combat unit: its HP, MP, SP and wall values, a spawned prefab driven through an
 * ActionSequencer, and a timed turn cycle. AddDelta advances the battler from WaitActive to
 * Command. DecideCommand then moves it to WaitAction, AddDelta moves it on to Action, and
 * AfterActionDone returns it to WaitActive. Animations sit on a stack in maAnimations:
 * SetAnimation replaces the stack, PushAnimation plays a motion on top, and UpdateAnim pops the
 * top entry once the sequencer stops. Damage handles wall absorption, hit-back stagger, death and
 * revive requests. Entry or BattleInit must run before the battler takes part, because the
 * constructor leaves it in State None.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 戦闘ユニットの基本クラス。
/// 各敵やキャラクラスにはこれから派生する。
/// </summary>
public class Battler
{
	/// <summary>
	/// Together with dBelong, this picks the single battler that ForceAnimationDone logs about;
	/// with these values that is the enemy at index 0.
	/// </summary>
	static int dIndex = 0;
	
	private static BelongType dBelong = BelongType.Enemy;
	
	/// <summary>
	/// Count of TargetLine markers built in the constructor. Persistent indexes m_TargetLines by
	/// target or player position, so it relies on there being at most this many of either.
	/// </summary>
	readonly int MAX_TARGETS = 3;

	public enum ScoutedType
	{
		None = 0,
		ShowHP, // HP表示
		ShowTarget, // 対象表示
	}

	public ScoutedType ScoutedLevel { get; private set; }

	/// <summary>
	/// Moves scouting up one step per call, from None to ShowHP to ShowTarget. It returns false
	/// once already at ShowTarget, so callers can tell that nothing changed.
	/// </summary>
	public bool IncScouted()
	{
		switch (ScoutedLevel)
		{
			case ScoutedType.None:
				ScoutedLevel = ScoutedType.ShowHP;
				return true;
			case ScoutedType.ShowHP:
				ScoutedLevel = ScoutedType.ShowTarget;
				return true;
		}
		return false;
	}

	public enum CommonAnimType
	{
		Entry = 0,
		Start,
		Stand,
		Attack,
		Cover,
		CoverReturn,
		CoverDead,
		Return,
		Ready,
		Damage,
		Dead,
		Win,WinToReady,
		Revive,
	}

	/// <summary>
	/// The default returns the enum value's own name as the animation name, e.g.
	/// CommonAnimType.Dead gives "Dead"; subclasses override this to supply their own motion names.
	/// </summary>
	public virtual string GetCommonAnimNames(CommonAnimType iType)
	{
		return System.Enum.GetName(typeof(CommonAnimType), iType);
	}

	public enum JobType
	{
		Rin = 0,
		Rina, 	 
		Ritsu,	 
		BugA,
		BugB,
		BugC,
		BugD,
		None,
	}

	/// <summary>
	/// The base returns None. Damage compares the result against JobType.Ritsu, so only subclasses
	/// that override this are treated as that type.
	/// </summary>
	public virtual JobType GetBattlerType()
	{
		return JobType.None;
	}

	/// <summary>
	/// 陣営
	/// </summary>
	public BelongType Belong { get; private set; }

	/// <summary>
	/// 配置
	/// </summary>
	public FormationType Formation { get; private set; }

	/// <summary>
	/// インデックス
	/// </summary>
	public int Index { get; private set; }

	/// <summary>
	/// 名前
	/// </summary>
	public string Name { get; private set; }
	
	/// <summary>
	/// インスタンス名
	/// </summary>
	public string InstanceName { get; private set; }

	/// <summary>
	/// レベル
	/// </summary>
	public int Level { get; private set; }

	/// <summary>
	/// 最大ＨＰ
	/// </summary>
	public int MHP { get; protected set; }

	/// <summary>
	/// ＨＰ
	/// </summary>
	public int HP { get; protected set; }

	/// <summary>
	/// 最大ＭＰ
	/// </summary>
	public int MMP { get; protected set; }

	/// <summary>
	/// Absorbs damage in Damage, but only while a RitsuShield exists under Trans. AddWall sets it
	/// and Reset zeroes it.
	/// </summary>
	public int WallHP { get; private set; }

	/// <summary>
	/// ＭＰ
	/// </summary>
	public int MP { get; private set; }

	/// <summary>
	/// Remainder carried by MDivHeal: every 8 accumulated points restore 1 MP, and the rest stays
	/// here.
	/// </summary>
	public int MPDiv { get; private set; }

	/// <summary>
	/// 消費ＭＰ
	/// </summary>
	public int MPUse
	{
		get
		{
			// Reports 0 whenever no pending cost should be shown: no action chosen, waiting to
			// activate, dead, waiting to revive, or returning after an action.
			if (NextAction == null)
			{
				return 0;
			}

			if (State == StateType.WaitActive)
			{
				return 0;
			}

			if (State == StateType.None)
			{
				return 0;
			}

			if (State == StateType.WaitRevive)
			{
				return 0;
			}

			if (InAfterAction)
			{
				return 0;
			}

			// In Command state NextAction can still hold the previous turn's action, and only the
			// battler at Index 0 reports its cost then.
			if (State == StateType.Command)
			{
				if (Index != 0)
				{
					return 0;
				}
			}

			return NextAction.MP;
		}
	}

	/// <summary>
	/// ＳＰ
	/// </summary>
	public int SP { get; protected set; }

	/// <summary>
	/// 最大ＳＰ
	/// </summary>
	public int MSP { get; protected set; }

	/// <summary>
	/// 特技フラグ
	/// </summary>
	public uint Skill { get; protected set; }

	/// <summary>
	/// Base hooks for subclasses: no extra damage, and nothing happens when attacked.
	/// </summary>
	public virtual int AddDamage()
	{
		return 0;
	}
	
	public virtual void Attacked()
	{
	}

	/// <summary>
	/// The target lines are parented under the prefab's transform, so destroying the instance
	/// removes them as well.
	/// </summary>
	public void Destroy()
	{
		if (PrefabInst)
		{
			Object.Destroy(PrefabInst);
		}
	}

	/// <summary>
	/// Created empty in the constructor. Commands returns this same list, so adding to it changes
	/// the battler's commands.
	/// </summary>
	protected List<CommandType>  maCommands;

	/// <summary>
	/// コマンド
	/// </summary>
	public List<CommandType> Commands
	{
		get
		{
			return maCommands;
		}
	}

	List<Battler> m_targets;

	/// <summary>
	/// Animation stack. Index 0 is the base loop, later entries are one-shot motions, and the last
	/// entry is the one playing.
	/// </summary>
	protected List<string> maAnimations;

	public enum StateType
	{
		///////////////////////////////
		// ターゲット選択状態
		WaitActive = 0,	// 行動判断が可能になるのを待つ
		Command,		// 対象選択
		WaitCommand,	// 対象指定を待つ
		
		///////////////////////////////
		// 実行状態
		WaitAction,	 // 行動を開始するのを待つ
		Action,		 // 行動移行の処理
		
		// それ以外 
		None,		// 行動しない状態(死亡)
		WaitRevive, // 復活要求

	}
	///////////////////////////////
	// 行動のシーケンス状況
	public enum SeqType
	{
		WaitToCommand = 0,
		Command, 
		CommandToAction, 
		Action
	}
	public StateType State { get; private set; }
	
	public SeqType Phase
	{
		get
		{
			// WaitCommand, WaitAction and WaitRevive all fall to the default case and count as
			// CommandToAction.
			switch (State)
			{
				case StateType.WaitActive:		// 判断待ち
				case StateType.None: // 行わない場合かやられた場合も次のコマンドの判断に
					return SeqType.WaitToCommand;
				case StateType.Command: // 判断中
					return SeqType.Command;
				case StateType.Action: // 行動中
					return SeqType.Action;
				default:	  // 次状態への移行中
					return SeqType.CommandToAction;
			}
		}
	}

	/// <summary>
	/// Time accumulated toward the current state's threshold. AddDelta subtracts the threshold when
	/// crossing it, so any overshoot carries over.
	/// </summary>
	public float Delta { get; protected set; }		 // 行動状態

	float mActioveDelta;
	float mCommandDelta;
	float mMHealDelta;

	public float ActivateDelta			 // 指定の値
	{
		get
		{
			// The stored value is divided by 1 + SP, so SP shortens the wait; e.g. a stored value
			// of 6 with SP 2 reads as 2.
			return mActioveDelta / (1 + SP);
		}
		protected set
		{
			mActioveDelta = value;
		}
	}

	public float CommandDelta
	{
		get
		{
			// Reset stores 1.0 and DecideCommand stores the action's ActivateDelta; reads are
			// scaled by 1 + SP just like ActivateDelta.
			return mCommandDelta / (1 + SP);
		}
		protected set
		{
			mCommandDelta = value;
		}
	}

	/// <summary>
	/// Stagger time that AddDelta burns off before Delta can advance. Damage adds to it and Heal
	/// clears it.
	/// </summary>
	public float HitBackDelta { get; protected set; }
	public float ReviveDelta { get; protected set; }

	/// <summary>
	/// Revives left. AddDelta and Damage check it together with Skills.Heal, and Revive decrements
	/// it.
	/// </summary>
	public int ReviveRest { get; protected set; }
	
	public float Progress
	{
		get
		{
			// Fraction of the current wait, e.g. Delta 1.5 with CommandDelta 3 gives 0.5. Every
			// other state reports 0.
			switch (State)
			{
				case StateType.WaitAction:
					return Delta / CommandDelta;
				case StateType.WaitActive:
					return Delta / ActivateDelta;
			}
			return 0.0f;
		}
	}

	GameObject PrefabInst { get; set; }

	public ActionSequencer ActSequencer
	{
		get;
		set;
	}

	public Transform Trans
	{
		get;
		protected set;
	}

	protected GameObject Wall { get; set; }
	
	List<TargetLine> m_TargetLines;
	
	public Battler(GameObject iPrefab, Transform iTrans, BelongType iBelong, FormationType iForm, int iIndex, string iName, string iInstanceName, int iHP, int iMP, int iLevel, float iActiveDelta)
	{
		ScoutedLevel = ScoutedType.None;
		
		Belong = iBelong;
		Formation = iForm;
		Index = iIndex;
		
		Name = iName;
		InstanceName = iInstanceName;

		// HP and MP start at their maximums.
		HP = MHP = iHP;
		MP = MMP = iMP;
		Level = iLevel;
		ActivateDelta = iActiveDelta;

		// Reset leaves State at None, so the battler stays idle until Entry or BattleInit runs.
		// Reset does not touch the ActivateDelta value set just above.
		Reset();

		PrefabInst = (GameObject)GameObject.Instantiate(iPrefab, iTrans.position, iTrans.rotation);
		PrefabInst.transform.parent = iTrans;

		// The rest of the class calls into this sequencer directly, so the prefab is expected to
		// carry an ActionSequencer in its children.
		ActSequencer = PrefabInst.GetComponentInChildren<ActionSequencer>();

		if (ActSequencer == null)
		{
			Debug.LogWarning (Name + " hasnt ActSeq ");
		}
		ActSequencer.Init();

		Trans = PrefabInst.transform;

		// An optional child named "Wall" becomes Wall; if it is absent, Wall stays null.
		var Shield = PrefabInst.transform.FindChild("Wall");
		if(Shield != null)
		{
			Wall = Shield.gameObject;
		}

		maCommands = new List<CommandType>();
		maAnimations = new List<string>();

		// The sequencer object stays inactive until Entry or FullPower enables it.
		ActSequencer.gameObject.SetActive(false);

		// 対象マーク初期化
		m_TargetLines = new List<TargetLine>();
		for (int i = 0; i < MAX_TARGETS; ++i)
		{
			// Each marker is placed 0.1 above the battler facing up and is parented to Trans, so
			// it follows the battler.
			var obj = EffectManager.Create("Effect/Common/UI3D/TargetLine", Trans.position + 0.1f * Vector3.up, Quaternion.LookRotation(Vector3.up));
			var tl = obj.GetComponent<TargetLine>();
			tl.transform.parent = Trans;
			
			m_TargetLines.Add(tl);
		}
	}
	
	/// <summary>
	///  リセット
	/// </summary>
	void Reset()
	{
		// Clears SP, MSP, wall and stagger and idles the battler. HP, MP, Delta and NextAction are
		// left as they are.
		SP = 0;
		MSP = 0;
		WallHP = 0;

		State = StateType.None;
		HitBackDelta = 0.0f;
		CommandDelta = 1.0f;
		mMHealDelta = 0.0f;
	}

	public virtual void Entry(bool iIsRevive)
	{
		ActSequencer.gameObject.SetActive(true);
		
		ActSequencer.animation.Stop();
		
		// State becomes WaitActive, so AddDelta starts counting toward ActivateDelta.
		State = StateType.WaitActive;
		
		// 立ち状態にして、Entry状態へ入る
		var StandName = GetCommonAnimNames(CommonAnimType.Stand);
		var Motion = GetCommonAnimNames(CommonAnimType.Entry);
		if (iIsRevive)
		{
			Motion = GetCommonAnimNames(CommonAnimType.Revive);
		}
		
		// Stand becomes the base entry and the entry or revive motion is pushed above it, so
		// UpdateAnim falls back to Stand once that motion finishes.
		SetAnimation(StandName);
		
		PushAnimation(Motion);

		BattlerEventSequencer.Instance.AddEntry(this);

		LogViewer.Instance.AddLog(string.Format("{0,6} - 登場"
		                                        , Name));
	}

	public virtual void Start()
	{
		// Uses the same layering as Entry: Stand below, the Start motion on top.
		var StandName = GetCommonAnimNames(CommonAnimType.Stand);
		SetAnimation(StandName);
		
		var Motion = GetCommonAnimNames(CommonAnimType.Start);
		PushAnimation(Motion);
	}

	public virtual void Win()
	{
		LogViewer.Instance.AddLog(string.Format("{0,6} - 勝利", Name));
		// 勝利状態に
		var WinAnimName = GetCommonAnimNames(CommonAnimType.Win);
		// SetAnimation leaves Win as the only entry, so UpdateAnim never pops it.
		SetAnimation(WinAnimName);
	}

	public void Revive()
	{
		LogViewer.Instance.AddLog(string.Format("{0,6} - 蘇生", Name));
		// The name is chosen from ReviveRest before the decrement below; values outside 1 to 6
		// keep the current InstanceName.
		switch (ReviveRest)
		{
			case 6:
				InstanceName = "鳴5";
				break;

			case 5:
				InstanceName = "鳴6";
				break;

			case 4:
				InstanceName = "鳴4";
				break;

			case 3:
				InstanceName = "鳴3";
				break;
			case 2:
				InstanceName = "鳴2";
				break;
			case 1:
				InstanceName = "鳴1";
				break;
		}

		RitsuLog.Inst.Add(Message.Type.Entry, InstanceName);
		--ReviveRest;
		// Heal clamps to MHP, so this restores full HP even from 0.
		Heal(MHP);
		MHeal(MMP);
		LevelUp(false);

		Entry(true);

		BattleSequencer.Inst.SetupProgressIcon(BattleSequencer.Inst.GetRina, ProgressIcon.Type.Rina, 1);
	
		// Entry already set WaitActive. Reset then sets None and zeroes SP and MSP, and ResetDelta
		// sets WaitActive again with Delta 0, which is the state the battler ends in.
		Reset();
		ResetDelta();
	}

	/// <summary>
	/// Restarts the wait from zero. Unlike BattleInit, it keeps ActionBasePos and CoverTarget.
	/// </summary>
	public void ResetDelta()
	{
		State = StateType.WaitActive;
		Delta = 0.0f;
		HitBackDelta = 0.0f;
		mMHealDelta = 0.0f;
	}
	
	public void BattleInit()
	{
		State = StateType.WaitActive;
		Delta = 0.0f;
		HitBackDelta = 0.0f;
		mMHealDelta = 0.0f;
		if (Trans == null)
		{
			Debug.Log("Trans is null " + Name);
		}
		else
		{
			// ActionBasePos is the point that PlayAnim measures distances from, and
			// CoverActionAnim turns toward it.
			ActionBasePos = Trans.position;
		}
		CoverTarget = null;
	}

	public bool NeedAction()
	{
		return State == StateType.Action;
	}

	public Vector3 ActionBasePos { get; private set; }
	public Vector3 ActionTargetPos { get; private set; }

	/// <summary>
	/// Clearing first makes the new animation the sole base entry, and it starts playing
	/// immediately.
	/// </summary>
	public void SetAnimation(string iAnim)
	{
		maAnimations.Clear();
		PushAnimation(iAnim);
	}

	/// <summary>
	/// Horizontal distance only; e.g. from (0,5,0) to (3,0,4) gives 5.
	/// </summary>
	float GetTargetDistance(Vector3 iFrom, Vector3 iTo)
	{
		iFrom.y = 0;
		iTo.y = 0;

		var v = (iFrom - iTo);
		return v.magnitude;
	}

	public virtual void PlayAnim(string iName)
	{
		// StartChkNo records which branch ran, so the catch block can report it. Any exception is
		// logged and swallowed, so the caller continues.
		int StartChkNo = 0;
		try
		{
			var targets = new List<Transform>();

			bool bRes;
			if (CoverTarget != null)
			{
				StartChkNo = 1;
				targets.Add(CoverTarget.Trans);

				// The distance is scaled by the target's localScale.z; e.g. scale 2 and a base
				// distance of 3 give 6.
				var dist = targets[0].localScale.z*GetTargetDistance(ActionBasePos, CoverTarget.ActionBasePos);
				bRes = 	ActSequencer.ChangeAction(iName, dist, targets); 
			}
			else if (Targets == null || Targets.Count == 0 || Targets[0] == null)
			{
				StartChkNo = 2;
				bRes = 	ActSequencer.ChangeAction(iName); 
			}
			else
			{
				StartChkNo = 3;

				// 先頭ターゲットへの距離(仮実装
				foreach (var t in Targets)
				{
					targets.Add(t.Trans);
				}
				// If the first target's transform is null, the call falls back to the no-target
				// form.
				if (targets[0] == null)
				{
					bRes = ActSequencer.ChangeAction(iName);
				}
				else
				{
					var dist = targets[0].localScale.z*GetTargetDistance(ActionBasePos, Targets[0].ActionBasePos);
					bRes = 	ActSequencer.ChangeAction(iName, dist, targets); 
				}
			}
			
			if (!bRes)
			{
				Debug.Log(string.Format("{0} アニメ {1} を再生 結果 {2} 状況 {3}"
				                        , Name
				                        , iName
				                        , bRes
				                        , ActSequencer.IsPlaying));
			}
		}
		catch(System.Exception e)
		{
			Debug.Log(string.Format("{0} {1} hasn't {2}", StartChkNo, Name, iName));
			Debug.Log(e.ToString());
		}
	}

	public virtual void PushAnimation(string iAnim)
	{
		// The pushed motion stays on top until UpdateAnim sees that the sequencer has stopped
		// playing.
		maAnimations.Add(iAnim);

		PlayAnim(iAnim);
	}

	public virtual void ForceAnimationDone()
	{
		if (Belong == dBelong && Index == dIndex)
		{
			Debug.Log("ForceEnd " + ActSequencer.CurrentAction.name);
		}
		ActSequencer.ForceAnimationDone();
	}

	public void UpdateAnim()
	{
		// 配列は最低１つの値があるものとしている
		if (maAnimations.Count <= 1)
		{
			return;
		}
	
		// スタックの最後の（直近？）を再生
		var lastIdx = maAnimations.Count - 1;

		if (ActSequencer == null)
		{
			Debug.Log (Name + " Seq is Null !");
		}
		else if (ActSequencer.IsPlaying)
		{
			return;
		}
	
		// カバーから戻る
		if (CoverTarget != null)
		{
			Trans.LookAt(Trans.position + Trans.parent.forward);
			CoverTarget = null;
		}

		maAnimations.RemoveAt(lastIdx);

		PlayAnim(maAnimations[lastIdx - 1]);
	}

	/// <summary>
	/// レベルアップ
	/// </summary>
	/// <param name="iShow">画面表示する or しない</param>
	public virtual void LevelUp(bool iShow)
	{
		// The base ignores iShow and only raises Level.
		Level++;
	}

	public void UpdateTarget()
	{
		if (NextAction == null)
		{
			return;
		}

		// Attack, Shot and Heal keep the current target while the first one still has HP. Wall
		// always picks again, and other categories never change target.
		switch (NextAction.Category)
		{
			case CategoryType.Attack:
			case CategoryType.Shot:
			case CategoryType.Heal:
			{
				// 設定したターゲットが存在して、生きているなら変更しない
				if ((Targets != null) && Targets.Count != 0 && Targets[0].HP > 0)
				{
					return;
				}
			}
				break;
			case CategoryType.Wall:
				break;
			default:
				return;
		}

		if (NextAction.Target == TargetType.Self)
		{
			// 直前までの状況で生きている自分
			return;
		}

		if (Targets == null || Targets.Count == 0)
		{
			// 最初から選択していない場合は、行動が無い
			return;
		}
		
		// 自分が狙うものを取得する
		List<Battler> battlers = null;
		switch (NextAction.Category)
		{
			case CategoryType.Attack:
			case CategoryType.Shot:
				battlers = BattleSequencer.Inst.GetAttackableBattlers(this, NextAction);
				break;
				
			case CategoryType.Heal:
				// Heal prefers the players in PlayerNeedsHeals and falls back to every living
				// player.
				battlers = BattleSequencer.Inst.PlayerNeedsHeals;
				if(battlers.Count == 0)
				{
					battlers = BattleSequencer.Inst.Players.FindAll(BattleSequencer.Alive);
				}
				break;
			case CategoryType.Wall:
				battlers = BattleSequencer.Inst.Players;
				// Removes players at HP 0 from the list taken from BattleSequencer.Inst.Players,
				// stepping i back after each removal so the next entry is not skipped.
				for (int i = 0; i < battlers.Count; ++i)
				{
					var b = battlers[i];
					if (b.HP == 0)
					{
						battlers.Remove(b);
						--i;
					}
				}

				
				break;
		}

		if(battlers != null && battlers.Count > 0)
		{
			LogViewer.Instance.AddLog(string.Format("対象を {0} に変更"
			                                        , battlers[0].Name));
			SetTargets(battlers.ToArray());
		}
		else
		{
			LogViewer.Instance.AddLog("対象なし");
			// With no candidates, Targets becomes an empty list rather than keeping the old
			// targets.
			battlers = new List<Battler>();
			SetTargets(battlers.ToArray());
		}
	}

	public virtual void Action()
	{
		// Targets are refreshed right before acting, so a target that died while this battler
		// waited is replaced.
		UpdateTarget();
		
		LogViewer.Instance.AddLog(string.Format("{0,6} - 行動", Name));

		// 行動アニメ
		if (string.IsNullOrEmpty(NextAction.ActionMotion))
		{
			SetAnimation(GetCommonAnimNames(CommonAnimType.Attack));
		}
		else
		{
			SetAnimation(NextAction.ActionMotion);
		}
		
		// イベント終了時にダメージなどのイベントを発動
		BattlerEventSequencer.Instance.AddAction(this);
	}
	
	public virtual void CoverActionAnim(Battler iCoverTarget)
	{
		LogViewer.Instance.AddLog(string.Format("{0,6} - カバー", Name));

		// CoverTarget is set before the push, so PlayAnim measures distance to the covered ally;
		// UpdateAnim clears it when the cover motion ends.
		CoverTarget = iCoverTarget;
	
		// カバー方向への位置取り
		Trans.LookAt(CoverTarget.ActionBasePos);
		
		PushAnimation(GetCommonAnimNames(CommonAnimType.Cover));
	}

	public virtual void AfterCoverActionAnim()
	{
		// 行動追加アニメ戻りに造変換
		var lastIdx = maAnimations.Count - 1;
		
		// Replaces the top entry, normally Cover, with CoverReturn; at least one entry must be on
		// the stack.
		maAnimations.RemoveAt(lastIdx);
		
		PushAnimation(GetCommonAnimNames(CommonAnimType.CoverReturn));
	}

	/// <summary>
	/// True from AfterAction until AfterActionDone; MPUse reports 0 for that whole span.
	/// </summary>
	bool InAfterAction { get; set; }

	public virtual void AfterAction()
	{
		InAfterAction = true;
		
		// イベント終了時にダメージなどのイベントを発動
		BattlerEventSequencer.Instance.AddAfterAction(this);

		LogViewer.Instance.AddLog(string.Format("{0,6} - 行動後", Name));

		if(string.IsNullOrEmpty(NextAction.ReturnMotion))
		{
			// AfterAction replaces the whole stack, whereas AfterActionAnim below pushes the
			// return motion on top of it.
			SetAnimation(GetCommonAnimNames(CommonAnimType.Return));
		}
		else
		{
			SetAnimation(NextAction.ReturnMotion);
		}
	}

	public virtual void AfterActionAnim()
	{
		if(string.IsNullOrEmpty(NextAction.ReturnMotion))
		{
			PushAnimation(GetCommonAnimNames(CommonAnimType.Return));
		}
		else
		{
			Debug.Log(NextAction.ReturnMotion);
			PushAnimation(NextAction.ReturnMotion);
		}
	}

	public virtual void AfterActionDone()
	{
		InAfterAction = false;
		// Closes the cycle: back to WaitActive, facing the parent's forward, standing.
		State		= StateType.WaitActive;
		Trans.LookAt(Trans.position + Trans.parent.forward);
		SetAnimation(GetCommonAnimNames(CommonAnimType.Stand));
	}

	public List<Battler> Targets { get; protected set; }

	public Battler CoverTarget { get; protected set; }

	public bool NeedCommand()
	{
		return State == StateType.Command;
	}

	protected void WaitCommand()
	{
		State = StateType.WaitCommand;
	}

	public virtual void Command()
	{
		List <Battler> battlers = null;
		var targetBattlers = new List<Battler>();
		if (Belong == BelongType.Player)
		{
			// Player-side battlers pick from living enemies, and every other battler picks from
			// living players.
			battlers = BattleSequencer.Inst.Enemies.FindAll(b => 0 < b.HP);
		}
		else
		{
			battlers = BattleSequencer.Inst.Players.FindAll(b => 0 < b.HP);
		}
		// ランダムの対象
		var targetIndex = Random.Range(0, battlers.Count);	// ランダムに対象とするプレーヤー
		targetBattlers.Add(battlers[targetIndex]);
		
		DecideCommand(ActionInfo.Get(CommandType.RinAttack), targetBattlers.ToArray());
	}

	public void SetTargets(Battler[] iTargets)
	{
		// Copies the array into a fresh list. An empty array leaves ActionTargetPos unchanged and
		// only logs.
		Targets = new List<Battler>();
		foreach (var t in iTargets)
		{
			Targets.Add(t);
		}

		if (iTargets == null || iTargets.Length == 0)
		{
			Debug.Log(string.Format("{0} s target is null ", Name));
			return;
		}

		ActionTargetPos = Targets[0].Trans.position;
	}

	public void DecideCommand(ActionInfo iAction, Battler[] iTargets)
	{
		NextAction = iAction;

		// Stores the action's raw delay; CommandDelta reads it back divided by 1 + SP.
		CommandDelta = iAction.ActivateDelta;
		
		SetTargets(iTargets);

		State = StateType.WaitAction;

		/////////////////////////////////////////////
		// 律メッセージ送出
		if (Targets != null && Targets.Count > 0 && Targets[0] != null)
		{
			LogViewer.Instance.AddLog(string.Format("{0,6} - 行動 {1} の構え - 対象 {2}"
			                                        , Name
				,(NextAction == null) ? "null" : NextAction.Name
				, Targets[0].Name));

			var kind = Message.Type.CommandPlayer;
			if (Belong != BelongType.Player)
			{
				kind = Message.Type.CommandEnemy;
			}
			// Player-side battlers, and enemies scouted to ShowTarget, also announce the target,
			// but only for a Solo action with exactly one target. Otherwise only the action name
			// is announced, and Megazal actions announce nothing here.
			if ((Belong == BelongType.Player || ScoutedLevel == ScoutedType.ShowTarget)
			    && Targets.Count == 1 && NextAction.Target == TargetType.Solo)
			{
				var kindTarget = Message.Type.CommandTargetPlayer;
				if (Targets[0].Belong != BelongType.Player)
				{
					kindTarget = Message.Type.CommandTargetEnemy;
				}
				
				RitsuLog.Inst.Add(kind, InstanceName, NextAction.Name);
				RitsuLog.Inst.Add(kindTarget, Targets[0].InstanceName);
			}
			else if (NextAction.Category != CategoryType.Megazal)
			{
				RitsuLog.Inst.Add(kind, InstanceName, NextAction.Name);
			}
		}

		// 行動判断アニメ
		if (!string.IsNullOrEmpty(NextAction.ReadyMotion))
		{
			SetAnimation(NextAction.ReadyMotion);
		}
		else
		{
			SetAnimation(GetCommonAnimNames(CommonAnimType.Ready));
		}
	}

	public ActionInfo NextAction { get; protected set; }

	public bool NeedAddDelta()
	{
		// Dead battlers always receive time for the revive countdown; living ones receive it only
		// in the waiting states.
		if (HP <= 0)
		{
			return true;
		}

		switch (State)
		{
			case StateType.WaitActive:
			case StateType.WaitAction:
			case StateType.WaitRevive:

				return true;
		}

		return false;
	}

	public void AddDelta(float iDelta)
	{
		float fAddDelta = iDelta;

		// 死亡後
		if (HP <= 0)
		{
			// While dead, Delta counts only for battlers with Skills.Heal and revives left;
			// reaching ReviveDelta triggers Revive.
			if ((0 < (Skill & (uint)Skills.Heal)) && 0 < ReviveRest)
			{
				Delta += fAddDelta;
				if (Delta >= ReviveDelta)
				{
					Revive();
				}
			}
			return;
		}

		// ＭＨＰ回復
		mMHealDelta += fAddDelta;
		// At most one step runs per call: every 2.0 of time adds 1 to MPDiv, so 1 MP returns per
		// 16 time. This runs even while staggered or idle.
		if (mMHealDelta > 2.0f)
		{
			MDivHeal(1);
			mMHealDelta -= 2.0f;
		}


		// リセットの度にやってるから毎ループでやることも無いかな、
		Trans.LookAt(Trans.position + Trans.parent.forward);
		
		if (HitBackDelta > 0.0f)
		{
			// The stagger is consumed first; e.g. HitBackDelta 0.3 with iDelta 0.5 leaves 0.2 to
			// add to Delta, while iDelta 0.2 leaves 0.1 of stagger and returns.
			fAddDelta = iDelta - HitBackDelta;

			HitBackDelta = Mathf.Max(HitBackDelta - iDelta, 0.0f);
			
			if (HitBackDelta > 0.0f)
			{
				return;
			}
		}

		if (State == StateType.None)
		{	
			// 何もしない状態
			return;
		}

		if (State == StateType.Command)
		{
			return;
		}

		Delta += fAddDelta;

		switch (State)
		{
			case StateType.WaitActive:
				if (Delta >= ActivateDelta)
				{
					// The overshoot carries over; e.g. Delta 2.5 against ActivateDelta 2 leaves
					// 0.5 on entering Command.
					Delta -= ActivateDelta;

					LogViewer.Instance.AddLog(string.Format("{0,6} - 判断を開始", Name));

					// 判断
					State = StateType.Command;
				}
				break;

			case StateType.WaitAction:
				if (Delta >= CommandDelta)
				{
					Delta -= CommandDelta;

					LogViewer.Instance.AddLog(string.Format("{0,6} - 行動を開始", Name));

					// 行動へ
					State = StateType.Action;
				}
				break;
		}
	}

	public void Persistent(float iDelta)
	{
		bool bHide = false;

		// Markers show only while alive, waiting to act, and scouted to ShowTarget; otherwise all
		// of them are hidden.
		if (State != StateType.WaitAction)
		{
			bHide = true;
		}

		if (HP == 0)
		{
			bHide = true;
		}

		if (ScoutedLevel != ScoutedType.ShowTarget)
		{
			bHide = true;
		}
		
		if (bHide)
		{
			foreach (var tl in m_TargetLines)
			{
				tl.Hide();
			}
	
			return;
		}

		if (Targets != null)
		{
			// For AllPlayer actions, the marker at each living player's list index points at that
			// player; otherwise marker i points at Targets[i].
			if(NextAction.Target == TargetType.AllPlayer)
			{
				var players = BattleSequencer.Inst.Players;
				for (int i = 0; i < players.Count; ++i)
				{
					if (players[i].HP == 0)
					{
						continue;
					}
					m_TargetLines[i].SetTarget(players[i].Trans.position);
					m_TargetLines[i].Show();
				}
			}
			else
			{
				for (int i = 0; i < Targets.Count; ++i)
				{
					m_TargetLines[i].SetTarget(Targets[i].Trans.position);
					m_TargetLines[i].Show();
				}
			}
			
		}
	}

	public void AddWall(int iWHP)
	{
		if (HP <= 0)
		{
			return;
		}

		// The new value replaces any remaining wall rather than adding to it; dead battlers get
		// none.
		WallHP = iWHP;
	}

	/// <summary>
	/// ＨＰ回復
	/// </summary>
	public void Heal(int iHeal)
	{
		// The lower clamp is 1, so even Heal(0) lifts a dead battler to 1 HP. Healing also cancels
		// stagger.
		HP = Mathf.Clamp(HP + iHeal, 1, MHP);
		HitBackDelta = 0.0f;
	}

	/// <summary>
	/// ＭＰ回復
	/// </summary>
	public void MHeal(int iHeal)
	{
		MP = Mathf.Min(MP + iHeal, MMP);
	}

	public void MDivHeal(int iAdd)
	{
		if (iAdd < 0)
		{
			Debug.LogError(iAdd);
		}
		// E.g. MPDiv 5 plus 6 gives 11, which restores 1 MP and leaves 3.
		MPDiv += iAdd;
		MHeal(MPDiv / 8);
		MPDiv = MPDiv % 8;
	}

	/// <summary>
	///  ＳＰ回復
	/// </summary>
	public void SHeal(int iHeal)
	{
		SP = Mathf.Min(SP + iHeal, MSP);
	}

	/// <summary>
	/// ＭＰ消費
	/// </summary>
	public void UseMP(int iUse)
	{
		MP = Mathf.Max(MP - iUse, 0);
	}

	public void Damage(int iDmg, float iHitBack, Vector3 iAttackerPos, bool iIsCover)
	{
		// ガードリングを持っている場合、ダメージは 0 or 残りの値
		int GuardTakeDmg = iDmg;

		var shield = Trans.GetComponentInChildren<RitsuShield>();
		if (shield)
		{
			// Wall absorbs first; e.g. WallHP 2 against 3 damage leaves 1 damage and breaks the
			// wall, while WallHP 5 against 3 leaves 2 wall and returns with no HP loss or stagger.
			GuardTakeDmg = iDmg - WallHP;

			WallHP = Mathf.Max(WallHP - iDmg, 0);
			
			// 壁分ダメージを減算(全部なのでダメージはゼロ)
			if (GuardTakeDmg <= 0)
			{
				LogViewer.Instance.AddLog("壁でガード");
				shield.Play(RitsuShield.ActionType.Damage, true);
			}

			iAttackerPos.y = Trans.position.y;

			if (GuardTakeDmg > 0)
			{
				LogViewer.Instance.AddLog("壁が破壊");
				shield.Play(RitsuShield.ActionType.Break, true);
			}

			// 減算でゼロの場合は抜ける
			if (GuardTakeDmg <= 0)
			{
				return;
			}
		}

		HP = Mathf.Max(HP - GuardTakeDmg, 0);

		if (DebugBattle.Inst.味方死なない && Belong == BelongType.Player && HP == 0)
		{
			HP = 1;
		}
		
		if (DebugBattle.Inst.律死なない && GetBattlerType() == JobType.Ritsu && HP == 0)
		{
			HP = 1;
		}

		// Damage a survivor takes feeds MP regeneration through MDivHeal.
		if(HP > 0)
		{
			MDivHeal(GuardTakeDmg);
		}

		// Hit-back is reduced by the pending action's ResistHitBack, floored at 0, and halved with
		// Skills.Charge.
		float addDelta = iHitBack;
		if (NextAction != null)
		{
			addDelta -= NextAction.ResistHitBack;
			addDelta = Mathf.Max(0, addDelta);
		}

		if (0 < (Skill & (uint)Skills.Charge))
		{
			HitBackDelta += (addDelta / 2);	   // 怯みにくい
		}
		else
		{
			HitBackDelta += addDelta;
		}

		Vector3 EffectPos;
		var sprite = Trans.GetComponent<MeshFilter>();
		if (iIsCover)
		{
			var workTrans = Trans.Find("Armature/base");
			EffectPos = workTrans.position;
		}
		else
		{
			if (sprite == null)
			{
				EffectPos = Trans.transform.position;
			}
			else
			{
				EffectPos = Trans.transform.position;
			}
		}
		EffectPos += 1.0f * Vector3.up;

		if (Belong == BelongType.Player)
		{
			var Path = string.Empty;
			var SE = string.Empty;
			float seVol = 1.0f;

			// The effect size follows the damage taken: 1 uses the small effect, 2 the medium, and
			// any other amount the large.
			switch (GuardTakeDmg)
			{
				case 1:
					Path = "Effect/Common/Damage/DamageS";
					break;

				case 2:
					Path = "Effect/Common/Damage/DamageM";
					break;

				default:
					Path = "Effect/Common/Damage/DamageL";
					break;
			}
			EffectManager.Create(Path, EffectPos, Quaternion.LookRotation(-Trans.forward));
	
			if (HP == 0)
			{
				SE = "se_dmg_finish";
				seVol = 2.0f;

				if (GetBattlerType() == JobType.Ritsu)
				{
					RitsuLog.Inst.Close(true);
				}
			}
			else
			{
				if (GetBattlerType() == JobType.Ritsu)
				{
					RitsuLog.Inst.Damage();
				}
				// Only damage of 1 to 3 picks a sound; any other amount leaves SE empty.
				switch (GuardTakeDmg)
				{
					case 1:
						SE = "se_dmg_1";
						break;
						
					case 2:
						SE = "se_dmg_2";
						break;
						
					case 3:
						SE = "se_dmg_3";
						break;
				}
			}
			Singleton<SoundPlayer>.instance.playSE(SE, seVol);
			
			EffectManager.Create("Effect/Common/Futaba/FutabaD", EffectPos, Quaternion.LookRotation(-Trans.forward));
		}

		// 死亡状態の判断
		if (HP <= 0)
		{
			var kind = Message.Type.DeadPlayer;
			if (Belong != BelongType.Player)
			{
				kind = Message.Type.DeadEnemy;
			}
			RitsuLog.Inst.Add(kind, InstanceName);

			if (iIsCover)
			{	// カバーを受けた場合をダメージアニメに
				SetAnimation(GetCommonAnimNames(CommonAnimType.CoverDead));
			}
			else
			{
				SetAnimation(GetCommonAnimNames(CommonAnimType.Dead));
				var ritsu = BattleSequencer.Inst.GetRitsu;
				// When this bit is set and a living Ritsu has Skills.Revive, Ritsu at once decides
				// RitsuRevive on all players and is queued as an interrupting action, followed by
				// a 0.7 wait.
				if(0 != (Skill & 32u)
				   && ritsu != null && ritsu.HP > 0
				   && 0 != (ritsu.Skill & (uint)Skills.Revive))
				{
					RitsuLog.Inst.Add(Message.Type.Megazal);
					ritsu.DecideCommand(ActionInfo.Get(CommandType.RitsuRevive), BattleSequencer.Inst.Players.ToArray());
					BattlerEventSequencer.Instance.AddActionInterrupt(ritsu);
					BattlerEventSequencer.Instance.AddWait(0.7f);
					
				}
			}
			// Dropping NextAction makes MPUse and UpdateTarget treat the battler as having no
			// action.
			State = StateType.None;
			Delta   = 0.0f;
			NextAction = null;

			if (Belong == BelongType.Player)
			{
				BattleSequencer.Inst.Statuses[Index].SetKpLight(0);
			}

			// With Skills.Heal and revives left, WaitRevive makes the battler start counting
			// toward ReviveDelta in AddDelta.
			if (0 < (Skill & (uint)Skills.Heal) && 0 < ReviveRest)
			{
				State = StateType.WaitRevive;
				LogViewer.Instance.AddLog(string.Format("{0,6} - 復活要求", Name));
			}
		}
		else
		{	
			if (!iIsCover)
			{
				// ダメージアニメ
				PushAnimation(GetCommonAnimNames(CommonAnimType.Damage));
			}
		}
	}
	
	public void FullPower()
	{
		// A dead battler is reactivated, reset and forced into Stand. Its icon type is offset from
		// Rin by Index, e.g. Index 2 gives the value two after Rin.
		if (HP <= 0)
		{
			ActSequencer.gameObject.SetActive(true);

			Reset();
			ResetDelta();

			ActSequencer.animation.Stop();
			ActSequencer.ForceAnimationDone();

			SetAnimation(GetCommonAnimNames(CommonAnimType.Stand));
			ActSequencer.ForceAnimationDone();

			// アイコンの設定が変わることは無いから
			var type = (ProgressIcon.Type)(((int)ProgressIcon.Type.Rin) + Index);
			BattleSequencer.Inst.SetupProgressIcon(this, type, Index);
		}

		// HP, MP and SP are then all filled, whether or not the battler was dead.
		Heal(MHP);
		MHeal(MMP);
		SHeal(MSP);
	}

	public void DeadImmidiate()
	{
		var shield = Trans.GetComponentInChildren<RitsuShield>();
		if (shield)
		{
			shield.Play(RitsuShield.ActionType.Break, false);
		}
		// HP becomes 0 without any damage effects. Reset then ResetDelta leave State at WaitActive
		// with Delta 0, and NextAction is cleared.
		HP -= HP;
		Reset();
		ResetDelta();

		NextAction = null;
	}
}
