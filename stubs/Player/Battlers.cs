// The Player (stand-in for Unity's player): the battler prefabs that BattleSequencer instantiates.
// The models are not in the project: each prefab is the bones that the scripts find, a body renderer,
// the legacy Animation with a blank clip per motion, and the ActionSequencer with one action prefab per
// motion name, carrying the class of that name (or ActionAnimOnly where no class exists).
using System;
using System.Reflection;
using UnityEngine;

namespace Player
{
	static partial class Battlers
	{
		const string Humanoid = "Armature/base/ctl_Arm_R,Armature/base/ctr_Arm_L,Armature/base/ctl_Leg_R,Armature/base/Ctr_Leg_L,"
			+ "Armature/base/hips/spine/ribs/neck/head,"
			+ "Armature/base/hips/spine/ribs/shoulder_L/upper_arm_L/forearm_L/hand_L/palm_01_L/finger_index_01_L/finger_index_02_L,"
			+ "Armature/base/hips/spine/ribs/shoulder_R/upper_arm_R/forearm_R/hand_R/palm_01_R/finger_index_01_R/finger_index_02_R,"
			+ "Armature/base/hips/spine/ribs/shoulder_R/upper_arm_R/forearm_R/hand_R/palm_02_R/finger_middle_01_R";

		public static GameObject Rin()
		{
			return Make("Rin", Humanoid, "ActionEntry,ActionStand,ActionReadyKick,ActionAttackKick,ActionReturnKick,"
				+ "ActionReadyKick2,ActionAttackKick2,ActionReturnKick2,ActionReadyShot,ActionAttackShot,ActionReturnShot,"
				+ "ActionReadyShot2,ActionAttackShot2,ActionReturnShot2,ActionReadyCharge,ActionAttackCharge,ActionReturnCharge,"
				+ "ActionDamage,ActionDead,ActionWin,ActionWinToReady", "AttackShot");
		}

		public static GameObject Rina()
		{
			return Make("Rina", Humanoid, "ActionRinaEntry,ActionRinaStand,ActionRinaReadyAttack,ActionRinaAttack,ActionRinaReturnAttack,"
				+ "ActionRinaReadyShot,ActionRinaShot,ActionRinaReturnShot,ActionRinaReadyShot2,ActionRinaShot2,ActionRinaReturnShot2,"
				+ "ActionRinaSense,ActionRinaSenseDamage,ActionRinaSenseDead,ActionRinaDamage,ActionRinaDead,"
				+ "ActionRinaWin1,ActionRinaWin2,ActionRinaWin3,ActionRinaWin4,ActionRinaWinToReady,ActionRinaRevive");
		}

		public static GameObject Ritsu()
		{
			return Make("Ritsu", Humanoid, "ActionRitsuEntry,ActionRitsuStand,ActionRitsuReadyHeal,ActionRitsuExecHeal,ActionRitsuAfterHeal,"
				+ "ActionRitsuReadyShield,ActionRitsuExecShield,ActionRitsuAfterShield,ActionRitsuReadyCharge,ActionRitsuExecCharge,"
				+ "ActionRitsuAfterCharge,ActionRitsuReadyFinal,ActionRitsuExecFinal,ActionRitsuExecWindow,ActionRitsuDamage,"
				+ "ActionRitsuDead,ActionRitsuWin,ActionRitsuWinToReady");
		}

		const string EnemyAB = "EnemyActionEntry,EnemyActionStand,EnemyActionReadyAttack,EnemyActionAttack,EnemyActionReturnAttack,"
			+ "EnemyActionReadyShot,EnemyActionShot,EnemyActionReturnShot,EnemyActionDamage,EnemyActionDead";
		const string EnemyABBones = "Armature/root/Bone_000/Bone_001/Bone_002/Bone_000_R/Bone_000_R_000";

		public static GameObject EnemyA() { return Make("EnemyA", EnemyABBones, EnemyAB); }
		public static GameObject EnemyB() { return Make("EnemyB", EnemyABBones, EnemyAB); }

