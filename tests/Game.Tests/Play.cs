using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A run of the Player with its own PlayerPrefs file, as the README starts it.</summary>
static class Play
{
	/// <summary>
	/// Tests run one at a time (see the attribute above), as the engine and singletons such as
	/// BattleSequencer.Inst are shared. A temporary prefs file keeps tries and results from passing
	/// between tests.
	/// </summary>
	public static Session New(string scene = "title", int seed = 1, string prefs = null)
	{
		var s = new Session(seed, prefs ?? Path.GetTempFileName());
		s.Start(scene);
		return s;
	}

	/// <summary>The scene "main" from its start, at the given stage (as the map's debug encounter sets it).</summary>
	public static Session Main(int stage = 0, int seed = 1)
	{
		var s = New("main", seed);
		// One frame first, so that GameSequencer.Instance exists before the stage is set.
		Engine.Frame();
		GameSequencer.Instance.Stage = stage;
		return s;
	}

	public static void ToBattle(this Session s)
	{
		Assert.True(s.Until(() => GameSequencer.Instance.State == GameSequencer.StateType.Battle, 30));
	}

	/// <summary>The battler takes the action now (as BattleSequencer starts it), and its events run to their end.</summary>
	public static void Act(this Session s, Battler b, CommandType command, params Battler[] targets)
	{
		b.DecideCommand(ActionInfo.Get(command), targets);
		b.Action();
		// Fails the test if the events are not all done within 30 seconds.
		Assert.True(s.Until(() => BattlerEventSequencer.Instance.Events.Count == 0, 30));
	}

	/// <summary>Ritsu's log lines so far (its debug switch writes each to Debug.Log), colour codes removed.</summary>
	public static bool Logged(this Session s, string text)
	{
		// Drops each "$c" plus the character after it, so "$c1鳴 から" compares as "鳴 から".
		return s.Output.Any(l => l.StartsWith("[log] ") && System.Text.RegularExpressions.Regex.Replace(l, @"\$c.", "").Contains(text));
	}

	public static bool Shows(this Session s, string text) { return s.Labels().Any(l => l.Contains(text)); }

	/// <summary>Runs until the condition holds (or the time is up); true if it held.</summary>
	public static bool Until(this Session s, System.Func<bool> condition, float seconds)
	{
		// The condition is checked before each frame and once more after the last, so a state
		// reached on the final frame still counts. With 0 seconds, it is checked once and no frame
		// runs.
		for (float t = 0; t < seconds; t += Engine.Step)
		{
			if (condition()) return true;
			Engine.Frame();
		}
		return condition();
	}
}
