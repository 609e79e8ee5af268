/*
 * Plays the main scene from its intro through the map report, Rin's command menu, targeting, hit
 * timing, winning, losing, and Ritsu's log. Menus are driven as a player would, through Hover and
 * Click on label text. Situations are set up quickly through direct calls such as Damage, LevelUp
 * and Act. Each test begins a fresh Session through Play, and the stage argument picks the
 * encounter.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

public class MainTests
{
	static BattleSequencer BS { get { return BattleSequencer.Inst; } }

	[Fact]
	public void TheIntroBringsInTheThreeOpensTheLogAndStartsTheScroll()
	{
		// The three arrive one after another: Rin by 0.6 seconds, Rina half a second later, Ritsu
		// half a second after that.
		var s = Play.Main();
		s.Wait(0.6f);
		Assert.True(BS.GetRin.ActSequencer.gameObject.activeSelf);
		Assert.False(BS.GetRina.ActSequencer.gameObject.activeSelf);
		s.Wait(0.5f);
		Assert.True(BS.GetRina.ActSequencer.gameObject.activeSelf);
		Assert.False(BS.GetRitsu.ActSequencer.gameObject.activeSelf);
		s.Wait(0.5f);
		Assert.True(BS.GetRitsu.ActSequencer.gameObject.activeSelf);
		Assert.True(s.Until(() => s.Shows("モニターを開始"), 3));
		s.Wait(1);
		// One second after the log's first line, the scroll light's tint has reached its target
		// colour.
		Assert.Equal(ScrollManager.Inst.ColorTo, ScrollManager.Inst.GreenLight.GetColor("_TintColor"));

		// In a second session, a key press at 0.2 seconds skips the intro. The state is Map at
		// once and all three players are already active.
		s = Play.Main();
		s.Wait(0.2f);
		s.Key();
		Assert.Equal(GameSequencer.StateType.Map, GameSequencer.Instance.State);
		Assert.True(BS.Players.All(p => p.ActSequencer.gameObject.activeSelf));
		Assert.True(s.Until(() => s.Shows("モニターを開始"), 3));
	}

	[Fact]
	public void TheMapReportsTheEnemiesByKindAndTheirEntryStartsTheBattle()
	{
		// Stage 2 reports one enemy of each kind, and the battle's enemies keep the order of that
		// report.
		var s = Play.Main(stage: 2);
		Assert.True(s.Until(() => s.Shows("虫を検知"), 10));
		Assert.True(s.Until(() => s.Shows("小型 … 1匹"), 5));
		Assert.True(s.Until(() => s.Shows("小型改 … 1匹"), 5));
		Assert.True(s.Until(() => s.Shows("大型 … 1匹"), 5));
		s.ToBattle();
		Assert.Equal(new[] { "小型", "小型改", "大型" }, BS.Enemies.Select(e => e.InstanceName));
		// At battle start each enemy is active and waiting, not acting.
		Assert.True(BS.Enemies.All(e => e.ActSequencer.gameObject.activeSelf && e.State == Battler.StateType.WaitActive));
		Assert.True(s.Until(() => s.Shows("戦闘を開始"), 5));
	}

	[Fact]
	public void RinsMenuOffersHerCommandsAndRefusesWhatSheCannotDo()
	{
		var s = Play.Main(stage: 1);
		s.ToBattle();
		Assert.True(s.Until(() => s.Shows("行動選択"), 10));
		s.Wait(0.5f);
		Assert.True(s.Shows("近接") && s.Shows("近接＋") && s.Shows("ケムリクサ"));
		s.Hover("近接＋");
		// Hovering shows the description or the shortfall. Clicking an unaffordable command leaves
		// the action menu open.
		Assert.True(s.Shows("ケムリクサを使用して攻撃を行います。 [消費1]"));
		s.Hover("ケムリクサ");
		Assert.True(s.Shows("あと1必要です。"));
		s.Click("ケムリクサ");
		Assert.True(s.Shows("行動選択"));

		s.Click("近接");
		s.Wait(0.5f);
		Assert.True(s.Shows("対象選択"));
		// The target list ends with a back row. Clicking a target that is out of reach is refused,
		// and the target menu stays.
		Assert.True(new[] { "小型A", "小型改A", "小型改B", "戻る" }.All(t => s.Labels().Contains(t)));
		s.Hover("小型改B");
		Assert.True(s.Shows("攻撃が届かないため、実行できません。"));
		s.Click("小型改B");
		Assert.True(s.Shows("対象選択"));
		s.Click("戻る");
		s.Wait(0.5f);
		Assert.True(s.Shows("行動選択"));
		// Going back must close the target menu, so no back row is left.
		Assert.False(s.Shows("戻る"));
	}

	[Fact]
	public void AnAllEnemyCommandOffersOneRowForAll()
	{
		var s = Play.Main();
		s.ToBattle();
		Battler rin = BS.GetRin;
		// Two level-ups and two charges, followed by MHeal(3), bring Rin to the state where the
		// plus command is offered.
		rin.LevelUp(true);
		rin.LevelUp(true);
		s.Act(rin, CommandType.RinCharge, rin);
		s.Act(rin, CommandType.RinCharge, rin);
		rin.MHeal(3);
		Assert.True(s.Until(() => s.Shows("行動選択"), 10));
		s.Wait(0.5f);
		s.Click("ケムリクサ＋");
		s.Wait(0.5f);
		Assert.Contains("全体", s.Labels());
		s.Click("全体");
		// The single row for everyone sets Rin's targets to the whole enemy list.
		Assert.Equal(BS.Enemies, rin.Targets);
	}

	[Fact]
	public void TheChosenActionLandsAtItsHitTime()
	{
		var s = Play.Main();
		s.ToBattle();
		Assert.True(s.Until(() => s.Shows("行動選択"), 10));
		s.Wait(0.5f);
		s.Click("近接＋");
		s.Wait(0.5f);
		s.Click("小型B");
		// Enemies[1] is the battler behind the clicked "小型B" row.
		Battler rin = BS.GetRin, target = BS.Enemies[1];
		Assert.True(s.Until(() => rin.ActSequencer.CurrentAction.name == "ActionAttackKick2(Clone)", 10));
		float start = Time.time;
		// GetEffectDelta gives the seconds from the action's start to its hit.
		float hit = rin.ActSequencer.CurrentAction.GetEffectDelta();
		// The target still has 5 HP when the kick starts, then drops to 1 (4 damage). The drop
		// must land between the hit time and 0.1 seconds after it.
		Assert.Equal(5, target.HP);
		Assert.True(s.Until(() => target.HP < 5, 5));
		Assert.Equal(1, target.HP);
		Assert.InRange(Time.time - start, hit, hit + 0.1f);
		Assert.True(s.Until(() => rin.State == Battler.StateType.WaitActive, 10));
	}

	[Fact]
	public void WinningShowsThePosesTheLevelUpsAndTheNextMap()
	{
		var s = Play.Main();
		s.ToBattle();
		// 100 damage to each enemy ends the battle at once.
		foreach (Battler e in BS.Enemies) e.Damage(100, 0, Vector3.zero, false);
		Assert.True(s.Until(() => GameSequencer.Instance.State == GameSequencer.StateType.Win, 5));
		Assert.True(s.Until(() => s.Shows("戦闘終了"), 10));
		Assert.Equal("ActionWin(Clone)", BS.GetRin.ActSequencer.CurrentAction.name);
		Assert.True(s.Until(() => s.Shows("凛 が機能を向上"), 10));
		Assert.True(s.Until(() => s.Shows("行動 強化 を解放"), 5));
		Assert.Contains(CommandType.RinCharge, BS.GetRin.Commands);
		Assert.True(s.Until(() => GameSequencer.Instance.State == GameSequencer.StateType.Map, 10));
		// The next map brings three new enemies, named with letters by kind in the order given.
		Assert.True(s.Until(() => BS.Enemies.Count == 3, 5));
		Assert.Equal(new[] { "小型A", "小型改A", "小型改B" }, BS.Enemies.Select(e => e.InstanceName));
	}

	[Fact]
	public void LosingOffersTheWayBackToTheTitleWithTheTryCounted()
	{
		// Starting from the title and clicking start counts the try, so TryCount is 1 after the
		// loss. The title menu then ends with Tweet.
		var s = Play.New();
		s.Wait(1);
		s.Click("開始");
		Assert.True(s.Until(() => Engine.SceneName == "main", 5));
		s.ToBattle();
		BS.GetRin.Damage(100, 0, Vector3.zero, false);
		Assert.True(s.Until(() => s.Shows("終了"), 10));
		s.Click("終了");
		Assert.True(s.Until(() => Engine.SceneName == "title", 5));
		s.Wait(1);
		Assert.Equal(1, GlobalParam.Inst.Result.TryCount);
		Assert.Equal("Tweet", s.Labels().Last());
	}

	[Fact]
	public void RitsusLogTypesItsColouredLinesThreeAtATimeGlitchesAndCloses()
	{
		var s = Play.Main();
		// The first label that begins with the prefix is caught part-way, before the full text is
		// typed.
		Assert.True(s.Until(() => s.Labels().Any(l => l.StartsWith("モニ")), 5));
		string line = s.Labels().First(l => l.StartsWith("モニ"));
		Assert.NotEqual("モニターを開始", line);
		Assert.True(s.Until(() => s.Shows("虫を検知"), 10));
		// VisibleLabels keeps the raw text, so the colour codes in brackets are still there.
		Assert.Contains(Session.VisibleLabels(), l => l.text == "[F2D833]虫[DBEFDB]を検知");

		s.ToBattle();
		var log = RitsuLog.Inst;
		// Six hit messages are queued at once. Over 120 frames, the number of line objects never
		// exceeds ShowRowMax.
		for (int i = 0; i < 6; i++) log.Add(Message.Type.Hit);
		for (int i = 0; i < 120; i++)
		{
			Engine.Frame();
			Assert.True(log.GetComponentsInChildren<RitsuLogLine>().Length <= log.ShowRowMax);
		}

		log.Add(Message.Type.Win);
		Assert.True(s.Until(() => Session.VisibleLabels().Any(l => l.GetComponent<RitsuLogLine>() != null), 5));
		// A hit on Ritsu must, within 0.3 seconds, make some log line show a 0 or 1 once colour
		// codes are stripped.
		BS.GetRitsu.Damage(1, 0, Vector3.zero, false);
		Assert.True(s.Until(() => Session.VisibleLabels().Any(l => l.GetComponent<RitsuLogLine>() != null && System.Text.RegularExpressions.Regex.IsMatch(Session.Strip(l.text), "[01]")), 0.3f));

		// After Ritsu falls, a new message must not bring any log line back within two seconds.
		BS.GetRitsu.Damage(100, 0, Vector3.zero, false);
		s.Wait(1);
		log.Add(Message.Type.Win);
		s.Wait(2);
		Assert.DoesNotContain(Session.VisibleLabels(), l => l.GetComponent<RitsuLogLine>() != null);
	}
}
