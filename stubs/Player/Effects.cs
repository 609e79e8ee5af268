// The Player (stand-in for Unity's player): the effect prefabs that the scripts load from Resources
// ("Effect/..." through EffectManager.Create). The art is not in the project: each is a placeholder
// carrying the components its callers fetch.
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
			"Rin/", "Rin/AfterKick2/AfterKick2", "Rin/AfterShot/AfterShot", "Rin/ChargeFill", "Rin/ChargeFill2",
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
			"Boss/ShotReadyBossBall", "Boss/SmokeAroundBossP", "Rin/ChargeReady", "Rin/KemuriMove", "Rin/KickCharge",
			"Rin/Shot2/Exec/Beam/BeamSet", "Rin/Shot2/KemuriWhiffle", "Rin/Shot2/ReadyAround", "Rina/RinasPipe",
			"Ritsu/RitsuAround", "Ritsu/RitsuAroundLittle", "Ritsu/RitsuAura", "Ritsu/RitsuAuraL", "Ritsu/RitsuHealCharge",
			"Ritsu/RitsuLastHealAround", "Ritsu/RitsuShield", "Common/UI3D/TargetLine", "Rin/ChargeFill", "Rin/ChargeFill2",
		};

		/// <summary>The effects whose callers fetch components: what each carries.</summary>
		static readonly System.Collections.Generic.Dictionary<string, System.Action<GameObject>> Specials =
			new System.Collections.Generic.Dictionary<string, System.Action<GameObject>>
		{
			{ "Common/UI3D/TargetLine", go =>
				{
					Renderer(go, "_MainTex");
					go.AddComponent<EffectUVScroller>().Col.Offset = new Vector2(0, 1);
					go.AddComponent<TargetLine>();
				} },
			{ "Ritsu/RitsuScoutBall", go => go.AddComponent<EffectRitsuScout>().Particle = go.GetComponent<ParticleSystem>() },
			{ "Ritsu/RitsuShield", go => go.AddComponent<RitsuShield>() },
			{ "Ritsu/RitsuAroundExecute", go =>
				{
					Renderer(go, "_TintColor");
					go.AddComponent<EffectRitsuAroundExecure>().Effect = Burst("RitsuCharge");
				} },
			{ "Ritsu/RitsuHealLine", HealLine },
			{ "Ritsu/RitsuHealLineLast", HealLine },
			{ "Ritsu/RitsuHealCharge", go => Child(go, "Charge") },
			{ "Rin/ChargeFill", go => Child(go, "Fill") },
			{ "Rin/ChargeFill2", go => Child(go, "Fill") },
			{ "Rina/RinasPipe", go =>
				{
					var pipe = Build.Obj("Pipe", go.transform);
					Build.Anim(pipe, "Pipe", 1f);
					var rp = pipe.AddComponent<RinasPipe>();
					rp.MatCylinder = Renderer(Build.Obj("Cylinder", pipe.transform), "_TintColor");
					rp.MatPipe = Renderer(Build.Obj("PipeBody", pipe.transform), "_TintColor");
				} },
			{ "Rina/RinaShot1", go =>
				{
					go.AddComponent<TrailRenderer>().time = 0.3f;
					var shot = go.AddComponent<EffectRinaShot1>();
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
		};

		static void HealLine(GameObject go)
		{
			var line = go.AddComponent<EffectHealLine>();
			line.ParticleLine = Particles(Build.Obj("Line", go.transform));
			line.FirstEffect = Burst("First");
		}

		/// <summary>A renderer with a material holding the colour or texture property; returns the material.</summary>
		static Material Renderer(GameObject go, string property)
		{
			var m = new Material(Shader.Find("Particles/Additive")) { name = go.name };
			if (property == "_MainTex") m.SetTextureOffset(property, Vector2.zero);
			else m.SetColor(property, Color.white);
			go.AddComponent<MeshRenderer>().sharedMaterial = m;
			return m;
		}

		/// <summary>EffectManager's prefabs, one per EffectType.</summary>
		public static void FillManager(EffectManager m)
		{
			m.ShakeCamera = Build.Prefab("ShakeCamera", go => go.AddComponent<CameraShaker>());
			m.EffectHit = Prefab("EffectHit", null);
			m.SparkGround = Prefab("SparkGround", null);
			m.EnemyShotCircle = Prefab("EnemyShotCircle", null);
			m.EnemyBurstBlock = Prefab("EnemyBurstBlock", null);
			m.EnemyBurst = Prefab("EnemyBurst", go =>
				Build.Obj("Emitter", go.transform).AddComponent<EffectEmitter>().Prefab = m.EnemyBurstBlock);
			m.EffectEnemyABColorChanger = Build.Prefab("EffectEnemyABColorChanger", go => go.AddComponent<EffectEnemyABColorChanger>());
			m.EnemyCAttackShock = Prefab("EnemyCAttackShock", null);
			m.EnemyCLanding = Prefab("EnemyCLanding", null);
			m.EnemyCShotRing = Prefab("EnemyCShotRing", null);
			m.EnemyCSpeedAir = Prefab("EnemyCSpeedAir", null);
			m.DashGround = Prefab("DashGround", null);
			m.EvlevexFlush = Prefab("EvlevexFlush", go => Child(go, "Flush"));
			m.Smoke = Prefab("Smoke", null);
			m.SmokeAround = Prefab("SmokeAround", null);
			m.Scratch2R = Prefab("Scratch2R", null);
			m.NakanoFlush = Prefab("NakanoFlush", go => Child(go, "Flush"));
		}

		/// <summary>A particle effect that ends itself (AutoDestruct), with what fill adds.</summary>
		static GameObject Prefab(string name, System.Action<GameObject> fill)
		{
			return Build.Prefab(name, go => { Particles(go); go.AddComponent<AutoDestruct>(); if (fill != null) fill(go); });
		}

		public static GameObject Burst(string name) { return Prefab(name, null); }

		static void Child(GameObject go, string name) { Particles(Build.Obj(name, go.transform)); }

		static ParticleSystem Particles(GameObject go)
		{
			var ps = go.AddComponent<ParticleSystem>();
			ps.loop = false;
			ps.duration = 0.5f;
			ps.startLifetime = 0.5f;
			return ps;
		}

		/// <summary>A particle effect: a short, non-looping particle system at its root.</summary>
		static Object Make(string path)
		{
			var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			Particles(go).loop = Held.Contains(path.Substring("Effect/".Length));
			if (!Held.Contains(path.Substring("Effect/".Length))) go.AddComponent<AutoDestruct>();
			System.Action<GameObject> fill;
			if (Specials.TryGetValue(path.Substring("Effect/".Length), out fill)) fill(go);
			if (BossEffects.Specials.TryGetValue(path.Substring("Effect/".Length), out fill)) fill(go);
			return go;
		}
	}
}
