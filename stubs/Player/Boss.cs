// The Player (stand-in for Unity's player): the boss of the last stage (BattlerEnemyBoss's prefab) and the
// effect prefabs that only the boss's actions load. The model is not in the project: the prefab is the bones
// and children that the boss's actions find, with a blank clip per motion.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
	static partial class Battlers
	{
		/// <summary>The model's clips run at 60 frames a second (the boss's actions count frames: at 60 the entry ends
		/// before CSeqMap.BossStartTime's default 5 s and the death burst comes just before CSeqEnding.WinTime's 6 s).
		/// The body: the bone chain Bone, Bone_001 … Bone_013 rising from the ground (BossDeadTransformer
		/// drops parts of it), the eye bone Bone_014 with EyeMove, the side parts EnemyBossL/R, the root node "boss";
		/// the thunder emitter (off until BossChargeExec) and the damage smoke.</summary>
		public static GameObject EnemyBoss()
		{
			string chain = "Armature/Bone/" + string.Join("/", Enumerable.Range(1, 13).Select(i => "Bone_" + i.ToString("000")));
			return Engine.Asset(() =>
			{
				var go = Make("EnemyBoss", chain + "/Bone_013_end,Armature/Bone_014/EyeMove,boss",
					"ActionBossEntry,ActionBossStart,ActionBossStand,ActionBossAttackReady,ActionBossAttackExec,ActionBossAttackReturn,"
					+ "ActionBossShotReady,ActionBossShotExec,ActionBossShotReturn,ActionBossChargeReady,ActionBossChargeExec,"
					+ "ActionBossShot2Ready,ActionBossShot2Exec,ActionBossShot2Return,ActionBossDamage,ActionBossDead");
				foreach (AnimationState clip in go.GetComponent<Animation>()) clip.clip.frameRate = 60;
				Transform armature = go.transform.Find("Armature");
				for (Transform t = armature.Find("Bone").GetChild(0); t.childCount > 0; t = t.GetChild(0)) t.localPosition = new Vector3(0, 0.35f, 0.05f);
				armature.Find("Bone_014").localPosition = new Vector3(0, 4.2f, 0.8f);
				Transform middle = Tut.FindRecursive(armature, "Bone_009");
				Build.Obj("EnemyBossL", middle, -1);
				Build.Obj("EnemyBossR", middle, 1);

				var actions = go.GetComponent<ActionSequencer>().ActionData;
				actions.First(a => a.name == "ActionBossStart").gameObject.AddComponent<BossStartTransformer>().Curve = Rise();
				var dead = actions.OfType<BossDead>().First();
				dead.DeltaCurve = Rise();
				dead.DeadTransformer = Build.Prefab("BossDeadTransformer", t => t.AddComponent<BossDeadTransformer>().Parts = BossEffects.FallParts());

				var thunder = Build.Obj("ThunderEmitter", go.transform).AddComponent<BossEffectChargeThunderEmitter>();
				thunder.enabled = false;
				thunder.Target = armature;
				thunder.EmitCycleRange = new Vector2(0.3f, 0.8f);
				thunder.Effect = BossEffects.Thunder();

				var smoke = Build.Obj("DamageSmoke", go.transform).AddComponent<BossDamageSmoke>();
				smoke.SmokePrefab = Build.Prefab("BossSmoke", s => s.AddComponent<ParticleSystem>());
				smoke.DataList = new[] { "Bone_003", "Bone_007", "Bone_012" }.Select((bone, i) =>
					new BossDamageSmoke.Data { Target = Tut.FindRecursive(armature, bone), Threshold = 30 - 10 * i }).ToArray();
				return go;
			});
		}

		static AnimationCurve Rise() { return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)); }
	}

	static class BossEffects
	{
		/// <summary>The boss's effect prefabs whose scripts run: what each carries (path under Effect/). An effect
		/// that its script ends (or its caller destroys) loops, so that AutoDestruct leaves it to them.</summary>
		public static readonly Dictionary<string, System.Action<GameObject>> Specials = new Dictionary<string, System.Action<GameObject>>
		{
			{ "Boss/BossEntryShadow", go =>
				{
					Loop(go);
					var shadow = go.AddComponent<BossEffectEntryShadow>();
					shadow.Proj = go.AddComponent<Projector>();
					shadow.Proj.fieldOfView = 0;
					shadow.ScaleRate = 10;
				} },
			{ "Boss/ChargeSparkBossStraight", go =>
				{
					// Unity's ParticleSystem.duration is read only, so a script there cannot set
					// it; this stub lets the prefab set the length directly.
					go.GetComponent<ParticleSystem>().duration = 1;
					var spark = go.AddComponent<BossEffectThunderStraight>();
					spark.Trail = go.AddComponent<TimeTrailRandererUV>();
					spark.Vel = 12;
					spark.EffectSparkFlash = Effects.Burst("SparkFlash");
				} },
			{ "Boss/ShotReadyBossSpreadEmit", go =>
				{
					var spread = go.AddComponent<BossEffectShotReadySpreadEmitter>();
					spread.Num = 12;
					spread.LengthRange = new Vector2(1, 2);
					spread.Effect = Build.Prefab("ShotReadyBossSpreadOne", one => { Effects.Particles(one).loop = true; one.AddComponent<BossEffectShotReadySpreadOne>().LifeTime = 0.5f; });
				} },
			{ "Boss/ShotExecBossBall", go =>
				{
					Loop(go);
					var ball = go.AddComponent<BossEffectShotExecBall>();
					ball.Accel = 0.05f;
					ball.MaxVel = 0.05f;
				} },
			{ "Boss/ShotExecBossBeamAfter", go =>
				{
					Loop(go);
					var after = go.AddComponent<BossEffectShotBeamAfter>();
					after.LifeTime = 0.5f;
					after.Vel = 20;
				} },
			{ "Boss/Shot2ExecBossBall", go =>
				{
					Loop(go);
					Effects.Particles(Build.Obj("Core", go.transform)).loop = true;
					var ball = go.AddComponent<BossEffectShot2ExecBall>();
					ball.enabled = false;
					ball.Accel = 0.5f;
					ball.MaxVel = 0.2f;
					ball.Dir = Vector3.forward;
				} },
			{ "Boss/Shot2ExecBossBeam", go =>
				{
					Loop(go);
					var beam = go.AddComponent<BossEffectShot2ExecBeam>();
					beam.Scale = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.1f, 1), new Keyframe(0.9f, 1), new Keyframe(1, 0));
					beam.Rotate = new AnimationCurve(new Keyframe(0, -45), new Keyframe(1, 45));
					beam.TimeScale = 0.3f;
				} },
			{ "Boss/Shot2ExecBossCloud", go => go.AddComponent<PositionTracer>() },
			{ "Boss/SmokeSideShot2After", go =>
				{
					Loop(go);
					var after = go.AddComponent<BossEffectShot2After>();
					after.LifeTime = 2;
					after.ScaleCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
				} },
			{ "Boss/BossEffectFragmentUpperEmitter", go =>
				{
					Loop(go);
					var emitter = go.AddComponent<BossEffectFragmentUpperEmitter>();
					emitter.ForwardCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
					emitter.ForwardRange = 8;
					emitter.EmitRate = 0.5f;
					emitter.LifeTime = 1.5f;
					emitter.Effect = Build.Prefab("FragmentUpper", up =>
					{
						var f = up.AddComponent<EffectFragmentUpper>();
						f.Models = new[] { Model("FragmentModel") };
						f.RadiusRange = new Vector2(0.5f, 1.5f);
						f.UpperVec = Vector3.up;
						f.Gravity = -9.8f;
					});
				} },
			{ "Boss/Fragment", go =>
				{
					Loop(go);
					var f = go.AddComponent<EffectFragment>();
					f.Models = new[] { Model("FragmentModel") };
					f.Gravity = -9.8f;
				} },
			{ "Boss/ChargeReadyBossGround", go =>
				{
					Loop(go);
					var split = go.AddComponent<EffectAroundEmitterSplit>();
					split.Effect = Effects.Burst("GroundSplit");
					split.RadiusRange = new Vector2(2, 3);
					split.EmitCycleRange = new Vector2(0.1f, 0.3f);
				} },
			{ "Boss/BossDeadParticleEmitter", go =>
				{
					Loop(go);
					var emitter = go.AddComponent<BossEffectDeadEmitter>();
					emitter.SparkRadiusRange = new Vector2(0.5f, 3);
					emitter.SparkRate = 0.3f;
					emitter.SparkEffect = Effects.Burst("Spark");
				} },
			{ "Boss/BossDeadGround", go =>
				{
					Loop(go);
					var ground = go.AddComponent<BossEffectDeadGround>();
					ground.Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(2, 3));
					ground.Scaling = Effects.Particles(Build.Obj("Scaling", go.transform));
					ground.Range = Effects.Particles(Build.Obj("Range", go.transform));
					ground.Scaling.loop = ground.Range.loop = true;
				} },
			{ "Boss/BossDeadColorChanger", go =>
				{
					Loop(go);
					var changer = go.AddComponent<BossEffectDeadColorChanger>();
					changer.Targets = new[] { new BossEffectDeadColorChanger.ChangeTarget_t
					{
						MatName = "EnemyBoss", ColorNameGet = "_Color", ColorNameSet = "_Color",
						StartColor = Color.white, TopColor = new Color(1, 0.4f, 1), EndColor = new Color(0.2f, 0.2f, 0.2f),
					} };
				} },
		};

		/// <summary>The thunder that BossEffectChargeThunderEmitter sends along the bones to the eye: it ends with its glow.</summary>
		public static GameObject Thunder()
		{
			return Build.Prefab("ChargeThunder", go =>
			{
				// As above, Unity would not let this duration be set from a script; only this stub
				// accepts it.
				Effects.Particles(go).duration = 1;
				go.AddComponent<AutoDestruct>();
				var bolt = Build.Obj("Bolt", go.transform);
				var thunder = bolt.AddComponent<BossEffectChargeThunder>();
				thunder.Trail = bolt.AddComponent<TimeTrailRandererUV>();
				thunder.LengthRange = new Vector2(0.1f, 0.4f);
				thunder.EffectSparkFlash = Effects.Burst("SparkFlash");
			});
		}

		/// <summary>BossDeadTransformer's part: a falling block that bursts into fading particles.</summary>
		public static GameObject FallParts()
		{
			var particle = Build.Prefab("BossDeadFallPartsParticle", go =>
			{
				var m = new Material(Shader.Find("Particles/Additive")) { name = go.name };
				m.SetColor("_TintColor", Color.white);
				go.AddComponent<MeshRenderer>().sharedMaterial = m;
				var p = go.AddComponent<BossEffectDeadFallPartsParticle>();
				p.Alpha = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
				p.Speed = 5;
				p.FractionRate = 0.95f;
			});
			var emitter = Build.Prefab("BossDeadFallPartsParticleEmitter", go =>
			{
				var e = go.AddComponent<BossEffectDeadFallPartsParticleEmitter>();
				e.Effect = particle;
				e.COLS = 4;
			});
			return Build.Prefab("BossDeadFallParts", go =>
			{
				go.AddComponent<BoxCollider>();
				go.AddComponent<Rigidbody>();
				go.AddComponent<BossEffectDeadFallParts>().Effect = emitter;
			});
		}

		static GameObject Model(string name) { return Build.Prefab(name, go => go.AddComponent<MeshRenderer>()); }

		static void Loop(GameObject go) { go.GetComponent<ParticleSystem>().loop = true; }
	}
}
