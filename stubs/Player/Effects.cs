// The Player (stand-in for Unity's player): the effect prefabs that the scripts load from Resources
// ("Effect/..." through EffectManager.Create) and EffectManager's own. The art is not in the project: each is a
// placeholder particle system, or the effect's script with the children, materials and values it works on.
using UnityEngine;

namespace Player
{
	static class Effects
	{
		/// <summary>Every path under Resources/Effect that the scripts load.</summary>
		static readonly string[] Paths = {
			"Boss/AttackReadyNakano", "Boss/AttackReadyShock", "Boss/AttackRisingBoss", "Boss/BossDeadBurstShock",
			"Boss/BossDeadColorChanger", "Boss/BossDeadConverge", "Boss/BossDeadGround", "Boss/BossDeadNakano",
			"Boss/BossDeadParticleEmitter", "Boss/BossDeadShock", "Boss/BossEffectFragmentUpperEmitter",
			"Boss/BossEntryRising", "Boss/BossEntryScratch", "Boss/BossEntryShadow", "Boss/BossEntrySmoke",
			"Boss/BossEntrySmokeHeavy", "Boss/BossLiner", "Boss/ChargeExecBossDown", "Boss/ChargeExecBossGroundShock",
			"Boss/ChargeReadyBossGround", "Boss/ChargeReadyShockRing", "Boss/ChargeReadyShockWave",
			"Boss/ChargeSparkBossStraight", "Boss/Fragment", "Boss/GroundNeedle", "Boss/Shot2ExecBossBall",
			"Boss/Shot2ExecBossBallFlash", "Boss/Shot2ExecBossBeam", "Boss/Shot2ExecBossCloud",
			"Boss/Shot2ExecBossFlash", "Boss/Shot2ExecBossRing", "Boss/Shot2ExecBossRising", "Boss/Shot2ExecEvlevex",
			"Boss/Shot2ReadyBossBall", "Boss/Shot2ReadyBossCloud", "Boss/ShotAfterBoss", "Boss/ShotExecBossBall",
			"Boss/ShotExecBossBeam", "Boss/ShotExecBossBeamAfter", "Boss/ShotExecBossBeamShock", "Boss/ShotExecShock",
			"Boss/ShotReadyBoss", "Boss/ShotReadyBossBall", "Boss/ShotReadyBossSpreadEmit", "Boss/ShotReadyEvlevex",
			"Boss/SmokeAroundBoss", "Boss/SmokeAroundBossP", "Boss/SmokeSideShot2After", "Boss/SparkGroundPurple",
			"Common/Cut/CutRinaSpin", "Common/Damage/DamageL", "Common/Damage/DamageM", "Common/Damage/DamageS",
			"Common/Futaba/FutabaD", "Common/Futaba/FutabaDStay", "Common/Futaba/FutabaDead", "Common/GreenCircle",
			"Common/Hit/Hit", "Common/Hit/Hit+ShockC", "Common/Hit/Hit2", "Common/NakanoFlash", "Common/PolyParticle",
			"Common/PolyParticleG", "Common/Scratch/Scratch", "Common/Scratch/Scratch2", "Common/Shock/ShockA",
			"Common/Shock/ShockA_G", "Common/Shock/ShockB", "Common/Shock/ShockC", "Common/Smoke",
			"Common/SmokeAround", "Common/SmokePurple", "Common/SmokeSlide", "Common/SparkGround", "Common/Spread",
			"Common/UI3D/TargetLine",
			"Rin/AfterKick2/AfterKick2", "Rin/AfterShot/AfterShot", "Rin/ChargeFill", "Rin/ChargeFill2",
			"Rin/ChargeReady", "Rin/KemuriBurstCharge/KemuriBurstCharge", "Rin/KemuriMove", "Rin/KemuriSpread",
			"Rin/KemuriSpread2", "Rin/KemuriSpreadLittle", "Rin/KickCharge", "Rin/NakanoFlashCharge",
			"Rin/RinEntryBall", "Rin/RinEntryConvergence", "Rin/RinEntryShock", "Rin/ShockCharge", "Rin/ShockCharge2",
			"Rin/Shot2/Converge2", "Rin/Shot2/Exec/Beam/BeamFinishFlow", "Rin/Shot2/Exec/Beam/BeamFinishLight",
			"Rin/Shot2/Exec/Beam/BeamFinishLine", "Rin/Shot2/Exec/Beam/BeamSet",
			"Rin/Shot2/Exec/Beam/BeamtFragmentUpperEmitter", "Rin/Shot2/Exec/Lines", "Rin/Shot2/Exec/NakanoCross",
			"Rin/Shot2/Exec/ShockRing", "Rin/Shot2/Exec/ShockSpread", "Rin/Shot2/Exec/ShockZig",
			"Rin/Shot2/ExecShock", "Rin/Shot2/ExecTornado", "Rin/Shot2/KemuriSpread", "Rin/Shot2/KemuriWhiffle",
			"Rin/Shot2/ReadyAround", "Rin/Shot2/ReadyFlash", "Rin/Shot2/ReadyShockI", "Rin/Shot2/ReadyShockO",
			"Rin/Shot2/ReadySmokeAround", "Rin/Shot2/RisingBall", "Rin/Shot2/Shot2ExecCircle",
			"Rin/Shot2/Shot2ExecCloud", "Rin/Shot2/Spread", "Rin/Shot2/StayAura", "Rin/Shot2/Tornade",
			"Rina/BombRina", "Rina/BombRinaS", "Rina/RinaCross", "Rina/RinaCrossMini", "Rina/RinaHand",
			"Rina/RinaSense", "Rina/RinaShot1", "Rina/RinasPipe",
			"Ritsu/BirthRitsu", "Ritsu/ChargeFinished", "Ritsu/RitsuAround", "Ritsu/RitsuAroundExecute",
			"Ritsu/RitsuAroundLittle", "Ritsu/RitsuAura", "Ritsu/RitsuAuraL", "Ritsu/RitsuHealCharge",
			"Ritsu/RitsuHealLine", "Ritsu/RitsuHealLineLast", "Ritsu/RitsuHealRect", "Ritsu/RitsuHealRectLast",
			"Ritsu/RitsuHealShot", "Ritsu/RitsuLastHealAround", "Ritsu/RitsuLastHealCircle", "Ritsu/RitsuLastReviveG",
			"Ritsu/RitsuLastReviveP", "Ritsu/RitsuLastReviveShock", "Ritsu/RitsuScoutBall", "Ritsu/RitsuShield",
			"Ritsu/RitsuWindowLauncher", "Ritsu/ShieldCharge", "Ritsu/ShieldFinished",
			"StartJump",
		};

