/*
 * Player battler with two control paths. Under manual play, Command opens CommandUI and waits.
 * Under 自動プレイ it picks RinShot, RinAttackPlus or RinAttack by MP and learned commands. SP works as
 * stored charge: AddDamage returns it as bonus damage, and Attacked spends one point and fades the
 * matching charge effect. LevelUp adds stats and commands at the first two levels before calling
 * the base level-up.
 */
using UnityEngine;
using System.Collections.Generic;
//
// 凛
//
public class BattlerRin : Battler
{
    /// <summary>
    /// 初期のレベル
    /// </summary>
    const int BASE_LEVEL = 5;
    public BattlerRin(int iIndex, FormationType iForm, GameObject iPrefab,Transform iTrans)
        : base(iPrefab, iTrans, BelongType.Player, iForm, iIndex, "凛", "凛", 4, 2, BASE_LEVEL, 3f)
    {
        MSP = 2;
        Skill += (uint)Skills.Hit;
        Skill += 32;
        this.maCommands.Add(CommandType.RinAttack);
        this.maCommands.Add(CommandType.RinAttackPlus);
        this.maCommands.Add(CommandType.RinShot);
        this.UseMP(1);
    }

    public override void LevelUp(bool iShow)
    {
        RitsuLog.Inst.Add(Message.Type.LevelUp, InstanceName);
        // Level is read before base.LevelUp is called. The cases therefore match the level held
        // when this call begins. A call at 5 adds 1 max HP and RinCharge. A call at 6 adds 1 max
        // HP, 1 max MP and RinShotAll. Other levels add nothing here.
        switch (Level)
        {
            case BASE_LEVEL:
                RitsuLog.Inst.Add(Message.Type.AddHP);
                MHP++;
                // Healing by 1 right after raising MHP by 1 keeps the HP gap from max unchanged.
                Heal(1);
                RitsuLog.Inst.Add(Message.Type.AddCommand, ActionInfo.Get(CommandType.RinCharge).Name);
                maCommands.Add(CommandType.RinCharge);
                break;
            case BASE_LEVEL + 1:
                RitsuLog.Inst.Add(Message.Type.AddHP);
                MHP++;
                Heal(1);
                RitsuLog.Inst.Add(Message.Type.AddKP);
                MMP++;
                MHeal(1);
                RitsuLog.Inst.Add(Message.Type.AddCommand, ActionInfo.Get(CommandType.RinShotAll).Name);
                maCommands.Add(CommandType.RinShotAll);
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
            case CommonAnimType.Entry:return "ActionEntry";
            case CommonAnimType.Stand:return "ActionStand";
            case CommonAnimType.Attack:return "ActionAttackKick";
            case CommonAnimType.Return: return "ActionReturnKick";
            case CommonAnimType.Ready: return "ActionReadyKick";
            case CommonAnimType.Damage: return "ActionDamage";
            case CommonAnimType.Dead: return "ActionDead";
            case CommonAnimType.Win: return "ActionWin";
            case CommonAnimType.WinToReady: return "ActionWinToReady";
            default:return "Action" + base.GetCommonAnimNames(iType);
        }
    }

    /// <summary>
    /// コマンド選択
    /// </summary>
    public override void Command()
    {
        if (DebugBattle.Inst.凛全力)
        {
            // The debug path applies three level-ups only while still at BASE_LEVEL, so later
            // turns do not stack them. It then fills SP to MSP, sets ActivateDelta to 0.5 and
            // restores MP by MMP.
            if (Level == BASE_LEVEL)
            {
                LevelUp(false);
                LevelUp(false);
                LevelUp(false);
            }
            this.SP = MSP;
            this.ActivateDelta = 0.5f;
            MHeal(this.MMP);
        }
        // Only enemies with HP above zero are offered to the command UI.
        var aEnemies = BattleSequencer.Inst.Enemies.FindAll(b=> b.HP > 0);
        if (DebugBattle.Inst.自動プレイ == false)
        {

            // In manual play the UI receives the learned commands and the living enemies. The
            // early return after WaitCommand keeps the automatic choice below from also running.
            CommandUI.Instance.Setup(this.maCommands.ToArray(), this, aEnemies.ToArray());
            CommandUI.Instance.Open();
            // コマンドが決まるのを待つ
            WaitCommand();
            return;
        }
        var aCommand = CommandType.RinAttack;
        // 打撃基本
        var aCanRinShot = MP >= ActionInfo.Get(CommandType.RinShot).MP && maCommands.Contains(CommandType.RinShot);
        // 殴打
        var aCanRinAttackPlus = MP >= ActionInfo.Get(CommandType.RinAttackPlus).MP && maCommands.Contains(CommandType.RinAttackPlus);
        var aCanRinCharge = maCommands.Contains(CommandType.RinCharge);
        var aAttackTargets = BattleSequencer.Inst.GetAttackableBattlers(this, ActionInfo.Get(CommandType.RinaAttack));
        // 行動可能なターゲットを撃て
        var aCommandTargets = new List<Battler>();
        // Automatic priority is RinShot, then RinAttackPlus, then RinAttack. Each candidate must
        // be both affordable in MP and present in maCommands.
        if (aCanRinShot)
        {
            aCommand = CommandType.RinShot;
        }
        else if (aCanRinAttackPlus)
        {
            aCommand = CommandType.RinAttackPlus;
        }
        // The target is always the first battler of the attackable list, which must not be empty.
        aCommandTargets.Add(aAttackTargets[0]);
        DecideCommand(ActionInfo.Get(aCommand), aCommandTargets.ToArray());
    }

    /// <summary>
    /// 攻撃力
    /// </summary>
    /// <returns></returns>
    public override int AddDamage()
    {
        // The damage bonus equals current charge, e.g. SP 2 adds 2 and SP 0 adds nothing.
        return this.SP;
    }

    /// <summary>
    /// 攻撃を受けた時
    /// </summary>
    public override void Attacked()
    {
        // With no charge there is no effect to fade and no SP to lose.
        if (this.SP == 0)
        {
            return;
        }
        var aChargeFillPath = "Armature/base/hips/spine/ChargeFill(Clone)";
        // The second charge-fill effect is looked up when the SP of BattleSequencer.Inst.GetRin is
        // 2; otherwise the first one is used.
        if (BattleSequencer.Inst.GetRin.SP == 2)
        {
            aChargeFillPath = "Armature/base/hips/spine/ChargeFill2(Clone)";
        }
        var aTrf = Trans.Find(aChargeFillPath);
        if (aTrf != null)
        {
            // The effect gets an AutoDestructTimer with LifeTime 1. Emission on every child
            // particle system is set to 0, so no new particles spawn while existing ones play out.
            aTrf.gameObject.AddComponent<AutoDestructTimer>().LifeTime = 1f;
            {
                var aParticles = aTrf.gameObject.GetComponentsInChildren<ParticleSystem>();
                foreach (var aParticle in aParticles)
                {
                    aParticle.emissionRate = 0;
                }
            }
        }
        // One charge point is lost per hit, clamped at zero, e.g. SP 2 becomes 1.
        this.SP = Mathf.Max(this.SP - 1, 0);
    }
}
