using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A run of the Player with its own PlayerPrefs file, as the README starts it.</summary>
static class Play
{
	public static Session New(string scene = "title", int seed = 1, string prefs = null)
	{
		var s = new Session(seed, prefs ?? Path.GetTempFileName());
		s.Start(scene);
		return s;
	}

	public static bool Shows(this Session s, string text) { return s.Labels().Any(l => l.Contains(text)); }

	/// <summary>Runs until the condition holds (or the time is up); true if it held.</summary>
	public static bool Until(this Session s, System.Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds; t += Engine.Step)
		{
			if (condition()) return true;
			Engine.Frame();
		}
		return condition();
	}
}
