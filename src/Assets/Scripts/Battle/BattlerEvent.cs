/*
 * A single step of a battle queue for one battler, advanced by repeated Progress(delta) calls
 * until it returns true. Entry finishes at once and Wait finishes once accumulated time reaches
 * Value; Command, Action and AfterAction run the battler's NextAction. On the first step Progress
 * checks the actor and target, logs, spends MP for AfterAction, decides cover through
 * CheckCoverAction and turns the battler. On the step whose time crosses the hit moment it either
 * redirects damage to the coverer or applies the effect through ActionDeploy. Cover decisions pass
 * between consecutive events through BattlerEventSequencer.Instance.NeedCoverEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 個別イベント情報
/// </summary>
public class BattlerEvent {
    /// <summary>
    /// Elapsed time starts at zero, and the hit time stays zero for non-Action events unless the
    /// Megazal branch of Progress fills it in. With a hit time of zero and non-negative deltas, the
    /// hit-step test in Progress can never pass.
    /// </summary>
    public BattlerEvent(BattlerEventSequencer.EventType iType, Battler iBattler, int iID, float iValue) {
        Type = iType;
        Battler = iBattler;
        ID = iID;
        Value = iValue;


        mDelta = 0.0f;

        if (Type == BattlerEventSequencer.EventType.Action) {
            // 攻撃演出のヒットチェックは、EffectManager.Createのタイミングでスキップされてしまうので取得しておく
            mDeltaHit = iBattler.ActSequencer.CurrentAction.GetEffectDelta();
        }

        m_ForceDone = false;
    }

    public BattlerEventSequencer.EventType Type { get; private set; }
    public Battler Battler { get; private set; }
    public int ID          { get; private set; }
    public float Value     { get; private set; }

    /// <summary>
    /// Time accumulated by Progress since the event began; Wait compares it with Value, and the
    /// other types compare it with mDeltaHit.
    /// </summary>
    float mDelta;
    /// <summary>
    /// Elapsed time at which the action's hit lands, read from the current action's effect delta;
    /// Progress applies damage or cover on the step that crosses it.
    /// </summary>
    float mDeltaHit;

    /// <summary>
    /// Decides whether a cover-skilled player takes this solo attack for its target, and on true
    /// stores the coverer, attacker and receiver for Progress to use at the hit. It needs
    /// iAttacker.NextAction set and, past the heal and target-type checks, at least one entry in
    /// iAttacker.Targets.
    /// </summary>
    public bool CheckCoverAction(Battler iAttacker){
        if(DebugBattle.Inst.かばう無し) { return false; }


        // かばう優先順位は先頭から
        Battler coverer = BattleSequencer.Inst.Players.Find( (Battler b) => { return 0 < (b.Skill & (uint) Skill.かばう); });

        if (coverer == null) { return false; }
        if (coverer.HP <= 0) { return false; }
        
        // 攻撃側
        if (iAttacker.NextAction.Category == CategoryType.Heal) { return false; } // 回復は庇うしない
        if (iAttacker.NextAction.Target != TargetType.Solo) { return false; }    // 単体攻撃のみ有効

        Battler hurt = iAttacker.Targets[0];

        // Cover only happens when the hit would be lethal counting the wall: with HP 5 and WallHP
        // 2, a Pow of 6 is below 7 and returns false, while 7 or more goes on.
        if(iAttacker.NextAction.Pow < (hurt.HP + hurt.WallHP) ) { return false; } // 残りHP以上ならかばわない
        if ((hurt.Skill & (uint) Skill.かばわれる) == 0) { return false; }     // スキル未装備

        // とりま
        CoverActed       = false;
        CoverBattler     = coverer;
        CoverAttackBattler = iAttacker;
        CoverRecvBattler   = hurt;

        return true;
    }

    bool      NeedCover { get; set; }
    bool      CoverActed { get; set; }
    Battler   CoverBattler { get; set; }
    Battler   CoverAttackBattler { get; set; }
    Battler   CoverRecvBattler { get; set; }

    /// <summary>
    /// 終了条件を満たしたか
    /// </summary>
    /// <param name="iDelta">前回からの経過時間</param>
    public bool Progress(float iDelta) {
        // Entry completes on its first call and Wait only accumulates time, so neither reaches the
        // action logic below.
        switch (Type) {
        case BattlerEventSequencer.EventType.Entry:
            return true;

        case BattlerEventSequencer.EventType.Wait:
            mDelta += iDelta;
            return IsDone();
        }

        // NextActionを取得します
        switch (Type) {
        case BattlerEventSequencer.EventType.Command:
        case BattlerEventSequencer.EventType.Action:
        case BattlerEventSequencer.EventType.AfterAction:
            break;

        // Any other event type is logged as a warning and treated as finished.
        default:
            Debug.LogWarning("Unknown Type");
            return true;
        }

        //  コマンド実行後に値の変更が発生した時の対策
        ActionInfo NextAction = Battler.NextAction;

        // 最初
        if (mDelta <= 0.0f && Battler.NextAction != null) {
            // Megazal actions are started here, so the hit time is re-read from the action that
            // Battler.Action() has just made current.
            if(NextAction.Category == CategoryType.Megazal) {
                Battler.Action();
                mDeltaHit = Battler.ActSequencer.CurrentAction.GetEffectDelta();
            }
            // 事前条件のチェック
            if (Battler.HP <= 0) {
                // A fallen actor ends the event at once, with elapsed time moved to the hit time
                // first.
                mDelta = mDeltaHit;
                LogViewer.Instance.AddLog(string.Format("{0,6}({1}) - 既に倒れている！", Battler.Name, Battler.Index, ID));
                UnityEngine.Debug.LogError("既に倒れている");
                return true;
            }

            // ここで何かするかもだが、
            if (Type == BattlerEventSequencer.EventType.Action) {
                LogViewer.Instance.AddLog(string.Format("{0,6}({1}) - 行動", Battler.Name, Battler.Index));
            }
            else if(Type == BattlerEventSequencer.EventType.AfterAction) {
                LogViewer.Instance.AddLog(string.Format("{0,6}({1}) - 行動後", Battler.Name, Battler.Index));
            }

            // ターゲットの存在チェック
            if (Type == BattlerEventSequencer.EventType.Action && NextAction.Target == TargetType.Solo) { 
                // ターゲットないよ
                if (Battler.Targets == null || Battler.Targets.Count == 0) { 
                    UnityEngine.Debug.Log("対象なし");
                    // これはログだけ出ればいい
                    m_ForceDone = true; 
                    return true;
                }
                // すでに死んでるよ
                if (Battler.Targets[0].HP <= 0) {
                    // A dead target ends the event without forcing IsDone, so a later IsDone call
                    // falls back to the animation state.
                    LogViewer.Instance.AddLog("しんでる");
                    return true;
                }
            }

            // 行動後にMPを実際に消費
            if ( Type == BattlerEventSequencer.EventType.AfterAction) {
                Battler.UseMP(NextAction.MP); 
            }

            // かばうの存在チェック
            if ( Type == BattlerEventSequencer.EventType.Action && NextAction.Target == TargetType.Solo
                && (NextAction.Category == CategoryType.Attack || NextAction.Category == CategoryType.Shot)) {
                // Cover is decided only for solo Attack or Shot Action events; the result is
                // published to the sequencer so that a following non-qualifying event re-runs the
                // check below.
                NeedCover = CheckCoverAction(Battler);
                BattlerEventSequencer.Instance.NeedCoverEvent = NeedCover; // 庇うがあるなら次のヒットまでの間を伸ばす
            }
            else {
                // A following event such as AfterAction inherits cover only if the previous
                // qualifying event set the flag, and the flag is cleared either way, so it lasts
                // for one event.
                if( BattlerEventSequencer.Instance.NeedCoverEvent ) {
                    NeedCover = CheckCoverAction(Battler);
                }
                BattlerEventSequencer.Instance.NeedCoverEvent = false; // 庇うがあるならヒットまでの間を伸ばす;
            }

            // ターゲットのほうをむく 
            Vector3 lookat = Battler.ActionTargetPos;
            switch (NextAction.Target) {
            case TargetType.Self:
            case TargetType.AllPlayer:
            case TargetType.AllPlayerAlive:
                lookat += Battler.Trans.forward;
                break;

            default:
                if (NextAction.Target == TargetType.Solo
                    && (Battler.Targets.Count == 0 || Battler == Battler.Targets[0])) {
                    lookat += Battler.Trans.forward;
                }
                else {
                    lookat.y = Battler.ActionBasePos.y;
                }
                break;
            }
            Battler.Trans.LookAt(lookat);
        }

        // チェックするしない以前に、無理矢理前後を入れ替えています。
        bool needDeploy = false;
        float prevDelta = mDelta;
        // needDeploy is true only on the one step whose interval crosses mDeltaHit, so the effect
        // applies once: with mDeltaHit 1.0, mDelta 0.98 and iDelta 0.033, 0.98 < 1.0 and 1.013 >=
        // 1.0, while the next step starts at 1.013 and fails the first test.
        if (mDelta < mDeltaHit && mDelta + iDelta >= mDeltaHit) {
            needDeploy = true;
        }

        mDelta += iDelta;

        // Without a NextAction the setup block was skipped, and the event ends after advancing
        // time.
        if ( NextAction == null)
        {
            return true; 
        }

        if (NextAction.Category == CategoryType.Attack || NextAction.Category == CategoryType.Shot) {
            if( NextAction.Target == TargetType.Solo && NeedCover) {
                // ちょっと強引
                float coverTiming = mDeltaHit - (21.0f / 36.0f);
                if (prevDelta < coverTiming && coverTiming <= prevDelta + iDelta) {
                    CoverActed = true;
                    // Only Action events play the cover animation; other types only log.
                    if (Type == BattlerEventSequencer.EventType.Action) {
                        CoverBattler.CoverActionAnim(CoverRecvBattler);
                        
                    }
                    else {
                        // 流石に死んだ後に庇うのはおかしいと思う
                        UnityEngine.Debug.Log("Return Cover");
                    }
                
                }
            }

        }

        if (Type == BattlerEventSequencer.EventType.Action && needDeploy) {
            // On cover the coverer takes the attack's full Pow instead of the target, and the
            // sequencer gets an extra 0.5 s wait. ActionDeploy is skipped, so none of the normal
            // attack effects (Attacked, MP drain, scouting) run.
            if (NeedCover) {
                BattlerEventSequencer.Instance.AddWait(0.5f);
                // 庇う(ダメだけこっち入ったら死ぬ)
                CoverBattler.Damage(NextAction.Pow, NextAction.HitBack, Battler.Trans.position, true );

                // 生きている
                if (CoverBattler.HP > 0) {
                    CoverBattler.AfterCoverActionAnim();
                }
                
                LogViewer.Instance.AddLog("カバー");
            }
            else {
                // 効果の適用
                ActionDeploy();
            }
        }

        // Completion depends on IsDone, so an action event lasts until its ActSequencer stops
        // playing, which can be later than the hit step.
        if (IsDone()) {
            if (NextAction.Category == CategoryType.Megazal) {
                UnityEngine.Debug.Log("Megazal Done in = " + mDelta);
            }
            switch (Type) {
            case BattlerEventSequencer.EventType.Action:
                string str = string.Format("{0,6} - 行動 {1} 実行 - 対象 {2}", Battler.Name, NextAction.Name, Battler.Targets[0].Name); 
                LogViewer.Instance.AddLog( str );
                break;
            case BattlerEventSequencer.EventType.AfterAction:
                str = string.Format("{0,6}({1}) - 行動後", Battler.Name, Battler.Index); 
                LogViewer.Instance.AddLog(str);
                break;
            }

            return true;
        }

        return false;
    }

    bool m_ForceDone;

    /// <summary>
    /// 条件を満たしたか
    /// </summary>
    public bool IsDone() {
        if (m_ForceDone) {
            return true;
        }

        // 待機コマンド
        if(Type == BattlerEventSequencer.EventType.Wait){
            return Value <= mDelta;
        }
        
        // 終わってないとき
        if(Battler.ActSequencer.IsPlaying) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Applies the NextAction's effect at the hit moment: it resolves the affected battlers from
    /// the target type, then branches on the category. Wall ignores targets and adds Pow to every
    /// player's wall.
    /// </summary>
    void ActionDeploy(){
        ActionInfo Action = Battler.NextAction;

        // 壁は特殊処理なので。
        if(Action.Category == CategoryType.Wall) {
            // 行動の効果範囲に対象を登録
            foreach (Battler b in BattleSequencer.Inst.Players) {
                b.AddWall(Action.Pow);
            }
            return;
        }

        
        // 効果範囲を取得
        List<Battler> targets = new List<Battler>();
        // A target type not listed here leaves the list empty, so the attack and Megazal branches
        // act on no one.
        switch (Action.Target) {

        case TargetType.Solo:
            targets.Add(Battler.Targets[0]);
            break;

        case TargetType.AllEnemy:
            targets = BattleSequencer.Inst.Enemies.FindAll(BattleSequencer.Alive);
            break;

        case TargetType.AllPlayer:
            // グダグダしてるけど、全体攻撃なら味方全体に攻撃する
            targets = BattleSequencer.Inst.Players;
            break;

        case TargetType.AllPlayerAlive:
            // とにかくみんな、生きていたらやる。
            // 庇うは対象決めたらフラグたてるので、特に処理は必要ない
            targets = BattleSequencer.Inst.Players.FindAll(BattleSequencer.Alive);
            break;

        case TargetType.Self:
            targets.Add(Battler);
            break;
        }

        // 何かするよ
        switch (Action.Category) {

        case CategoryType.Attack:
        case CategoryType.Shot:

            // totalDam sums damage dealt to living targets; after the loop, half of it rounded
            // down goes to MDivHeal. For example, hits of 9 and 4 give 13 and then 6.
            int totalDam = 0;
            int pow = Action.Pow;
            // The attacker's bonus from AddDamage is added once, before the per-target
            // adjustments.
            pow += Battler.AddDamage(); // 火力増強はここで

            // むずかしい攻撃
            {

                // 低い方から。(優先は味方の前を先に)
                targets.Reverse();

                // After the reverse, targets are processed starting from the end of the resolved
                // list.
                foreach (Battler target in targets) {
                    // 死に身体に鞭！
                    if (target.HP <= 0) { continue; }

                    int dmg = pow;

                    // 集合時に後ろにいたらダメージ半減
                    if( (targets.Count > 1) && target.Formation == FormationType.Back) {
                        dmg = pow / 2;
                    }

                    /// ダメ主処理 
                    /// targetによる計算をしない大ダメージ(デバッグ用)
                    if(DebugBattle.Inst.一撃で撃破 && target.Belong == BelongType.Enemy)
                        dmg = 100;
                    if (DebugBattle.Inst.一撃でやられ && target.Belong == BelongType.Player)
                        dmg = 100;

                    // 本処理
                    target.Damage(dmg, Action.HitBack, Battler.Trans.position, false);
                    totalDam += dmg;

                    // フィニッシュ演出に必要な情報を適宜渡す
                    if( 0 < (Action.ExEffect & (ulong)ActionEx.FreezeUp))
                    {
                        // The scout effect and report run only when the FreezeUp flag is set and
                        // IncScouted reports a level increase, and only while GetRitsu exists and
                        // is alive.
                        if(target.IncScouted())//スカウトレベルが上がったら
                        {
                            Battler ritsu = BattleSequencer.Inst.GetRitsu;//一点集中、陸だけに送りましょう（スカウトレベルが上がったときにこれの入っているアクションをしてもどうせ何も起こらん）
                            if( ritsu != null && ritsu.HP > 0 )
                            {
                                // The effect starts 3 units above the target and is sent toward a
                                // point 2 units above GetRitsu.
                                Vector3 startpos = target.Trans.position + 3.0f * Vector3.up;//陸と敵の間くらいから
                                GameObject effect = EffectManager.Create( "Effect/Ritsu/RitsuScoutBall" , startpos , Quaternion.Euler(-Battler.Trans.forward) );//敵に向かって打つ
                                Vector3 endpos = ritsu.Trans.position + 2.0f * Vector3.up;//陸の頭くらいに向かって
                                effect.GetComponent<EffectRitsuScout>().SetTarget( (endpos) );//目的地の指定
                                // Reports go to RitsuLog only if the target survived this hit and
                                // are chosen by its scouted level; other levels report nothing.
                                if(target.HP > 0)
                                {
                                    //スカウト情報を通知
                                    switch(target.ScoutedLevel)
                                    {
                                    case global::Battler.ScoutedType.ShowHP:
                                        //HPを通知
                                        RitsuLog.Inst.Add(Message.Type.GetRinasInfoBase,Battler.InstanceName);
                                        // HP is shown only when max HP is 10 or less; higher
                                        // maxima get the unknown-HP message.
                                        if(target.MHP > 10)
                                            RitsuLog.Inst.Add(Message.Type.GetRinasInfoHPUnknown);
                                        else
                                            RitsuLog.Inst.Add(Message.Type.GetRinasInfoHP,target.HP.ToString());
                                        break;
                                    case global::Battler.ScoutedType.ShowTarget:
                                        //HPとターゲットを通知
                                        if( target.State == global::Battler.StateType.WaitAction &&
                                           target.NextAction.Target == TargetType.Solo &&
                                           target.Targets.Count == 1 &&
                                           target.Targets[0] != null)//一対一
                                        {
                                            RitsuLog.Inst.Add(Message.Type.GetRinasInfoBase,Battler.InstanceName);
                                            RitsuLog.Inst.Add(Message.Type.GetRinasInfoTarget,target.Targets[0].InstanceName);
                                        }
                                        else//はっきりわからないので
                                        {
                                            RitsuLog.Inst.Add(Message.Type.GetRinasInfoBase,Battler.InstanceName);
                                            RitsuLog.Inst.Add(Message.Type.GetRinasInfoTarget,"未定");
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // つかれる
                Battler.Attacked();

                // 魔法吸収 ダメージ半分
                Battler.MDivHeal( totalDam / 2 ); 

                LogViewer.Instance.AddLog("命中");
            }

            break;

        // Every heal variant acts only on Targets[0], whatever the target type. SelfMHeal restores
        // MP by Pow, plus 1 HP when the healer's type is Ritsu. SelfSHeal restores SHP, and a
        // player healer with more than 1 HP loses 1 HP and gains 1 MP. Anything else restores HP
        // by Pow.
        case CategoryType.Heal:
            if( 0 < (Action.ExEffect & (ulong) ActionEx.SelfMHeal)) {
                // 自身から相手にMP回復
                Battler.Targets[0].MHeal(Action.Pow);
                if( Battler.GetBattlerType() == Battler.JobType.Ritsu ){
                    Battler.Targets[0].Heal(1);//つてはつけよう
                }
            }
            else if(0 < (Action.ExEffect & (ulong)ActionEx.SelfSHeal)) {
                // 自身から相手にSHP回復
                Battler.Targets[0].SHeal(Action.Pow);

                // 逃げ場リーダー用　火力増加分の自身のHP低下処理
                if (Battler.Belong == BelongType.Player && Battler.HP > 1 ) { Battler.Heal(-1); Battler.MHeal(1); } // 誤差で倒れるとか言われると面倒なので
            }
            else {
                Battler.Targets[0].Heal(Action.Pow);
            }

            LogViewer.Instance.AddLog("回復");
            break;

        // Megazal fully restores every resolved target except GetRitsu, then removes GetRitsu at
        // once and closes RitsuLog.
        case CategoryType.Megazal:
            // 陸以外を全回復
            targets.Remove(BattleSequencer.Inst.GetRitsu);
            foreach (Battler target in targets) {
                target.FullPower();
            }
            // 陸を机に戻す
            BattleSequencer.Inst.GetRitsu.DeadImmidiate();
            RitsuLog.Inst.Close(true);
            break;
        }
    }

    /// <summary>
    /// デバッグ用文字列の取得
    /// </summary>
    public string ToDebugString(){
        // Builds a one-line summary of type, battler, action, ID, Value and elapsed time; the
        // battler and action parts are empty strings when missing.
        string Type_str = System.Enum.GetName(typeof(BattlerEventSequencer.EventType), Type);
        string Battler_str = string.Empty;
        string Action_str = string.Empty;

        if (Battler != null) {
            Battler_str = Battler.InstanceName;
            if(Battler.NextAction != null) {
                Action_str = Battler.NextAction.Name;
            }
        }

        string result = string.Format("{0} {1} ({2}) - {3}, {4}, {5}", Type_str, Battler_str, Action_str, ID, Value, mDelta);
        return result;
    }
}
