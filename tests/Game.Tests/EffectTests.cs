/*
 * Checks that effects run on their own. Each test starts the main scene, triggers an effect or
 * action, lets frames run (Wait, Until, or Engine.Frame one Step of 1/60 s at a time), then finds
 * objects by name among Engine.LiveObjects, which lists every object not yet destroyed, active or
 * not, and inspects their transforms and components.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>The effects run their own scripts: they move, spawn and end themselves; the camera shakes and
/// blurs; the background scrolls and the bridge breaks.</summary>
public class EffectTests
{
	static BattleSequencer BS { get { return BattleSequencer.Inst; } }

	static GameObject[] Live(string name) { return Engine.LiveObjects().Where(g => g.name == name).ToArray(); }

	/// <summary>The clones at the scene's root, where the effects are made (battlers, UI and scenery have parents).</summary>
	static string[] Loose()
	{
		// Names are sorted, so two snapshots compare equal whatever order the clones were made in.
		return Engine.LiveObjects().Where(g => g.transform.parent == null && g.name.EndsWith("(Clone)")).Select(g => g.name).OrderBy(n => n).ToArray();
	}

	[Fact]
	public void AnAutoPlayedBattleLeavesNoEffectBehind()
	{
		var s = Play.Main();
		DebugBattle.Inst.自動プレイ = true;
		// This snapshot is taken before the battle. After the win, 2.5 s more lets the effects
		// end, and then the root clones must be the same set. No line may start with
		// "[exception]", the prefix Engine.LogException writes.
		var before = Loose();
		s.ToBattle();
		Assert.True(s.Until(() => GameSequencer.Instance.State == GameSequencer.StateType.Win, 120));
		s.Wait(2.5f);
		Assert.Equal(before, Loose());
		Assert.DoesNotContain(s.Output, l => l.StartsWith("[exception]"));
	}

	[Fact]
	public void TheCameraShakesTurnsToPerspectiveAndBlursBack()
	{
		var s = Play.Main();
		s.Wait(0.1f);
		Transform cam = Camera.main.transform, rig = CameraManager.Inst.transform;
		Vector3 camAt = cam.position, rigAt = rig.position;
		// A 0.3 s random shake must move the rig within 0.05 s. A second, vertical shake must move
		// both the camera and the rig in y, and once it ends both must be back within 1e-4 of
		// where they started.
		CameraManager.Inst.Shake(0.3f, null, CameraManager.ShakeDir.Random);
		s.Wait(0.05f);
		Assert.NotEqual(rigAt, rig.position);
		s.Wait(0.3f);
		EffectManager.Create(EffectManager.EffectType.ShakeMainCamera);
		CameraManager.Inst.Shake(CameraManager.ShakeTimeType.Short, CameraManager.ShakeDir.UpDown);
		s.Wait(0.05f);
		Assert.NotEqual(camAt.y, cam.position.y);
		Assert.NotEqual(rigAt.y, rig.position.y);
		s.Wait(0.3f);
		Assert.True(Vector3.Distance(camAt, cam.position) < 1e-4f && Vector3.Distance(rigAt, rig.position) < 1e-4f);

		CameraManager.Inst.ChangeToPerspective();
		Assert.Equal(CameraManager.Inst.PerspectiveCamera, Camera.main);
		var blur = Camera.main.GetComponent<MotionBlur>();
		// The blur amount is sampled at 0.1 s and 0.3 s and must be falling yet still above zero
		// while enabled. By 0.6 s the blur is off and no MotionBlur(Clone) is left.
		CameraManager.Inst.CreateMotionBlur(0.5f);
		s.Wait(0.1f);
		float early = blur.blurAmount;
		s.Wait(0.2f);
		Assert.True(blur.enabled && early > blur.blurAmount && blur.blurAmount > 0);
		s.Wait(0.3f);
		Assert.False(blur.enabled);
		Assert.Empty(Live("MotionBlur(Clone)"));
	}

	[Fact]
	public void TheBackgroundScrollsByAndTheBridgeBreaks()
	{
		var s = Play.Main();
		s.Wait(3);
		Transform piece = Live("Outer(Clone)")[0].transform, floor = Live("Floor")[0].transform;
		// After 3 s of scrolling, this piece must move toward lower z and the floor must move
		// within 0.1 s. Ten seconds later the piece is destroyed but the count is unchanged, so
		// removed pieces are replaced.
		float z = piece.localPosition.z, floorZ = floor.localPosition.z;
		int pieces = Live("Outer(Clone)").Length;
		s.Wait(0.1f);
		Assert.True(piece.localPosition.z < z);
		Assert.NotEqual(floorZ, floor.localPosition.z);
		s.Wait(10);
		Assert.False(piece);
		Assert.Equal(pieces, Live("Outer(Clone)").Length);

		var bridge = BridgeManager.Inst;
		// The unbroken bridge mesh has 16 vertices. Break must hide it and enable every broken
		// mesh renderer.
		Assert.Equal(16, bridge.NormalObject.GetComponent<MeshFilter>().mesh.vertices.Length);
		bridge.Break();
		Assert.False(bridge.NormalObject.activeInHierarchy);
		Assert.True(bridge.BrokenMeshes.All(r => r.enabled));
	}

	[Fact]
	public void RinasScoutBallFliesToRitsu()
	{
		var s = Play.Main();
		s.ToBattle();
		Battler ritsu = BS.GetRitsu;
		// Rina's attack is decided and started by hand. The scout ball it spawns must end 2 units
		// above Ritsu, where a RinaCrossMini is left.
		BS.GetRina.DecideCommand(ActionInfo.Get(CommandType.RinaAttack), new[] { BS.Enemies[0] });
		BS.GetRina.Action();
		Assert.True(s.Until(() => Live("RitsuScoutBall(Clone)").Any(), 10));
		GameObject ball = Live("RitsuScoutBall(Clone)")[0];
		Vector3 head = ritsu.Trans.position + 2 * Vector3.up, last = ball.transform.position;
		// last keeps the ball's position from the final frame it was alive, since a destroyed ball
		// can't be read.
		Assert.True(s.Until(() => { if (ball) last = ball.transform.position; return !ball; }, 5));
		Assert.True(Vector3.Distance(head, last) < 0.01f);
		Assert.Contains(Live("RinaCrossMini(Clone)"), g => Vector3.Distance(g.transform.position, head) < 0.01f);
	}

	[Fact]
	public void RinasHandsTurnSlowlyThenStrikeTheirTargetInTheirOwnColours()
	{
		var s = Play.Main();
		s.ToBattle();
		BS.GetRina.DecideCommand(ActionInfo.Get(CommandType.RinaShotAll), new[] { BS.Enemies[0] });
		BS.GetRina.Action();
		Assert.True(s.Until(() => Live("RinaHand(Clone)").Any(), 5));
		var hand = Live("RinaHand(Clone)")[0].GetComponent<RinaHand>();
		Engine.Frame();
		// One frame after the hand appears, every channel of both tint colours must be at most 1.
		Assert.True(new[] { hand.MatHand, hand.MatTail }.Select(m => m.GetColor("_TintColor")).All(c => c.r <= 1 && c.g <= 1 && c.b <= 1 && c.a <= 1));
		Vector3 aim = hand.AttackTarget.position + hand.TargetOffset;
		float closest = float.MaxValue, at = 0;
		// Steps one frame at a time while the hand lives and records when it came closest to the
		// aim point. That moment must come after SlowStartTime + SlowTime / SlowRate: with 0.2,
		// 0.5 and 0.25 it must be later than 2.2 s.
		for (float t = 0; hand; t += Engine.Step, Engine.Frame())
		{
			float d = Vector3.Distance(aim, hand.transform.position);
			if (d < closest) { closest = d; at = t; }
		}
		Assert.True(closest < 0.1f && at > hand.SlowStartTime + hand.SlowTime / hand.SlowRate, closest + " at " + at);
	}

	[Fact]
	public void ABrokenWallShattersIntoShardsThatFlyOffAndFade()
	{
		var s = Play.Main();
		s.ToBattle();
		Battler rin = BS.GetRin;
		s.Act(BS.GetRitsu, CommandType.RitsuWall, BS.Players.ToArray());
		s.Wait(1);
		// One more than WallHP breaks the wall. More than ten EffectShield shards must appear,
		// each must move over 0.1 units in 0.2 s, and 2 s later all of them must be destroyed.
		rin.Damage(rin.WallHP + 1, 0, Vector3.zero, false);
		s.Wait(0.1f);
		var shards = Engine.LiveObjects().Where(g => g.GetComponent<EffectShield>() != null).ToArray();
		Assert.True(shards.Length > 10);
		var at = shards.Select(g => g.transform.position).ToArray();
		s.Wait(0.2f);
		Assert.True(shards.Select((g, i) => Vector3.Distance(g.transform.position, at[i])).All(d => d > 0.1f));
		Assert.Null(rin.Trans.GetComponentInChildren<RitsuShield>());
		s.Wait(2);
		Assert.True(shards.All(g => !g));
	}

	[Fact]
	public void TheTargetLinesPointAtTheScoutedEnemysTargetUntilItActs()
	{
		var s = Play.Main();
		s.ToBattle();
		Battler rin = BS.GetRin, enemy = BS.Enemies[0];
		// Two scouts reveal the target, so once the attack on Rin is decided exactly one
		// TargetLine renderer is enabled.
		enemy.IncScouted();
		enemy.IncScouted();
		enemy.DecideCommand(ActionInfo.Get(CommandType.EnemyAttack), new[] { rin });
		s.Wait(0.1f);
		var lines = enemy.Trans.GetComponentsInChildren<TargetLine>();
		var shown = lines.Where(l => l.GetComponent<MeshRenderer>().enabled).Single().transform;
		Vector3 to = rin.Trans.position - shown.position;
		// The shown line's up axis must point at Rin in the horizontal plane (dot above 0.9998),
		// and its y scale must be half the distance, to 3 decimals. After the enemy acts, every
		// line is hidden.
		Assert.True(Vector3.Dot(shown.up, new Vector3(to.x, 0, to.z).normalized) > 0.9998f);
		Assert.Equal(to.magnitude / 2, shown.localScale.y, 3);
		s.Act(enemy, CommandType.EnemyAttack, rin);
		s.Wait(0.1f);
		Assert.True(lines.All(l => !l.GetComponent<MeshRenderer>().enabled));
	}
}
