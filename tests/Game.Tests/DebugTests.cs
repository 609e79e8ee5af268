/*
 * Exercises the main scene's debug switches and the tools scene. Debug builds a Session with seed
 * 1, a fresh temporary file path and debug on, then starts the main scene. The tests click IMGUI
 * buttons by caption prefix and let frames run with Wait and Until.
 */
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>The main scene's debug switches (the Player's --debug) and the scene "tools".</summary>
public class DebugTests
{
	static BattleSequencer BS { get { return BattleSequencer.Inst; } }

	static Session Debug()
	{
		var s = new Session(1, Path.GetTempFileName(), debug: true);
		s.Start("main");
		return s;
	}

	[Fact]
	public void ThePanelsAutoPlayWithOneHitKillsWinsTheFirstBattle()
	{
		var s = Debug();
		s.Wait(0.1f);
		// With auto-play and one-hit kills on, the battle must be won within 60 s. No enemy may
		// ever be seen alive with less than full HP, since every hit should kill outright.
		Assert.True(s.Click("自動プレイ"));
		Assert.True(s.Click("一撃で撃破"));
		s.ToBattle();
		bool wounded = false;
		Assert.True(s.Until(() =>
		{
			wounded |= BS.Enemies.Any(e => e.HP > 0 && e.HP < e.MHP);
			return GameSequencer.Instance.State == GameSequencer.StateType.Win;
		}, 60));
		Assert.False(wounded);
		Assert.True(s.Logged("凛 は"));
	}

	[Fact]
	public void TheMapsDebugEncounterJumpsToItsStageAndTheRightClickSkipsAndKills()
	{
		var s = Play.Main();
		Assert.True(s.Until(() => GameSequencer.Instance.State == GameSequencer.StateType.Map, 10));
		s.Wait(0.1f);
		// Without debug the map draws no Encount3 button; the same map with debug on must offer
		// it.
		Assert.DoesNotContain("Encount3", Engine.GUICaptions);

		s = Debug();
		Assert.True(s.Until(() => GameSequencer.Instance.State == GameSequencer.StateType.Map, 10));
		s.Wait(0.1f);
		Assert.True(s.Click("Encount3"));
		// The first right click is expected to jump straight into the stage 3 battle against its
		// two enemies, and the second to kill them all.
		s.RightClick();
		Assert.Equal(GameSequencer.StateType.Battle, GameSequencer.Instance.State);
		Assert.Equal(3, GameSequencer.Instance.Stage);
		Assert.Equal(new[] { "大型A", "大型B" }, BS.Enemies.Select(e => e.InstanceName));
		s.RightClick();
		Assert.True(BS.Enemies.All(e => e.HP <= 0));
	}

	[Fact]
	public void TheActionTesterPlaysTheClickedAction()
	{
		var s = Play.New("tools");
		s.Wait(0.1f);
		// TestTarget holds the ActionSequencer the tester drives. The clicked action is
		// instantiated, hence the "(Clone)" suffix that Engine.Instantiate appends.
		var rin = ((ActionSeqTester)Object.FindObjectsOfType(typeof(ActionSeqTester))[0]).TestTarget.GetComponent<ActionSequencer>();
		Assert.True(s.Click("3 / ActionAttackKick"));
		Assert.Equal("ActionAttackKick(Clone)", rin.CurrentAction.name);
		// Started sounds reach the session as Output lines (Engine.Output), so the hit sound is
		// found there.
		Assert.True(s.Until(() => s.Output.Contains("[sound] se_rin_attack_hit (volume 1)"), 2));
		Assert.True(s.Until(() => !rin.IsPlaying, 5));
	}
}
