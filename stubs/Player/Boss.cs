// The Player (stand-in for Unity's player): the boss of the last stage (BattlerEnemyBoss's prefab) and the
// effect prefabs that only the boss's actions load. The model is not in the project: the prefab is the bones
// and children that the boss's actions find, with a blank clip per motion.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	static partial class Battlers
	{
		public static GameObject EnemyBoss()
		{
			return Make("EnemyBoss", "Armature/Bone_014,Armature/boss/EnemyBossL,Armature/boss/EnemyBossR,Armature/boss/EyeMove",
				"ActionBossEntry,ActionBossStart,ActionBossStand,ActionBossAttackReady,ActionBossAttackExec,ActionBossAttackReturn,"
				+ "ActionBossShotReady,ActionBossShotExec,ActionBossShotReturn,ActionBossChargeReady,ActionBossChargeExec,"
				+ "ActionBossShot2Ready,ActionBossShot2Exec,ActionBossShot2Return,ActionBossDamage,ActionBossDead");
		}

	}

	static class BossEffects
	{
		/// <summary>The boss's effect prefabs whose callers fetch components: what each carries (path under Effect/).</summary>
		public static readonly Dictionary<string, System.Action<GameObject>> Specials = new Dictionary<string, System.Action<GameObject>>
		{
		};
	}
}
