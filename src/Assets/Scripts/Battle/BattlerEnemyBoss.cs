/*
 * Chooses the boss's action each turn in priority order. While SP is above zero it uses an
 * all-target shot. Once HP is at or below half it uses a self-targeted charge. Otherwise it makes
 * a melee attack or a single shot. The constructor caps SP with MSP 1 and adds the Charge skill.
 * Animation names map to boss-specific states.
 */
using UnityEngine;
using System.Collections.Generic;

//
//総大将
//
public class BattlerEnemyBoss : Battler
{
    public BattlerEnemyBoss(int iIndex, string iInstanceName, FormationType iForm, GameObject iPrefab, Transform iTrans)
        : base(iPrefab, iTrans, BelongType.Enemy, iForm, iIndex, DB.Enemy.GetName(DB.Enemy.Type.Boss), iInstanceName, 40, 0, 10, 5f)
    {
        MSP = 1;
        Skill += (uint)Skills.Charge;
    }

    /// <summary>
    /// 種類ごとのアクション名を指定する(派生型で使ってください)
    /// </summary>
    /// <param name="iType"></param>
    /// <returns></returns>
    public override string GetCommonAnimNames(CommonAnimType iType)
    {
        switch (iType)
        {
            case CommonAnimType.Entry: return "ActionBossEntry";
            case CommonAnimType.Start: return "ActionBossStart";
            case CommonAnimType.Stand: return "ActionBossStand";
            case CommonAnimType.Attack: return "ActionBossAttackExec";
            case CommonAnimType.Return: return "ActionBossAttackReturn";
            case CommonAnimType.Ready: return "ActionBossAttackReady";
            case CommonAnimType.Damage: return "ActionBossDamage";
            case CommonAnimType.Dead: return "ActionBossDead";
            default: return "ActionBoss" + base.GetCommonAnimNames(iType);
        }
    }

    /// <summary>
    /// コマンド選択
    /// </summary>
    public override void Command()
    {
        var aCommand = CommandType.BossAttack;
        Battler aTarget = null;
        var aTargets = new List<Battler>();

        // The shot list is built first because both the all-target shot and the single-shot
        // fallback draw their target from it.
        var aAttacks = BattleSequencer.Inst.GetAttackableBattlers(this, ActionInfo.Get(CommandType.BossShot));
        // Any SP above zero selects the all-target shot; the ボス全力 debug flag forces it regardless
        // of SP.
        var aCanShotAll = SP > 0;
        if (DebugBattle.Inst.ボス全力) { aCanShotAll = true; }
        if (aCanShotAll)
        {
            aCommand = CommandType.BossShotAll;
            // The last battler of the shot list becomes the single target passed with BossShotAll.
            aTarget = aAttacks[aAttacks.Count - 1];
        }
        else if (HP <= (MHP / 2))
        {
            aCommand = CommandType.BossCharge;
            aTarget = this;
        }
        else
        {
            
            var aAttackTargets = BattleSequencer.Inst.GetAttackableBattlers(this, ActionInfo.Get(CommandType.BossAttack));
            var aAimRitsu = false;
            if (DebugBattle.Inst.律狙い) { aAimRitsu = true; }
            // Equal list sizes keep BossAttack on a random melee target. When the sizes differ and
            // nobody can be hit in melee, it shoots. Otherwise Random.Range(0, 2) gives an even
            // chance of a shot aimed at the last shot target.
            if (aAttackTargets.Count != aAttacks.Count)
            {
                if (aAttackTargets.Count == 0)
                {
                    aCommand = CommandType.BossShot;
                    aAttackTargets = aAttacks;
                }
                else if (Random.Range(0, 2) == 0)
                {
                    aCommand = CommandType.BossShot;
                    aAimRitsu = true;
                    aAttackTargets = aAttacks;
                }
            }

            int aTargetIndex = Random.Range(0, aAttackTargets.Count);
            // The aim-last override is applied first, so 凛狙い, checked after it, wins and takes
            // index 0.
            if (aAimRitsu) { aTargetIndex = aAttackTargets.Count - 1;}
            if (DebugBattle.Inst.凛狙い) { aTargetIndex = 0; }
            aTarget = aAttackTargets[aTargetIndex];
           
        }
        aTargets.Add(aTarget);
        DecideCommand(ActionInfo.Get(aCommand), aTargets.ToArray());
    }
}