		public static void Register()
		{
			foreach (string path in Paths)
				Engine.RegisterResource("Effect/" + path, Make);
		}

		/// <summary>Effects that their callers keep and end themselves: they loop until then.</summary>
		static readonly System.Collections.Generic.HashSet<string> Held = new System.Collections.Generic.HashSet<string>
		{
			"Boss/BossDeadGround", "Boss/BossDeadParticleEmitter", "Boss/BossLiner", "Boss/ChargeReadyBossGround",
			"Boss/Shot2ExecBossBall", "Boss/Shot2ReadyBossBall", "Boss/Shot2ReadyBossCloud", "Boss/ShotExecBossBall",
			"Boss/ShotReadyBossBall", "Boss/SmokeAroundBossP", "Rin/ChargeReady", "Rin/KemuriMove", "Rin/Shot2/KemuriWhiffle",
			"Rin/Shot2/ReadyAround", "Ritsu/RitsuAroundLittle", "Ritsu/RitsuAura", "Ritsu/RitsuAuraL",
		};

		/// <summary>The effects that carry a script of their own or the parts their callers fetch, each built whole
		/// here: it ends as its script says (or its caller ends it).</summary>
		static readonly System.Collections.Generic.Dictionary<string, System.Action<GameObject>> Specials =
			new System.Collections.Generic.Dictionary<string, System.Action<GameObject>>
		{
			{ "Common/UI3D/TargetLine", go =>
				{
					Renderer(go, "_MainTex");
					var scroller = go.AddComponent<EffectUVScroller>();
					scroller.Col.Offset = new Vector2(0, 1);
					scroller.Col.Speed = 1;
					go.AddComponent<TargetLine>();
				} },
			{ "Common/Hit/Hit+ShockC", go =>
				{
					Child(go, "Hit").AddComponent<AutoDestruct>();
					Child(go, "ShockC").AddComponent<AutoDestruct>();
					go.AddComponent<AutoDestructCheckChild>();
				} },
			{ "Common/PolyParticle", go => Poly(go, new Color(1, 1, 1, 1), new Color(0.6f, 1, 0.8f, 1)) },
			{ "Common/PolyParticleG", go => Poly(go, new Color(0.4f, 1, 0.5f, 1), new Color(0.8f, 1, 0.8f, 1)) },
			{ "Common/Shock/ShockA_G", go =>
				{
					Particles(go);
					go.AddComponent<AutoDestruct>();
					Renderer(Build.Obj("Shock", go.transform), "_Color");
					go.AddComponent<EffectColorChange>().Color = new Color(0.3f, 1, 0.4f, 1);
				} },
			{ "Common/Cut/CutRinaSpin", go =>
				{
					Renderer(Build.Obj("Cut", go.transform), "_TintColor");
					go.AddComponent<EffectSwingQuarter>().RotateSpeed = 720;
				} },
			{ "Rin/ChargeFill", go => { Loop(go); Loop(Build.Obj("Fill", go.transform)); } },
			{ "Rin/ChargeFill2", go => { Loop(go); Loop(Build.Obj("Fill", go.transform)); } },
			{ "Rin/KickCharge", go =>
				{
					Loop(go);
					go.AddComponent<Light>();
					go.AddComponent<EffectKickCharge>();
				} },
			{ "Rin/Shot2/Converge2", go =>
				{
					var converge = go.AddComponent<RinShot2Converge>();
					converge.Targets = new GameObject[3];
					for (int i = 0; i < 3; i++)
					{
						var arm = Build.Obj("Arm" + i, go.transform);
						arm.transform.localRotation = Quaternion.Euler(0, 120 * i, 0);
						converge.Targets[i] = Build.Obj("Cloud", arm.transform);
						Loop(converge.Targets[i]);
					}
					converge.LengthCurve = new AnimationCurve(new Keyframe(0, 3), new Keyframe(1, 0));
				} },
			{ "Rin/Shot2/RisingBall", go =>
				{
					Particles(go).duration = 1;
					Particles(Build.Obj("Ball", go.transform)).duration = 1;
					go.AddComponent<RinShot2RisingBall>().Y = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1.5f, 4));
					go.AddComponent<AutoDestruct>();
				} },
			{ "Rin/Shot2/Shot2ExecCircle", go =>
				{
					Renderer(go, "_TintColor");
					var circle = go.AddComponent<RinShot2Circle>();
					circle.ScaleCurve = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 4));
					circle.LifeTime = 0.5f;
					circle.Blink = true;
				} },
			{ "Rin/Shot2/Tornade", go =>
				{
					var calc = go.AddComponent<TornadoCalculator>();
					calc.LookHeight = 1;
					calc.RadiusRange = new Vector2(0.5f, 2);
					calc.TopHeight = 4;
					calc.CycleNum = 3;
					var tornado = go.AddComponent<Tornado>();
					tornado.Calculator = calc;
					tornado.RotY = 180;
					tornado.EmitRateMain = 20;
					tornado.EmitRateSub = 10;
					tornado.EffectMain = Burst("TornadoMain");
					tornado.EffectSub = Burst("TornadoSub");
				} },
			{ "Rin/Shot2/Exec/Lines", go =>
				{
					var lines = go.AddComponent<RinShot2SpeedAir>();
					lines.Material = Renderer(Quad(Build.Obj("Lines", go.transform)), "_TintColor");
					lines.Offset = new Vector2(0, 0.5f);
				} },
			{ "Rin/Shot2/Exec/Beam/BeamSet", go =>
				{
					Loop(go);
					Renderer(Quad(Build.Obj("Beam", go.transform)), "_MainTex", "_BumpMap");
					var scroller = go.AddComponent<EffectUVScrollerMulti>();
					scroller.Col.Offset = new Vector2(0, -2);
					scroller.Col.Speed = 1;
					scroller.Alpha.Offset = new Vector2(0, -1);
					scroller.Alpha.Speed = 1;
				} },
			{ "Rina/RinasPipe", go =>
				{
					Loop(go);
					var pipe = Build.Obj("Pipe", go.transform);
					Build.Anim(pipe, "Pipe", 1f);
					var rp = pipe.AddComponent<RinasPipe>();
					rp.MatCylinder = Renderer(Build.Obj("Cylinder", pipe.transform), "_TintColor");
					rp.MatPipe = Renderer(Build.Obj("PipeBody", pipe.transform), "_TintColor");
					rp.Aura = Loop(Build.Obj("Aura", pipe.transform));
					rp.AuraHyper = Loop(Build.Obj("AuraHyper", pipe.transform));
				} },
			{ "Rina/RinaShot1", go =>
				{
					go.AddComponent<TrailRenderer>().time = 0.3f;
					var shot = go.AddComponent<EffectRinaShot1>();
					shot.StartOffsetY = 1;
					shot.RoamingOffsetY = 1.5f;
					shot.PrefabBirth = Burst("Birth");
					shot.PrefabTurn = Burst("Turn");
				} },
			{ "Rina/RinaHand", go =>
				{
					go.AddComponent<TrailRenderer>().time = 0.3f;
					var hand = go.AddComponent<RinaHand>();
					hand.PrefabBirth = Burst("Birth");
					hand.PrefabTurn = Burst("Turn");
					hand.MatHand = Renderer(go, "_TintColor");
					hand.MatTail = new Material(Shader.Find("Particles/Additive")) { name = "Tail" };
				} },
			{ "Ritsu/BirthRitsu", go =>
				{
					var birth = go.AddComponent<EffectBirthRitsu>();
					birth.Circle = Loop(Build.Obj("Circle", go.transform));
					birth.Circle.enableEmission = false;
					birth.Circle.emissionRate = 120;
					birth.Futaba = Loop(Build.Obj("Futaba", go.transform));
				} },
			{ "Ritsu/RitsuAround", go =>
				{
					var around = go.AddComponent<EffectAroundEmitter>();
					around.Effect = Burst("RitsuAroundLight");
					around.RadiusRange = new Vector2(1, 1.5f);
					around.dLoop = true;
					around.LifeTime = 0.5f;
				} },
			{ "Ritsu/RitsuAroundExecute", go =>
				{
					Renderer(Build.Obj("Ring", go.transform), "_TintColor");
					go.AddComponent<EffectRitsuAroundExecure>().Effect = Build.Prefab("RitsuCharge", charge =>
					{
						var c = charge.AddComponent<EffectRitsuCharge>();
						c.Particle = Loop(charge);
						c.PopEffect = Burst("RitsuChargePop");
						c.FlowTime = 0.3f;
						c.StopTime = 0.2f;
						c.MoveTime = 0.4f;
						c.EffectStartSize = 0.2f;
					});
				} },
			{ "Ritsu/RitsuHealCharge", go => { Loop(go); Loop(Build.Obj("Charge", go.transform)); } },
			{ "Ritsu/RitsuHealLine", HealLine },
			{ "Ritsu/RitsuHealLineLast", HealLine },
			{ "Ritsu/RitsuHealShot", HealShot },
			{ "Ritsu/RitsuLastHealAround", go =>
				{
					Renderer(Build.Obj("Ring", go.transform), "_TintColor");
					var around = go.AddComponent<EffectRitsuLastAround>();
					around.EndColor = new Color(0.5f, 1, 0.6f, 0.5f);
					around.LifeTime = 8; // outlives the 6 s in which ActionRitsuExecFinal parents effects to it
					around.AlphaFadeOutTime = 1;
				} },
			{ "Ritsu/RitsuLastHealCircle", go =>
				{
					var circle = go.AddComponent<EffectRitsuLastHealCircle>();
					Loop(go);
					circle.CircleMesh = Build.Obj("Circle", go.transform).AddComponent<MeshRenderer>();
					circle.EmitObject = Build.Prefab("RitsuHealShot", HealShot);
					circle.EmitDead = Burst("HealDead");
					circle.EmitBurst = Burst("HealBurst");
					circle.EndColor = new Color(0.5f, 1, 0.6f, 0);
				} },
			{ "Ritsu/RitsuScoutBall", go =>
				{
					var scout = go.AddComponent<EffectRitsuScout>();
					scout.Particle = Loop(go);
					scout.FlowTime = 0.4f;
					scout.StopTime = 0.2f;
					scout.MoveTime = 0.6f;
					scout.EffectStartSize = 0.5f;
				} },
			{ "Ritsu/RitsuShield", go =>
				{
					Loop(go);
					var shield = go.AddComponent<RitsuShield>();
					shield.DamageEffect = Burst("ShieldGuard");
					shield.BreakEffect = Build.Prefab("ShieldBreak", ShieldBreak);
				} },
			{ "Ritsu/RitsuWindowLauncher", go =>
				{
					var launcher = go.AddComponent<EffectRitsuWindowLauncher>();
					launcher.Object = Build.Prefab("RitsuWindowParticle", p => { Loop(p); p.AddComponent<EffectRitsuWindowParticle>(); });
					launcher.TargetRect = new Rect(0.55f, 0.6f, 0.4f, 0.35f); // the corners of Ritsu's log window
					launcher.Velocity = 3;
					launcher.GoalTime = 0.75f;
					launcher.WaitTime = 0.2f;
				} },
			{ "StartJump", go =>
				{
					var jump = go.AddComponent<EffectStartJump>();
					jump.Convergence = Loop(Build.Obj("Convergence", go.transform));
					jump.Core = Loop(Build.Obj("Core", go.transform));
					jump.Jump = Particles(Build.Obj("Jump", go.transform));
					jump.Twinkle = Particles(Build.Obj("Twinkle", go.transform));
					jump.Core.playOnAwake = jump.Jump.playOnAwake = jump.Twinkle.playOnAwake = false;
				} },
		};

		static void HealLine(GameObject go)
		{
			var line = go.AddComponent<EffectHealLine>();
			line.ParticleLine = Loop(Build.Obj("Line", go.transform, 0, 1, 0));
			line.FirstEffect = Burst("First");
		}

		/// <summary>A shot that arcs out of Ritsu (its particle child falls by animation) and lands.</summary>
		static void HealShot(GameObject go)
		{
			var shot = go.AddComponent<EffectHealShot>();
			shot.OrgParticle = Loop(Build.Obj("Shot", go.transform));
			shot.LandingEffect = Burst("HealLanding");
			var fall = new AnimationClip("Fall", 0.8f);
			fall.SetCurve("Shot", typeof(Transform), "m_LocalPosition.y", new AnimationCurve(new Keyframe(0, shot.OffsetY), new Keyframe(0.8f, -0.5f)));
			fall.SetCurve("Shot", typeof(Transform), "m_LocalPosition.z", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.8f, 3)));
			go.AddComponent<Animation>().AddClip(fall, "Fall");
		}

		/// <summary>The wall's break: its emitter throws triangular shards that fly off and fade.</summary>
		static void ShieldBreak(GameObject go)
		{
			var emitter = go.AddComponent<EffectShieldEmitter>();
			emitter.EmitArea.c = new Vector3(0, 0, 1);
			emitter.EmitArea.e = new Vector3(1, 0, 1);
			emitter.EffectParticle = Build.Prefab("ShieldShard", shard =>
			{
				shard.AddComponent<MeshFilter>();
				Renderer(shard, "_TintColor");
				var s = shard.AddComponent<EffectShield>();
				s.centerColorA = new Color(0.3f, 1, 0.5f, 0.8f);
				s.centerColorB = new Color(0.7f, 1, 0.8f, 0.8f);
				s.endColor = new Color(0.3f, 1, 0.5f, 0);
			});
		}

		/// <summary>A polygon particle (EffectStar): a triangle that flies, spins and fades.</summary>
		static void Poly(GameObject go, Color a, Color b)
		{
			go.AddComponent<MeshFilter>();
			Renderer(go, "_TintColor");
			var star = go.AddComponent<EffectStar>();
			star.points = new[] { new EffectStar.Point(), new EffectStar.Point(), new EffectStar.Point() };
			star.LifeTimeRange = new Vector2(0.5f, 1);
			star.centerColorA = a;
			star.centerColorB = b;
			star.endColor = new Color(a.r, a.g, a.b, 0);
		}

		/// <summary>A renderer with a material holding the colour or texture properties; returns the material.</summary>
		static Material Renderer(GameObject go, params string[] properties)
		{
			var m = new Material(Shader.Find("Particles/Additive")) { name = go.name };
			foreach (string p in properties)
				if (p == "_MainTex" || p == "_BumpMap") m.SetTextureOffset(p, Vector2.zero);
				else m.SetColor(p, Color.white);
			go.AddComponent<MeshRenderer>().sharedMaterial = m;
			return m;
		}

		/// <summary>A mesh filter holding a unit quad with its texture coordinates.</summary>
		public static GameObject Quad(GameObject go)
		{
			go.AddComponent<MeshFilter>().sharedMesh = new Mesh
			{
				name = "Quad",
				vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) },
				uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
				triangles = new[] { 0, 2, 1, 2, 3, 1 },
			};
			return go;
		}

		/// <summary>EffectManager's prefabs, one per EffectType.</summary>
		public static void FillManager(EffectManager m)
		{
			m.ShakeCamera = Build.Prefab("ShakeCamera", go => go.AddComponent<CameraShaker>().ShakeRange = 0.05f);
			m.EffectHit = Prefab("EffectHit", null);
			m.SparkGround = Build.Prefab("SparkGround", go =>
			{
				go.AddComponent<TrailRenderer>().enabled = false;
				var spark = go.AddComponent<EffectSpark>();
				spark.LifeTime = 0.4f;
				spark.Velocity = 6;
				spark.Gravity = 0.02f;
				spark.DegreeRange = new Vector2(20, 90);
			});
			m.EnemyShotCircle = Prefab("EnemyShotCircle", null);
			m.EnemyBurstBlock = Build.Prefab("EnemyBurstBlock", go =>
			{
				Material body = Renderer(go, "_Color");
				go.GetComponent<MeshRenderer>().materials = new[] { body, new Material(Shader.Find("Particles/Additive")) { name = "Glow" } };
				var block = go.AddComponent<EffectEnemyBurst>();
				block.startColor = new Color(0.2f, 0.2f, 0.2f, 1);
				block.topColor = new Color(1, 0.3f, 0.3f, 1);
				block.endColor = new Color(1, 0.3f, 0.3f, 0);
			});
			m.EnemyBurst = Prefab("EnemyBurst", go =>
			{
				var emitter = Build.Obj("Emitter", go.transform).AddComponent<EffectEmitter>();
				emitter.Prefab = m.EnemyBurstBlock;
				emitter.OneShotAwake = true;
				emitter.Rate = 0;
				emitter.PositionRandom = true;
				emitter.PositionRange = 1;
			});
			m.EffectEnemyABColorChanger = Build.Prefab("EffectEnemyABColorChanger", go =>
			{
				var changer = go.AddComponent<EffectEnemyABColorChanger>();
				changer.StartColor = new Color(0.5f, 0.5f, 0.5f, 1);
				changer.TopColor = new Color(2, 1, 1, 1);
				changer.EndColor = new Color(2, 1, 1, 0);
			});
			m.EnemyCAttackShock = Prefab("EnemyCAttackShock", null);
			m.EnemyCLanding = Build.Prefab("EnemyCLanding", go =>
			{
				Renderer(Build.Obj("Ring", go.transform), "_TintColor");
				go.AddComponent<EffectLanding>();
			});
			m.EnemyCShotRing = Prefab("EnemyCShotRing", null);
			m.EnemyCSpeedAir = Build.Prefab("EnemyCSpeedAir", go =>
			{
				var air = go.AddComponent<EffectSpeedAir>();
				air.Material = Renderer(Quad(Build.Obj("Air", go.transform)), "_TintColor");
				air.Offset = new Vector2(0, 2);
			});
			m.DashGround = Build.Prefab("DashGround", go =>
			{
				Renderer(Build.Obj("Dash", go.transform), "_TintColor");
				go.AddComponent<EffectDashGround>();
			});
			m.EvlevexFlush = Prefab("EvlevexFlush", go => Child(go, "Flush"));
			m.Smoke = Prefab("Smoke", null);
			m.SmokeAround = Prefab("SmokeAround", null);
			m.Scratch2R = Prefab("Scratch2R", null);
			m.NakanoFlush = Prefab("NakanoFlush", go => Child(go, "Flush"));
		}

		/// <summary>Rin's poison kemurikusa on her finger (ActionReadyShot/2's ModelKemurikusa): a model with its "Cylinder".</summary>
		public static GameObject Kemurikusa()
		{
			return Build.Prefab("ModelKemurikusa", go => Renderer(Build.Obj("Cylinder", go.transform), "_Color"));
		}

		/// <summary>A particle effect that ends itself (AutoDestruct), with what fill adds.</summary>
		static GameObject Prefab(string name, System.Action<GameObject> fill)
		{
			return Build.Prefab(name, go => { Particles(go); go.AddComponent<AutoDestruct>(); if (fill != null) fill(go); });
		}

		public static GameObject Burst(string name) { return Prefab(name, null); }

		static GameObject Child(GameObject go, string name)
		{
			var child = Build.Obj(name, go.transform);
			Particles(child);
			return child;
		}

		internal static ParticleSystem Particles(GameObject go)
		{
			var ps = go.AddComponent<ParticleSystem>();
			ps.loop = false;
			ps.duration = 0.5f;
			ps.startLifetime = 0.5f;
			return ps;
		}

		static ParticleSystem Loop(GameObject go)
		{
			var ps = Particles(go);
			ps.loop = true;
			return ps;
		}

		/// <summary>A particle effect (a short, non-looping particle system at its root), or the special one built whole.</summary>
		static Object Make(string path)
		{
			// The effect is built in code from its path and named after the last part of it, where
			// Unity's Resources.Load returns an asset stored under a Resources folder.
			string key = path.Substring("Effect/".Length);
			var go = new GameObject(key.Substring(key.LastIndexOf('/') + 1));
			System.Action<GameObject> fill;
			if (Specials.TryGetValue(key, out fill)) { fill(go); return go; }
			Particles(go).loop = Held.Contains(key);
			if (!Held.Contains(key)) go.AddComponent<AutoDestruct>();
			if (BossEffects.Specials.TryGetValue(key, out fill)) fill(go);
			return go;
		}
	}
}
