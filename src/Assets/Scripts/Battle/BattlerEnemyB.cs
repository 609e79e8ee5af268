/*
 * Defines an enemy battler that prefers the EnemyShot command on a random target. It switches to
 * EnemyAttack when that target stands in the front formation and the melee rule below allows it.
 * Animation names map to the same enemy states used by the other plain enemy types.
 */
using UnityEngine;
using System.Collections.Generic;

//
// 敵 Bランク 攻撃重視の敵
//
public class BattlerEnemyB : Battler
{
    public BattlerEnemyB(int iIndex, string iInstanceName, FormationType iForm, GameObject iPrefab, Transform iTrans)
        : base(iPrefab, iTrans, BelongType.Enemy, iForm, iIndex, DB.Enemy.GetName(DB.Enemy.Type.B), iInstanceName, 4, 1, 2, 3.125f)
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
            default: return "EnemyAction" + base.GetCommonAnimNames(iType);
        }
    }

    public override void Command()
    {
        var aCommand = CommandType.EnemyShot;
        var aTargets = BattleSequencer.Inst.GetAttackableBattlers(this, ActionInfo.Get(aCommand));
        var aCommandTargets = new List<Battler>();
        // 前衛がいたら差し替え
        var aFrontExist = BattleSequencer.Inst.Enemies.Exists(b => b.Formation == FormationType.Front);
        // The target is drawn from the EnemyShot attackable list, even when the command later
        // becomes EnemyAttack.
        var aTargetIndex = Random.Range(0, aTargets.Count);
        aCommandTargets.Add(aTargets[aTargetIndex]);
        // A front target becomes a melee attack only if this enemy is itself in front or no enemy
        // is in front. For example, a rear enemy whose allies include a front battler keeps
        // shooting.
        if (aTargets[aTargetIndex].Formation == FormationType.Front)
        {
            if (Formation == FormationType.Front || aFrontExist == false)
            {
                aCommand = CommandType.EnemyAttack;
            }
        }
        DecideCommand(ActionInfo.Get(aCommand), aCommandTargets.ToArray());
    }
}
