/*
 * Support player battler that sets revive values and starts with RinaAttack. LevelUp unlocks
 * RinaShot and RinaShotAll at its first two levels, then alternates max HP and max MP. Command
 * chooses automatically, without UI, between hitting every shot-reachable enemy, shooting one
 * enemy picked by HP or phase, and a melee attack on the first reachable enemy.
 */
using UnityEngine;
using System.Collections.Generic;

//
// 鳴
//
public class BattlerRina : Battler
{
    public const int BASE_LEVEL = 3;
    public BattlerRina(int iIndex, FormationType iForm, GameObject iPrefab, Transform iTrans)
        : base(iPrefab, iTrans, BelongType.Player, iForm, iIndex, "鳴", "鳴", 3, 3, BASE_LEVEL, 2.75f)
    {
        this.Skill += 1;
        this.Skill += (uint)Skills.Heal;
        this.ReviveDelta = 3;
        this.ReviveRest = 6;
        this.maCommands.Add(CommandType.RinaAttack);
        this.UseMP(1);
    }

    public override void LevelUp(bool iShow)
    {
        // iShow only gates the log messages; stat and command changes are applied either way.
        if (iShow) RitsuLog.Inst.Add(Message.Type.LevelUp, InstanceName);
        // Level is read before base.LevelUp. At 3 it adds max MP and RinaShot; at 4 it adds max HP
        // and RinaShotAll. Beyond that, even levels add max HP and odd levels add max MP, e.g.
        // level 5 gives MP and level 6 gives HP.
        switch (Level)
        {
            case BASE_LEVEL:
                if (iShow) RitsuLog.Inst.Add(Message.Type.AddKP);
                MMP++;
                MHeal(1);
                if (iShow) RitsuLog.Inst.Add(Message.Type.AddCommand, ActionInfo.Get(CommandType.RinaShot).Name);
                maCommands.Add(CommandType.RinaShot);
                break;
            case BASE_LEVEL + 1:
                if (iShow) RitsuLog.Inst.Add(Message.Type.AddHP);
                MHP++;
                Heal(1);
                if (iShow) RitsuLog.Inst.Add(Message.Type.AddCommand, ActionInfo.Get(CommandType.RinaShotAll).Name);
                maCommands.Add(CommandType.RinaShotAll);
                break;
            default:
                if (Level % 2 == 0)
                {
                    if (iShow) RitsuLog.Inst.Add(Message.Type.AddHP);
                    MHP++;
                    Heal(1);
                }
                else
                {
                    if (iShow) RitsuLog.Inst.Add(Message.Type.AddKP);
                    MMP++;
                    MHeal(1);
                }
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
            case CommonAnimType.Entry: return "ActionRinaEntry";
            case CommonAnimType.Stand: return "ActionRinaStand";
            case CommonAnimType.Attack: return "ActionRinaAttack";
            case CommonAnimType.Cover: return "ActionRinaSense";
            case CommonAnimType.CoverReturn: return "ActionRinaSenseDamage";
            case CommonAnimType.CoverDead: return "ActionRinaSenseDead";
            case CommonAnimType.Return: return "ActionRinaReturnAttack";
            case CommonAnimType.Ready: return "ActionRinaReadyAttack";
            case CommonAnimType.Damage: return "ActionRinaDamage";
            case CommonAnimType.Dead: return "ActionRinaDead";
            // Integer Random.Range excludes 5, so one of four states, ActionRinaWin1 to
            // ActionRinaWin4, is chosen at random.
            case CommonAnimType.Win: return "ActionRinaWin" + Random.Range(1,5);
            case CommonAnimType.WinToReady: return "ActionRinaWinToReady";
            case CommonAnimType.Revive: return "ActionRinaRevive";
            default: return "ActionRina" + base.GetCommonAnimNames(iType);
        }
    }

    public override void Command()
    {
		var aCommand = CommandType.RinaAttack;
		// Each shot option needs both enough MP for its action and the command already learned.
		var aCanRinaShot = MP >= ActionInfo.Get(CommandType.RinaShot).MP && maCommands.Contains(CommandType.RinaShot);
        var aCanRinaShotAll = MP >= ActionInfo.Get(CommandType.RinaShotAll).MP && maCommands.Contains(CommandType.RinaShotAll);
        var aAttackTargets = BattleSequencer.Inst.GetAttackableBattlers(this, ActionInfo.Get(CommandType.RinaAttack));
        var aShotableTargets = BattleSequencer.Inst.GetAttackableBattlers(this, ActionInfo.Get(CommandType.RinaShot));
		// 半分以上のHP
        var aShotHarfTargets = aShotableTargets.FindAll(b => b.HP >= 3);
        // 三分の二以上のHP
        var aShotRestTargets = aShotableTargets.FindAll(b => b.HP >= 5);
        // ピンチの奴
        var aShotPinchTargets = aShotableTargets.FindAll(b => b.Phase == Battler.SeqType.CommandToAction);
        // 行動可能なターゲットを撃て
        var aCommandTargets = new List<Battler>();
        // RinaShotAll is chosen when affordable and there are two or more shot targets, or any
        // shot target with HP 5 or more. For example, a single target with HP 4 skips it.
        if (aCanRinaShotAll && (aShotableTargets.Count >= 2 || aShotRestTargets.Count > 0))
        {
            aCommand = CommandType.RinaShotAll;
            aCommandTargets.AddRange(aShotableTargets);
        }
        else if (aCanRinaShot)
        {
            // A single RinaShot goes to the first target with HP 3 or more, else to the first
            // target in CommandToAction.
            if (aShotHarfTargets.Count > 0)
            {
                aCommand = CommandType.RinaShot;
                aCommandTargets.Add(aShotHarfTargets[0]);
            }
            else if (aShotPinchTargets.Count > 0)
            {
                aCommand = CommandType.RinaShot;
                aCommandTargets.Add(aShotPinchTargets[0]);
            }
        }
        // If no shot target was chosen, the RinaAttack command is kept and aimed at the first
        // melee-attackable battler. This includes an affordable RinaShot with no matching target.
        // The melee list must be non-empty.
        if (aCommandTargets.Count == 0) { aCommandTargets.Add(aAttackTargets[0]); }
        DecideCommand(ActionInfo.Get(aCommand), aCommandTargets.ToArray());
    }
}