		public static GameObject EnemyLarge()
		{
			return Make("EnemyLarge", "Armature/base/root/Bone_001/Bone_002/Bone_003,Armature/base/root/Bone_001/Bone_004",
				"ActionEnemyCEntry,ActionEnemyCStand,ActionEnemyCReadyAttack,ActionEnemyCAttack,ActionEnemyCReturnAttack,"
				+ "ActionEnemyCReadyShot,ActionEnemyCShot,ActionEnemyCReturnShot,ActionEnemyCDamage,ActionEnemyCDead");
		}

		/// <summary>Motions that rest (the bottom of the animation stack) loop.</summary>
		internal static bool Loops(string motion)
		{
			return motion.EndsWith("Stand") || motion.Contains("Win") && !motion.Contains("WinToReady");
		}

		/// <summary>The action class of a motion: the class of its name, the EnemyC and Boss classes under
		/// their shorter names, else ActionAnimOnly.</summary>
		static Type ActionClass(string motion)
		{
			Assembly game = typeof(IActionBase).Assembly;
			foreach (string name in new[] { motion, motion.Replace("ActionEnemyC", "EnemyCAction"), motion.Replace("ActionBoss", "Boss") })
			{
				Type t = game.GetType(name);
				if (t != null && typeof(IActionBase).IsAssignableFrom(t)) return t;
			}
			return typeof(ActionAnimOnly);
		}

		/// <summary>A battler prefab: bones (comma separated paths), a body, an Animation holding a clip per motion
		/// (and the extra clip names given), and the ActionSequencer with an action prefab per motion.</summary>
		public static GameObject Make(string name, string bones, string motions, params string[] clips)
		{
			return Build.Prefab(name, go =>
			{
				foreach (string path in bones.Split(',')) Build.Path(go.transform, path);
				var body = Build.Obj("Body", go.transform.Find("Armature").GetChild(0));
				var mat = new Material(Shader.Find("Toon")) { name = name };
				mat.color = Color.white;
				body.AddComponent<SkinnedMeshRenderer>().sharedMaterial = mat;
				var anim = Build.Anim(go);
				foreach (string c in clips) anim.AddClip(new AnimationClip(c, 1f), c);
				var actions = new System.Collections.Generic.List<IActionBase>();
				foreach (string motion in motions.Split(','))
					actions.Add(Action(motion, anim));
				go.AddComponent<ActionSequencer>().ActionData = actions.ToArray();
			});
		}

		/// <summary>An action prefab named as the motion. Its clip fields get clips of the motion's name (the
		/// first) or motion.field (the others), added to the battler's Animation; its prefab, texture and material
		/// fields get blank placeholders.</summary>
		public static IActionBase Action(string motion, Animation anim)
		{
			var go = new GameObject(motion);
			var action = (IActionBase)go.AddComponent(ActionClass(motion));
			bool first = true;
			foreach (FieldInfo f in action.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.FieldType == typeof(AnimationClip))
				{
					string clip = first ? motion : motion + "." + f.Name;
					first = false;
					var c = new AnimationClip(clip, 1f) { wrapMode = Loops(motion) ? WrapMode.Loop : WrapMode.Once };
					anim.AddClip(c, clip);
					f.SetValue(action, c);
				}
				else if (f.FieldType == typeof(GameObject) && f.GetValue(action) == null)
					f.SetValue(action, f.Name == "ModelKemurikusa" ? Effects.Kemurikusa() : Effects.Burst(f.Name));
				else if (f.FieldType == typeof(Texture)) f.SetValue(action, new Texture { name = f.Name });
				else if (f.FieldType == typeof(Material)) f.SetValue(action, new Material(Shader.Find("Toon")) { name = f.Name, color = Color.white });
			}
			var only = action as ActionAnimOnly;
			if (only != null) only.Once = !Loops(motion);
			return action;
		}
	}
}
