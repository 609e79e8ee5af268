/*
 * Checks the battle's rules through the game's own battlers: each test enters a battle with
 * Battle, drives battlers by hand (Command, Damage, Act) and reads back their HP, targets, next
 * action and the lines the session has logged. BS is only a shortcut to BattleSequencer.Inst, so
 * it is meaningful only after Battle has entered the battle.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>The battle's rules, each set up at the start of a battle (before any gauge fills) and
/// played through the game's own events.</summary>
public class BattleRuleTests
{
	static BattleSequencer BS { get { return BattleSequencer.Inst; } }

	static Session Battle(int stage = 0)
	{
		var s = Play.Main(stage);
		s.ToBattle();
		RitsuLog.Inst.dDebug = true;
		return s;
	}

	[Fact]
	public void RinasAttacksScoutTheEnemyHpThenItsTarget()
	{
		var s = Battle();
		// The first scout is expected to raise the enemy to ShowHP. Its target can only be shown
		// after the enemy has decided an attack on Rin, so the second scout comes after that
		// decision and reaches ShowTarget.
		Battler rina = BS.GetRina, enemy = BS.Enemies[0];
		s.Act(rina, CommandType.RinaAttack, enemy);
		Assert.Equal(Battler.ScoutedType.ShowHP, enemy.ScoutedLevel);
		Assert.True(s.Logged("鳴 から情報を取得"));
		Assert.True(s.Logged(">> 残活動値 4"));
		enemy.DecideCommand(ActionInfo.Get(CommandType.EnemyAttack), new[] { BS.GetRin });
		s.Act(rina, CommandType.RinaAttack, enemy);
		Assert.Equal(Battler.ScoutedType.ShowTarget, enemy.ScoutedLevel);
		Assert.True(s.Logged(">> 攻撃対象 凛"));
	}

	[Fact]
	public void RitsuHealsTheMostHurtWallsWhenShePaysForItAndChargesOtherwise()
	{
		var s = Battle();
		Battler ritsu = BS.GetRitsu, rina = BS.GetRina;
		// With the whole party at full HP there is nobody to heal, so the first Command is
		// expected to pick RitsuCharge.
		ritsu.Command();
		Assert.Equal(CommandType.RitsuCharge, ActionOf(ritsu));
		// Two damage makes Rina the only hurt battler, so the heal must pick her alone and restore
		// her to MHP.
		rina.Damage(2, 0, Vector3.zero, false);
		ritsu.Command();
		Assert.Equal(CommandType.RitsuHeal, ActionOf(ritsu));
		Assert.Equal(rina, ritsu.Targets.Single());
		s.Act(ritsu, CommandType.RitsuHeal, rina);
		Assert.Equal(rina.MHP, rina.HP);
		// LevelUp and MHeal(5) change Ritsu's state so that her next Command is expected to pick
		// RitsuWall instead of a heal.
		ritsu.LevelUp(true);
		ritsu.MHeal(5);
		ritsu.Command();
		Assert.Equal(CommandType.RitsuWall, ActionOf(ritsu));
	}

	/// <summary>
	/// Maps NextAction back to its CommandType by trying the first 20 enum values. First throws
	/// when none of them matches, and that fails the test.
	/// </summary>
	static CommandType ActionOf(Battler b)
	{
		return Enumerable.Range(0, 20).Select(i => (CommandType)i).First(c => ActionInfo.Get(c) == b.NextAction);
	}

	[Fact]
	public void EnemiesAttackTheFrontRowUntilItFalls()
	{
		var s = Battle();
		Battler enemy = BS.Enemies[0];
		// Twenty Commands at full HP must only ever land on Rin and Rina, the front row. Ordering
		// both sides by Index makes the check independent of which target came up first.
		var seen = Enumerable.Range(0, 20).Select(i => { enemy.Command(); return enemy.Targets.Single(); }).Distinct().ToList();
		Assert.Equal(new[] { BS.GetRin, BS.GetRina }.OrderBy(b => b.Index), seen.OrderBy(b => b.Index));
		// 100 damage takes Rina out and 3 only hurts Rin, so the next attack must go to Rin, the
		// front row's one survivor.
		BS.GetRina.Damage(100, 0, Vector3.zero, false);
		BS.GetRin.Damage(3, 0, Vector3.zero, false);
		enemy.Command();
		Assert.Equal(BS.GetRin, enemy.Targets.Single());
	}

	[Fact]
	public void RinaCoversRinFromAFinishingBlow()
	{
		var s = Battle();
		Battler rin = BS.GetRin, rina = BS.GetRina;
		// After 3 damage the attack would finish Rin. Rina is expected to take the 1 damage
		// instead (MHP - 1) while Rin stays at 1, which implies Rin's MHP is 4. An attack aimed at
		// Rina herself then simply lands on her (MHP - 2).
		rin.Damage(3, 0, Vector3.zero, false);
		s.Act(BS.Enemies[0], CommandType.EnemyAttack, rin);
		Assert.Equal(1, rin.HP);
		Assert.Equal(rina.MHP - 1, rina.HP);
		s.Act(BS.Enemies[0], CommandType.EnemyAttack, rina);
		Assert.Equal(rina.MHP - 2, rina.HP);
	}

	[Fact]
	public void TheWallAbsorbsDamageUntilItBreaks()
	{
		var s = Battle();
		Battler rin = BS.GetRin, enemy = BS.Enemies[0];
		// The wall goes on every player, and the 1 s wait gives its RitsuShield time to appear
		// under Rin. Two attacks are absorbed and the third deals 1 damage; 0.1 s later the shield
		// is gone.
		s.Act(BS.GetRitsu, CommandType.RitsuWall, BS.Players.ToArray());
		s.Wait(1);
		Assert.NotNull(rin.Trans.GetComponentInChildren<RitsuShield>());
		s.Act(enemy, CommandType.EnemyAttack, rin);
		s.Act(enemy, CommandType.EnemyAttack, rin);
		Assert.Equal(rin.MHP, rin.HP);
		s.Act(enemy, CommandType.EnemyAttack, rin);
		Assert.Equal(rin.MHP - 1, rin.HP);
		s.Wait(0.1f);
		Assert.Null(rin.Trans.GetComponentInChildren<RitsuShield>());
	}

	[Fact]
	public void BackRowTargetsTakeHalfOfAnAllTargetAttack()
	{
		var s = Battle(stage: 1);
		var enemies = BS.Enemies;
		// One RinaShotAll leaves the two front enemies at 0 and the third, in the back row, at 2;
		// only the halved damage keeps that one alive.
		s.Act(BS.GetRina, CommandType.RinaShotAll, enemies.ToArray());
		Assert.Equal(new[] { 0, 0, 2 }, enemies.Select(e => e.HP));
		Assert.Equal(FormationType.Back, enemies[2].Formation);
	}

	[Fact]
	public void AHitHoldsTheGaugeBackByItsHitBack()
	{
		var s = Battle();
		Battler rin = BS.GetRin, rina = BS.GetRina;
		s.Act(BS.Enemies[0], CommandType.EnemyAttack, rin);
		// This is the gauge gap between Rina and Rin after the hit. Half a second later the gap
		// must have grown by exactly the attack's HitBack, to 2 decimals.
		float before = rina.Delta - rin.Delta;
		s.Wait(0.5f);
		Assert.Equal(ActionInfo.Get(CommandType.EnemyAttack).HitBack, (rina.Delta - rin.Delta) - before, 2);
	}

	[Fact]
	public void RinaFallsAndRevivesUnderANewNameWhileSheHasRevivesLeft()
	{
		var s = Battle();
		Battler rina = BS.GetRina;
		// 100 damage puts Rina in WaitRevive. Until then runs frames for up to 10 s until she has
		// HP again, and she comes back under the logged name with 5 revives left and full HP.
		rina.Damage(100, 0, Vector3.zero, false);
		Assert.Equal(Battler.StateType.WaitRevive, rina.State);
		Assert.True(s.Until(() => rina.HP > 0, 10));
		Assert.Equal("鳴5", rina.InstanceName);
		Assert.Equal(5, rina.ReviveRest);
		Assert.True(s.Logged("鳴5 が戦闘に参加"));
		Assert.Equal(rina.MHP, rina.HP);
	}
}
