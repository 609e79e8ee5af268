/*
 * Defines an enemy battler that always picks the EnemyAttack command against one target chosen at
 * random from the attackable list. The constructor passes this enemy's fixed values to Battler.
 * GetCommonAnimNames maps animation types to enemy state names. Command passes the chosen action
 * and target to DecideCommand.
 */
using UnityEngine;
using System.Collections.Generic;

//
// 敵 A 攻撃専用の敵
//
public class BattlerEnemyA : Battler
{
    public BattlerEnemyA(int iIndex, string iInstanceName, FormationType iForm, GameObject iPrefab, Transform iTrans)
        : base(iPrefab, iTrans, BelongType.Enemy, iForm, iIndex, DB.Enemy.GetName(DB.Enemy.Type.A), iInstanceName, 5, 1, 2, 3.25f)
    {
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
            case CommonAnimType.Entry: return "EnemyActionEntry";
            case CommonAnimType.Stand: return "EnemyActionStand";
            case CommonAnimType.Attack: return "EnemyActionAttack";
            case CommonAnimType.Return: return "EnemyActionReturnAttack";
            case CommonAnimType.Ready: return "EnemyActionReadyAttack";
            case CommonAnimType.Damage: return "EnemyActionDamage";
            case CommonAnimType.Dead: return "EnemyActionDead";
            // Types without their own case fall back to the base name with the "EnemyAction"
            // prefix added in front.
            default: return "EnemyAction" + base.GetCommonAnimNames(iType);
        }
    }

    public override void Command()
    {
        var aCommand = CommandType.EnemyAttack;
        var aTargets = BattleSequencer.Inst.GetAttackableBattlers(this, ActionInfo.Get(aCommand));
        var aCommandTargets = new List<Battler>();
        // Unity's integer Random.Range excludes its upper bound, so with 3 targets the index is 0,
        // 1 or 2; the list must hold at least one battler for the read below.
        int aTargetIndex = Random.Range(0, aTargets.Count);
        // The 凛狙い debug flag overrides the random pick and always takes the first attackable
        // battler.
        if (DebugBattle.Inst.凛狙い) { aTargetIndex = 0; }
        aCommandTargets.Add(aTargets[aTargetIndex]);
        DecideCommand(ActionInfo.Get(aCommand), aCommandTargets.ToArray());
    }
}
