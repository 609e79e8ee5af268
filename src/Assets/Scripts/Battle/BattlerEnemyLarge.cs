/*
 * Heavy enemy that chooses between the EnemyLargeAttack melee and the EnemyLargeShot ranged
 * action, then hands one target to DecideCommand. The constructor adds the Charge skill. Animation
 * names map to the ActionEnemyC states.
 */
using UnityEngine;
using System.Collections.Generic;

//
// 敵 Cランク5vs5の重戦士
//
public class BattlerEnemyLarge : Battler
{
    public BattlerEnemyLarge(int iIndex, string iInstanceName, FormationType iForm, GameObject iPrefab, Transform iTrans)
        : base(iPrefab, iTrans, BelongType.Enemy, iForm, iIndex, DB.Enemy.GetName(DB.Enemy.Type.Large), iInstanceName, 10, 1, 8, 3.5f)
    {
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
            case CommonAnimType.Entry: return "ActionEnemyCEntry";
            case CommonAnimType.Stand: return "ActionEnemyCStand";
            case CommonAnimType.Attack: return "ActionEnemyCAttack";
            case CommonAnimType.Return: return "ActionEnemyCReturnAttack";
            case CommonAnimType.Ready: return "ActionEnemyCReadyAttack";
            case CommonAnimType.Damage: return "ActionEnemyCDamage";
            case CommonAnimType.Dead: return "ActionEnemyCDead";
            default: return "ActionEnemyC" + base.GetCommonAnimNames(iType);
        }
    }
    public override void Command()
    {
        // The command starts as the shot while targets start as the melee list, so when both lists
        // have the same size, the shot is issued at a random melee-attackable battler.
        var aCommand = CommandType.EnemyLargeShot;
        var aTargets = BattleSequencer.Inst.GetAttackableBattlers(this, ActionInfo.Get(CommandType.EnemyLargeAttack));
        var aAttacks = BattleSequencer.Inst.GetAttackableBattlers(this, ActionInfo.Get(CommandType.EnemyLargeShot));
        var aCommandTargets = new List<Battler>();
        // 殴打
        var aAimRitsu = false;
        // The lists differ in size in three cases. With no melee target, it shoots at random. With
        // 0 from the coin flip (Random.Range(0, 2), an even chance), it shoots at the last shot
        // target. Otherwise it uses melee on a random melee target.
        if (aTargets.Count != aAttacks.Count)
        {
            if (aTargets.Count == 0)
            {
                aCommand = CommandType.EnemyLargeShot;
                aTargets = aAttacks;
            }
            else if (Random.Range(0, 2) == 0)
            {
                aCommand = CommandType.EnemyLargeShot;
                aAimRitsu = true;
                aTargets = aAttacks;
            }
            else
            {
                aCommand = CommandType.EnemyLargeAttack;
            }
        }
        int aTargetIndex = Random.Range(0, aTargets.Count);
        // The 凛狙い flag is checked last, so it overrides the aim-last choice and always takes index
        // 0.
        if(aAimRitsu){aTargetIndex = aTargets.Count - 1;}
        if (DebugBattle.Inst.凛狙い) { aTargetIndex = 0; }
        // Whichever list ends up in aTargets must be non-empty for this read.
        aCommandTargets.Add(aTargets[aTargetIndex]);
        DecideCommand(ActionInfo.Get(aCommand), aCommandTargets.ToArray());
    }
}
