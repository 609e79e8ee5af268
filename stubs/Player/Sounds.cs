// The Player (stand-in for Unity's player): the game's sounds under Resources "Sound/NAME".
// The audio is not in the project: every name gives a blank clip of one second.
using UnityEngine;

namespace Player
{
	static class Sounds
	{
		public static void Register()
		{
			// Unity's AudioClip has no public constructor; this stub's clip takes a name and a
			// length.
			Engine.RegisterResource("Sound/", path => new AudioClip(path.Substring("Sound/".Length), 1f));
		}
	}
}
