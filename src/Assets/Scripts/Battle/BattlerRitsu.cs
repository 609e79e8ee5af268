/*
 * Healer player battler that starts with RitsuHeal and RitsuCharge and reports JobType.Ritsu.
 * LevelUp fully heals and unlocks RitsuWall, then RitsuRevive with the Revive skill. Command
 * chooses automatically in priority order: RitsuWall on all players when learned and affordable,
 * RitsuHeal on the first player needing healing, otherwise RitsuCharge on itself.
 */
using UnityEngine;
using System.Collections.Generic;

//
// 律
//
public class BattlerRitsu : Battler
{
    /// <summary>
    /// 初期のレベル
    /// </summary>
    const int BASE_LEVEL = 7;
    public BattlerRitsu(int iIndex, FormationType iForm, GameObject iPrefab, Transform iTrans)
        : base(iPrefab, iTrans, BelongType.Player, iForm, iIndex, "律", "律", 2, 4, BASE_LEVEL, 3.75f)
    {
        Skill += (uint)Skills.Hit;
        this.maCommands.Add(CommandType.RitsuHeal);
        this.maCommands.Add(CommandType.RitsuCharge);
        this.UseMP(1);
    }
    public override Battler.JobType GetBattlerType()
    {
        return Battler.JobType.Ritsu;
    }
    public override void LevelUp(bool iShow)
    {
        RitsuLog.Inst.Add(Message.Type.LevelUp, InstanceName);
        // Level is read before base.LevelUp. At 7 it raises max HP and MP by 1, refills both and
        // adds RitsuWall. At 8 it refills HP, raises and refills MP, and adds RitsuRevive together
        // with the Revive skill.
        switch (Level)
        {
            case BASE_LEVEL:
                RitsuLog.Inst.Add(Message.Type.AddHP);
                MHP++;
                Heal(MHP);
                RitsuLog.Inst.Add(Message.Type.AddKP);
                MMP++;
                MHeal(MMP);
                RitsuLog.Inst.Add(Message.Type.AddCommand, ActionInfo.Get(CommandType.RitsuWall).Name);
                maCommands.Add(CommandType.RitsuWall);
                break;
            case BASE_LEVEL + 1:
                Heal(MHP);
                RitsuLog.Inst.Add(Message.Type.AddKP);
                MMP++;
                MHeal(MMP);
                RitsuLog.Inst.Add(Message.Type.AddCommand, ActionInfo.Get(CommandType.RitsuRevive).Name);
                maCommands.Add(CommandType.RitsuRevive);
                Skill += (uint)Skills.Revive;
                break;
            default:
                break;
        }
        base.LevelUp(iShow);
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
            case CommonAnimType.Entry:return "ActionRitsuEntry";
            case CommonAnimType.Stand:return "ActionRitsuStand";
            case CommonAnimType.Return: return "ActionRitsuAfterHeal";
            case CommonAnimType.Ready: return "ActionRitsuReadyHeal";
            case CommonAnimType.Damage: return "ActionRitsuDamage";
            case CommonAnimType.Dead: return "ActionRitsuDead";
            case CommonAnimType.Win: return "ActionRitsuWin";
            case CommonAnimType.WinToReady: return "ActionRitsuWinToReady";
            default: return "ActionRitsu" + base.GetCommonAnimNames(iType);
        }
    }

    public override void Command()
    {
        // The debug path levels up three times only while at BASE_LEVEL, then restores MP by MMP
        // each turn.
        if (DebugBattle.Inst.律全力)
        {
            if (Level == BASE_LEVEL)
            {
                LevelUp(false);
                LevelUp(false);
                LevelUp(false);
            }
            MHeal(this.MMP);
        }
        var aCommand = CommandType.RitsuHeal;
        var aHealTargets = new List<Battler>();
        var aCommandTargets = new List<Battler>();
        // 回復コマンド
        var aCanHeal = MP >= ActionInfo.Get(CommandType.RitsuHeal).MP;
        // 次の FullHeal 用のMP
        var aCanFullHeal = MP >= ActionInfo.Get(CommandType.RitsuWall).MP;
        // RitsuWall counts as available only once it has been learned, whatever the MP.
        if (this.maCommands.Exists(t => t == CommandType.RitsuWall) == false)
        {
            aCanFullHeal = false;
        }
        // PlayerNeedsHeals is only fetched when a heal is affordable; otherwise the list stays
        // empty and the heal branch is skipped.
        if (aCanHeal)
        {
            aHealTargets = BattleSequencer.Inst.PlayerNeedsHeals;
        }
        var aHealIndex = 0;
        // When available, RitsuWall takes precedence over a single heal and targets every battler
        // in Players.
        if (aCanFullHeal)
        {
            aCommand = CommandType.RitsuWall;
            aCommandTargets.AddRange(BattleSequencer.Inst.Players);
        }
        // 回復できるキャラが居て
        else if (aHealTargets != null && aHealTargets.Count > 0)
        {
            var aHealTarget = aHealTargets[aHealIndex];
            if (aCanFullHeal && (1) >= aHealTarget.MHP - aHealTarget.HP)
            {
                aCommand = CommandType.RitsuWall;
                aCommandTargets.AddRange(BattleSequencer.Inst.Players);
            }
            else
            {
                aCommand = CommandType.RitsuHeal;
                aCommandTargets.Add(aHealTarget);
            }
        }
        else
        {
            // With no affordable heal or nobody needing one, it charges itself.
            aCommand = CommandType.RitsuCharge;
            aCommandTargets.Add(this);
        }
        DecideCommand(ActionInfo.Get(aCommand), aCommandTargets.ToArray());
    }
}
