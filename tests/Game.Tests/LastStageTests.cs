/*
 * Plays stage 4 of the main scene: each test starts there, waits for the battle, then drives the
 * battlers directly with Damage, Command and Act. It then polls with Until for the motions,
 * states, labels and output lines that should follow. BS and Boss read the BattleSequencer
 * singleton at each call, so Boss is always the first enemy of the current battle. Motion reads
 * the name of the battler's current action object, which carries Unity's "(Clone)" suffix from
 * instantiation. NoException fails a run if any output line is marked as an exception.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>The last stage (stage 4): the boss, Megazal, and what follows the boss's fall up to the title.</summary>
public class LastStageTests
{
	static BattleSequencer BS { get { return BattleSequencer.Inst; } }
	static Battler Boss { get { return BS.Enemies[0]; } }

	static string Motion(Battler b) { return b.ActSequencer.CurrentAction.name; }

	static bool NoException(Session s) { return !s.Output.Any(l => l.StartsWith("[exception]")); }

	[Fact]
	public void TheBossStageFindsAnUnknownKindTurnsToPerspectiveAndTheBossRises()
	{
		// Play.Main sets the stage after the scene's first frame, so the map's encounter report
		// below is already for stage 4.
		var s = Play.Main(stage: 4);
		Assert.True(s.Until(() => s.Shows("形式不明"), 10));
		// The entry motion must be seen while the enemy list holds exactly one battler. The next
		// steps follow in order: the bridge's normal object hides, the main camera becomes the
		// perspective camera, and by then the motion has moved on to the start motion.
		Assert.True(s.Until(() => BS.Enemies.Count == 1 && Motion(Boss) == "ActionBossEntry(Clone)", 5));
		Assert.True(s.Until(() => !BridgeManager.Inst.NormalObject.activeSelf, 5));
		Assert.True(s.Until(() => Camera.main == CameraManager.Inst.PerspectiveCamera, 5));
		Assert.Equal("ActionBossStart(Clone)", Motion(Boss));
		s.ToBattle();
		Assert.True(s.Until(() => s.Shows("戦闘を開始"), 5));
	}

	[Fact]
	public void TheBossStrikesChargesAtHalfHpThenShootsTheWholeParty()
	{
		var s = Play.Main(stage: 4);
		s.ToBattle();
		Battler boss = Boss, rina = BS.GetRina;
		// At full HP Command may pick either the attack or the shot, so only membership is
		// checked. Act then forces the attack on Rina regardless.
		boss.Command();
		Assert.Contains(boss.NextAction, new[] { ActionInfo.Get(CommandType.BossAttack), ActionInfo.Get(CommandType.BossShot) });
		s.Act(boss, CommandType.BossAttack, rina);
		// A single boss attack takes Rina from full to exactly 0 HP.
		Assert.Equal(0, rina.HP);

		// Taking MHP / 2 (integer division, so an MHP of 9 takes 4) must make the next Command
		// choose the charge.
		boss.Damage(boss.MHP / 2, 0, Vector3.zero, false);
		boss.Command();
		Assert.Equal(ActionInfo.Get(CommandType.BossCharge), boss.NextAction);
		s.Act(boss, CommandType.BossCharge, boss);
		// After the charge the boss holds exactly 1 SP, and within 2 seconds the thunder effect
		// exists.
		Assert.Equal(1, boss.SP);
		Assert.True(s.Until(() => Engine.LiveObjects().Any(o => o.name == "ChargeThunder(Clone)"), 2));
		var thunder = Engine.LiveObjects().First(o => o.name == "ChargeThunder(Clone)").GetComponentInChildren<BossEffectChargeThunder>();
		// One more frame lets the effect move onto its Target, so the two positions must match.
		Engine.Frame();
		Assert.Equal(thunder.Target.position, thunder.transform.position);

		// With the charge stored, Command picks the shot at everyone. Act then fires it at the
		// targets Command left on the boss.
		boss.Command();
		Assert.Equal(ActionInfo.Get(CommandType.BossShotAll), boss.NextAction);
		s.Act(boss, CommandType.BossShotAll, boss.Targets.ToArray());
		Assert.True(BS.Players.All(p => p.HP < p.MHP));
		Assert.True(NoException(s));
	}

	[Fact]
	public void MegazalRitsuGivesHerLifeToRestoreTheOthersWhenRinFalls()
	{
		var s = Play.Main(stage: 4);
		s.ToBattle();
		// With the debug switch on, each log line reaches the output, where Logged looks for it.
		RitsuLog.Inst.dDebug = true;
		Battler rin = BS.GetRin, rina = BS.GetRina, ritsu = BS.GetRitsu;
		// Ritsu gets two forced level-ups before any damage, and the sacrifice is only checked in
		// this levelled state.
		ritsu.LevelUp(true);
		ritsu.LevelUp(true);
		// Rina loses 1 HP so there is something to restore, and the 100 damage fells Rin.
		rina.Damage(1, 0, Vector3.zero, false);
		rin.Damage(100, 0, Vector3.zero, false);
		// The test waits up to 30 seconds for both Ritsu's fall and an empty event queue. Both Rin
		// and Rina must then be back at MHP.
		Assert.True(s.Until(() => ritsu.HP == 0 && BattlerEventSequencer.Instance.Events.Count == 0, 30));
		Assert.True(s.Logged("皆 の生存を優先"));
		Assert.Equal(rin.MHP, rin.HP);
		Assert.Equal(rina.MHP, rina.HP);
		// Rin's fall must not end the battle.
		Assert.Equal(GameSequencer.StateType.Battle, GameSequencer.Instance.State);
	}

	[Fact]
	public void TheBossFallsAndTheEndingPosesClosesTheUiAndFadesToWhite()
	{
		var s = Play.Main(stage: 4);
		s.ToBattle();
		// The live object count is taken before the finish, and at the end it must not have grown.
		int objects = Engine.LiveObjects().Count();
		// The death motion starts within the Damage call itself, before any frame runs.
		Boss.Damage(100, 0, Vector3.zero, false);
		Assert.Equal("ActionBossDead(Clone)", Motion(Boss));
		// The steps must come in this order: Ending state with the clear flag set, Rin's win pose,
		// the first status panel's y scale reaching 0, the ending music, fog density 0, a white
		// fade mask, then ClearResult.
		Assert.True(s.Until(() => GameSequencer.Instance.State == GameSequencer.StateType.Ending, 5));
		Assert.True(GlobalParam.Inst.Result.IsClear);
		Assert.True(s.Until(() => Motion(BS.GetRin) == "ActionWin(Clone)", 10));
		Assert.True(s.Until(() => BS.Statuses[0].transform.localScale.y == 0, 5));
		Assert.True(s.Until(() => s.Output.Any(l => l.StartsWith("[sound] bgm_ending")), 5));
		Assert.True(s.Until(() => FogManager.Inst.Density == 0, 5));
		Assert.True(s.Until(() => FadeMask.Inst.GetComponent<UITexture>().color.Equals(Color.white), 5));
		Assert.True(s.Until(() => GameSequencer.Instance.State == GameSequencer.StateType.ClearResult, 5));
		Assert.True(NoException(s) && Engine.LiveObjects().Count() <= objects);
	}

	[Fact]
	public void TheClearResultCountsRinasLivesRitsuAndRinAndLightsTheirFaces()
	{
		var s = Play.Main(stage: 4);
		s.ToBattle();
		// Rina and Ritsu fall before the boss does, so Rin is the only player still standing.
		BS.GetRina.Damage(100, 0, Vector3.zero, false);
		BS.GetRitsu.Damage(100, 0, Vector3.zero, false);
		Boss.Damage(100, 0, Vector3.zero, false);
		Assert.True(s.Until(() => s.Labels().Contains("終了"), 40));
		Assert.True(s.Shows("生存者"));
		Assert.Equal(7, GlobalParam.Inst.Result.Survivors);
		var faces = CSeqClearResult.Inst.FaceIconRoot.GetComponentsInChildren<UISprite>();
		// Only the lit face icons (white colour) count. Sorted by name, they must be exactly the
		// six Rina icons.
		Assert.Equal(new[] { "Rina1", "Rina2", "Rina3", "Rina4", "Rina5", "Rina6" },
			faces.Where(f => f.color.Equals(Color.white)).Select(f => f.name).OrderBy(n => n));

		s.Click("終了");
		Assert.True(s.Until(() => CSeqThanks.Inst != null && CSeqThanks.Inst.Graves.activeSelf, 5));
		// Once the graves root is active, exactly two of its children are shown.
		Assert.Equal(2, CSeqThanks.Inst.Graves.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
	}

	[Fact]
	public void TheThanksTypesItsMessageShowsThePerfectExtrasAndTheTitleTweetsTheClear()
	{
		// The run starts from the title and clicks the start button, so this clear is counted as
		// the first try. That is the "1度目" the tweet checks for below.
		var s = Play.New();
		s.Wait(1);
		s.Click("開始");
		Assert.True(s.Until(() => Engine.SceneName == "main", 5));
		s.Wait(0.1f);
		GameSequencer.Instance.Stage = 4;
		s.ToBattle();
		Boss.Damage(100, 0, Vector3.zero, false);
		Assert.True(s.Until(() => s.Labels().Contains("終了"), 40));
		s.Click("終了");
		// The test first catches a label that starts with "THANK " but is not the full message, so
		// the text is typed out. Only after that does the whole line appear.
		Assert.True(s.Until(() => s.Labels().Any(l => l.StartsWith("THANK ") && l.Trim() != "THANK YOU FOR PLAYING !"), 5));
		Assert.True(s.Until(() => s.Shows("THANK YOU FOR PLAYING !"), 5));
		// No grave is shown here, because no player fell in this run.
		Assert.DoesNotContain(CSeqThanks.Inst.Graves.transform.Cast<Transform>(), t => t.gameObject.activeSelf);
		Assert.True(s.Until(() => s.Shows("またね"), 5));
		Assert.True(CSeqThanks.Inst.BgType2.activeSelf);
		Assert.True(s.Until(() => Engine.SceneName == "title", 10));
		s.Wait(1);
		s.Click("Tweet");
		// The last url line printed by the tweet must contain the URL-encoded clear message.
		Assert.Contains(System.Net.WebUtility.UrlEncode("1度目の挑戦で壁越えに成功。全員生存。"), s.Output.Last(l => l.StartsWith("[url]")));
	}
}
