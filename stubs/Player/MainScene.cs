// The Player (stand-in for Unity's player): the scene "main", built in code in place of the scene file,
// with only the objects, components and inspector values that the scripts use (sequence timings short
// and plausible). The battle field faces along +x: the party on the left, the enemies on the right.
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Builds the battle scene in code when the engine loads "main", which Register maps to Build;
	/// because Build copies DebugSwitches into the components' debug flags as its last step, the
	/// value set before the scene loads is the one used. Build goes in order: global parameters,
	/// party and enemy positions facing each other along x, the camera rig, background scrolling,
	/// bridge and fog, effects, UI windows, then the battle and game sequencers, whose fields
	/// receive objects made earlier. Window gives each window "Open" and "Close" clips of 0.3 s,
	/// scaling local y from 0 to 1 and from 1 to 0. Scale skips clips a window lacks, so a window
	/// built with only "Open" at 1 s gets no close curve.
	/// </summary>
	static class MainScene
	{
		public static void Register() { Engine.RegisterScene("main", Build); }

		/// <summary>The debug switches among the inspector values (the Player's --debug); off by default.</summary>
		public static bool DebugSwitches;

		static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
		{
			return Player.Build.Obj(name, parent, x, y, z);
		}

		/// <summary>A UI window that opens (its height scales from 0 to 1) and closes (from 1 to 0) by animation.</summary>
		static GameObject Window(string name, Transform parent, float x, float y, params object[] clips)
		{
			var go = Obj(name, parent, x, y);
			var anim = Player.Build.Anim(go, clips.Length > 0 ? clips : new object[] { "Open", 0.3f, "Close", 0.3f });
			Scale(anim, "Open", 0, 1);
			Scale(anim, "Close", 1, 0);
			return go;
		}

		static void Scale(Animation anim, string clip, float from, float to)
		{
			AnimationState s = anim[clip];
			if (s != null) s.clip.SetCurve("", typeof(Transform), "m_LocalScale.y", new AnimationCurve(new Keyframe(0, from), new Keyframe(s.length, to)));
		}

		static void Build()
		{
			Obj("GlobalParam").AddComponent<GlobalParam>();

			// 配置
			for (int i = 1; i <= 3; i++)
				Obj("PL" + i, null, i == 3 ? -5.5f : -3f, 0, 2.5f - 2f * i).transform.forward = Vector3.right;
			float[] enZ = { 1.5f, -1.5f, 0, 2f, -2f };
			for (int i = 1; i <= 5; i++)
				Obj("EN" + i, null, i <= 3 ? 3f : 5.5f, 0, enZ[i - 1]).transform.forward = -Vector3.right;

			// カメラ
			var rig = Obj("CameraRig", null, 0, 6, -14);
			var cm = rig.AddComponent<CameraManager>();
			var ortho = Obj("OrthoCamera", rig.transform);
			ortho.tag = "MainCamera";
			ortho.transform.forward = new Vector3(0, -0.35f, 1);
			var orthoCam = ortho.AddComponent<Camera>();
			orthoCam.orthographic = true;
			Player.Build.Anim(ortho, "Begining", 3f, "ToBattle", 1f);
			var persp = Obj("PerspectiveCamera", rig.transform);
			persp.tag = "MainCamera";
			persp.transform.forward = new Vector3(0, -0.35f, 1);
			persp.AddComponent<Camera>();
			persp.AddComponent<MotionBlur>().enabled = false;
			persp.SetActive(false);
			var effectCam = Obj("EffectCamera", rig.transform);
			effectCam.AddComponent<Camera>();
			effectCam.AddComponent<CameraCopy>();
			cm.OrthoCamera = orthoCam;
			cm.PerspectiveCamera = persp.GetComponent<Camera>();
			cm.EffectCamera = effectCam.GetComponent<Camera>();
			cm.AnimNames = new[] { "Begining", "ToBattle" };
			cm.ShakeTimes = new[] { 0.1f, 0.2f, 0.4f, 0.8f };
			cm.ShakeRateUD = 0.2f;
			cm.ShakeRateRandom = 0.2f;
			cm.MotionBlur = Player.Build.Prefab("MotionBlur", go => go.AddComponent<SB_CameraMotionBlur>().Curve =
				new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0)));

			// 背景
			var scroll = Obj("Scroll").AddComponent<ScrollManager>();
			scroll.Outer = Player.Build.Prefab("Outer", go => go.AddComponent<MeshRenderer>());
			scroll.Side = Player.Build.Prefab("Side", go => go.AddComponent<MeshRenderer>());
			scroll.GreenLight = new Material(Shader.Find("Particles/Additive")) { name = "GreenLight" };
			scroll.ColorFrom = new Color(0.1f, 0.3f, 0.1f, 0.5f);
			scroll.ColorTo = new Color(0.2f, 1f, 0.4f, 0.5f);
			scroll.Accel = 5;
			scroll.VelMax = 20;
			// 足元の流れ (AnimSpeeder が "Scroll" を回す)
			var floor = Obj("Floor", scroll.transform);
			floor.AddComponent<MeshRenderer>();
			var floorScroll = new AnimationClip("Scroll", 1f) { wrapMode = WrapMode.Loop };
			floorScroll.SetCurve("", typeof(Transform), "m_LocalPosition.z", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, -10)));
			floor.AddComponent<Animation>().AddClip(floorScroll, "Scroll");
			floor.AddComponent<AnimSpeeder>();
			var sign = Obj("Sign", null, 0, 3, 12).AddComponent<SignMover>();
			sign.Target = Obj("Board", sign.transform).transform;
			sign.Target.gameObject.AddComponent<MeshRenderer>();
			sign.RangeY = 0.3f;
			sign.TimeCycle = 2f;
			// 橋: 板をまとめた一枚 (MeshConbine) と、崩れた後の破片
			var bridge = Obj("Bridge").AddComponent<BridgeManager>();
			bridge.NormalObject = Obj("BridgeNormal", bridge.transform);
			bridge.NormalObject.AddComponent<MeshFilter>();
			bridge.NormalMeshes = new[] { bridge.NormalObject.AddComponent<MeshRenderer>() };
			for (int i = 0; i < 4; i++)
				Effects.Quad(Obj("Plank" + i, bridge.NormalObject.transform, 0, 0, -6 + 4 * i)).AddComponent<MeshRenderer>();
			bridge.NormalObject.AddComponent<MeshConbine>();
			bridge.BrokenMeshes = new MeshRenderer[2];
			for (int i = 0; i < 2; i++)
			{
				bridge.BrokenMeshes[i] = Effects.Quad(Obj("BridgeBroken" + i, bridge.transform, 0, -1 - i, -4 + 8 * i)).AddComponent<MeshRenderer>();
				bridge.BrokenMeshes[i].enabled = false;
			}
			var fog = Obj("Fog").AddComponent<FogManager>();
			fog.Fogs = new[] { Obj("FogPlane", fog.transform) };
			Obj("ColorManager").AddComponent<ColorManager>();

			var effects = Obj("EffectManager").AddComponent<EffectManager>();
			Effects.FillManager(effects);

			// UI
			var ui = Obj("UI Root");
			ui.tag = "UIRoot";
			ui.AddComponent<UIRoot>();
			ui.AddComponent<UIMenu>();
			var templates = Obj("Templates", ui.transform);
			templates.SetActive(false);

			var statuses = new GameObject[3];
			var managers = new StatusManager[3];
			for (int i = 0; i < 3; i++)
			{
				statuses[i] = Window("Status" + (i + 1), ui.transform, -560 + 200 * i, -340);
				managers[i] = Status(statuses[i]);
			}

			var progressBar = Window("ProgressBar", ui.transform, 560, 0);
			var progressRoot = Obj("Icons", progressBar.transform);
			var barTop = Obj("BarTop", progressBar.transform, 560, 200);
			var command = Obj("Command", progressBar.transform, 560, -100);
			var action = Obj("Action", progressBar.transform, 560, -200);
			var icon = Obj("ProgressIcon", templates.transform);
			icon.AddComponent<UIPanel>();
			var pi = icon.AddComponent<ProgressIcon>();
			pi.BarTopPos = barTop.transform;
			pi.CommandPos = command.transform;
			pi.ActionPos = action.transform;
			pi.IconTrans = Obj("Icon", icon.transform).transform;
			pi.IconSprite = pi.IconTrans.gameObject.AddComponent<UISprite>();
			pi.BarTrans = Obj("Bar", icon.transform).transform;
			pi.BarSprite = pi.BarTrans.gameObject.AddComponent<UISprite>();
			pi.EndTrans = Obj("End", icon.transform).transform;
			pi.EndSprite = pi.EndTrans.gameObject.AddComponent<UISprite>();

			CommandUI(ui.transform);
			RitsuLog(ui.transform);

			var fadeOver = Window("FadeMaskOver", ui.transform, 0, 0, "Open", 1f);
			fadeOver.AddComponent<UITexture>().color = new Color(0, 0, 0, 0.5f);
			var fade = Obj("FadeMask", ui.transform);
			fade.AddComponent<UITexture>().color = Color.black;
			fade.AddComponent<FadeMask>();

			// 戦闘
			var battle = Obj("Battle");
			var bs = battle.AddComponent<BattleSequencer>();
			bs.ProgressIconPrefab = icon;
			bs.ProgressUIRoot = progressRoot.transform;
			bs.Statuses = managers;
			bs.PrefabRin = Battlers.Rin();
			bs.PrefabRina = Battlers.Rina();
			bs.PrefabRitsu = Battlers.Ritsu();
			bs.PrefabEnemyA = Battlers.EnemyA();
			bs.PrefabEnemyB = Battlers.EnemyB();
			bs.PrefabEnemyLarge = Battlers.EnemyLarge();
			bs.PrefabEnemyBoss = Battlers.EnemyBoss();
			battle.AddComponent<BattlerEventSequencer>();
			battle.AddComponent<LogViewer>();
			var debug = battle.AddComponent<DebugBattle>();
			debug.Area = new Rect(0, 0, 0.3f, 0.9f);

			// 進行
			var game = Obj("Game");
			var gs = game.AddComponent<GameSequencer>();

			gs.Begining = game.AddComponent<CSeqBegining>();
			gs.Begining.RinEntryTime = 0.5f;
			gs.Begining.RinaEntryTime = 1.0f;
			gs.Begining.RitsuEntryTime = 1.5f;
			gs.Begining.ShakeTime = 2f;
			gs.Begining.ScrollBeginTime = 2f;
			gs.Begining.RitsuLogShotTime = 3.7f;
			gs.Begining.RitsuLogBeginTime = 4f;
			gs.Begining.EndTime = 5f;
			gs.Begining.Statuses = statuses;
			gs.Begining.ProgressBar = progressBar;

			gs.Map = game.AddComponent<CSeqMap>();
			gs.Map.BattleCamera = orthoCam;
			gs.Map.EnemyFindTime = 0.5f;
			gs.Map.CameraMoveTime = 0.5f;
			gs.Map.StatusTimes = new[] { 0.5f, 0.7f, 0.9f };
			gs.Map.ReadyTimes = new[] { 0.5f, 0.7f, 0.9f };
			gs.Map.Statuses = statuses;
			gs.Map.EnemyEntryTime = 1f;
			gs.Map.EnemyEntryTimeOffset = 0.3f;
			gs.Map.ProgressBarTime = 1.5f;
			gs.Map.ProgressBar = progressBar;
			gs.Map.ProgressBarIconOffset = 0.2f;
			gs.Map.BgmStartTime = 0.5f;
			gs.Map.EndTime = 3.5f;
			gs.Map.BossStartTime = 5f;
			gs.Map.BossEndTime = 8f;

			gs.Win = game.AddComponent<CSeqBattleResultWin>();
			gs.Win.MessageTime = 0.2f;
			gs.Win.ProgressResetTime = 0.5f;
			gs.Win.ProgressResetTimeOffset = 0.2f;
			gs.Win.LevelUpTime = 1.5f;
			gs.Win.EndTime = 3f;

			gs.Lose = game.AddComponent<CSeqBattleResultLose>();
			gs.Lose.FadeMaskOver = fadeOver;

			gs.Ending = game.AddComponent<CSeqEnding>();
			gs.Ending.Statuses = statuses;
			gs.Ending.ProgressBar = progressBar;
			gs.Ending.MessageTime = 5.5f;
			gs.Ending.LightTime = 9f;
			gs.Ending.FadeOutTime = 10f;
			gs.Ending.FadeOutMSec = 1f;
			gs.Ending.EndTime = 11.5f;

			gs.ClearResult = ClearResult(game, ui.transform);
			gs.Thanks = Thanks(game, ui.transform, new[] { statuses[0], statuses[1], statuses[2], progressBar });

			// デバッグ
			gs.dDebug = debug.Visible = battle.GetComponent<LogViewer>().Visible = DebugSwitches;
			cm.dDebug = fade.GetComponent<FadeMask>().dDebug = ui.GetComponentInChildren<global::RitsuLog>().dDebug = DebugSwitches;
			foreach (StatusManager sm in managers) sm.dDebug = DebugSwitches;
			foreach (BossDamageSmoke smoke in bs.PrefabEnemyBoss.GetComponentsInChildren<BossDamageSmoke>(true)) smoke.dDebug = DebugSwitches;
		}

		static StatusManager Status(GameObject window)
		{
			var sm = window.AddComponent<StatusManager>();
			Player.Build.Label(window.transform, "LV num", string.Empty, -60, 20);
			sm.TransHP = Obj("HP", window.transform, 0, 20).transform;
			sm.TransKP = Obj("KP", window.transform, 0, -10).transform;
			sm.OffsetHP = sm.OffsetKP = 20;
			sm.MaxWHP = sm.MaxWKP = 140;
			sm.AnimSpeed = 4;
			sm.LightColorActive = Color.white;
			sm.LightColorDeactive = Color.gray;
			// 枠は NGUI より手前に描く
			var frame = Obj("Frame", window.transform);
			var frameMat = new Material(Shader.Find("Unlit/Transparent")) { name = "Frame" };
			frame.AddComponent<MeshRenderer>().sharedMaterial = frameMat;
			for (int i = 0; i < 2; i++) Obj("Edge" + i, frame.transform, -90 + 180 * i, 0).AddComponent<MeshRenderer>().sharedMaterial = frameMat;
			frame.AddComponent<RenderFrontThanNGUI>();
			sm.WindowObjects = new[] { frame };
			sm.PrefabHP = Player.Build.Prefab("HP", go =>
			{
				var hp = go.AddComponent<HPIcon>();
				hp.UINormal = Obj("Normal", go.transform).AddComponent<UISprite>();
				hp.UILight = Obj("Light", go.transform).AddComponent<UISprite>();
			});
			sm.PrefabKP = Player.Build.Prefab("KP", go =>
			{
				var kp = go.AddComponent<KPIcon>();
				kp.UINormal = Obj("Normal", go.transform).AddComponent<UISprite>();
				kp.UILight = Obj("Light", go.transform).AddComponent<UISprite>();
			});
			return sm;
		}

		static void CommandUI(Transform ui)
		{
			var root = Window("CommandUI", ui, -200, 0);
			var cui = root.AddComponent<global::CommandUI>();
			cui.TitleLabel = Player.Build.Label(root.transform, "Title", string.Empty, 0, 40);
			cui.BGTrans = Obj("BG", root.transform).transform;
			cui.BGTrans.gameObject.AddComponent<UISprite>();
			cui.Labels = new UILabel[5];
			for (int i = 0; i < cui.Labels.Length; i++)
			{
				var button = Obj("Row" + i, root.transform, 0, -(i * 52f + 26f));
				button.AddComponent<BoxCollider>().size = new Vector3(256, 52, 1);
				button.AddComponent<UIButtonColor>();
				var sender = button.AddComponent<OnHoverSender>();
				sender.Parent = cui;
				sender.Index = i;
				cui.Labels[i] = Player.Build.Label(button.transform, "Label", string.Empty);
			}
			cui.CrossLinePos = Obj("CrossLine", root.transform).AddComponent<TweenPosition>();
			cui.CrossLinePos.duration = 0.2f;
			cui.CrossLine = Obj("GUICrossLine", root.transform).AddComponent<GUICrossLine>();
			cui.CrossLine.Tex = Player.Build.Prefab("CrossLineTex", go => go.AddComponent<GUITexture>()).GetComponent<GUITexture>();
			cui.DecideEffect = Player.Build.Prefab("DecideEffect", go =>
			{
				var ribbon = go.AddComponent<GUIDecideRibbon>();
				ribbon.Tex = go.AddComponent<GUITexture>();
				ribbon.StartColor = Color.white;
				ribbon.EndColor = new Color(1, 1, 1, 0);
			});
			cui.TargetCursor = Obj("TargetCursor", ui).AddComponent<EffectTargetCursor>();
			cui.TargetCursor.gameObject.AddComponent<UISprite>();
			cui.HelpBar = Window("HelpBar", ui, 0, 340);
			cui.HelpText = Player.Build.Label(cui.HelpBar.transform, "Help", string.Empty);
		}

		static void RitsuLog(Transform ui)
		{
			var root = Window("RitsuLog", ui, 300, 300);
			root.AddComponent<UIPanel>();
			var log = root.AddComponent<global::RitsuLog>();
			log.ColorBase = new Color(0.86f, 0.94f, 0.86f);
			log.ColorPlayer = new Color(0.19f, 0.95f, 0.40f);
			log.ColorEnemy = new Color(0.94f, 0.31f, 0.31f);
			log.ColorCommand = new Color(0.86f, 0.62f, 0.22f);
			log.ColorWarning = new Color(0.95f, 0.85f, 0.20f);
			log.LinePrefab = Player.Build.Prefab("Line", go =>
			{
				go.AddComponent<UILabel>();
				go.AddComponent<RitsuLogLine>().Wait = 0.05f;
			});
			log.WindowTrans = Obj("Window", root.transform).transform;
			log.WindowTrans.gameObject.AddComponent<UISprite>();
			log.LineIntervalY = 24;
		}

		static CSeqClearResult ClearResult(GameObject game, Transform ui)
		{
			var cr = game.AddComponent<CSeqClearResult>();
			cr.FadeMaskGameClear = Window("FadeMaskGameClear", ui, 0, 0, "Open", 1f);
			cr.FadeMaskGameClear.AddComponent<UITexture>().color = new Color(1, 1, 1, 0.5f);
			cr.FadeMaskGameClear.SetActive(false);
			cr.GameClearMessage = Window("GameClearMessage", ui, 0, 100, "MessageShow", 1f);
			Scale(cr.GameClearMessage.animation, "MessageShow", 0, 1);
			cr.GameClearMessage.SetActive(false);
			cr.TextTitle = Player.Build.Label(cr.GameClearMessage.transform, "ClearTitle", string.Empty, 0, 100);
			cr.FaceIconRoot = Obj("FaceIcons", cr.GameClearMessage.transform);
			var rina = Obj("Rina", cr.FaceIconRoot.transform);
			for (int i = 1; i <= 7; i++)
				Obj("Rina" + i, rina.transform, -300 + 60 * i, 0).AddComponent<UISprite>().color = Color.gray;
			rina.SetActive(false);
			Obj("Ritsu", cr.FaceIconRoot.transform, 240, 0).AddComponent<UISprite>().color = Color.gray;
			cr.TextTime = 1f;
			cr.IconTime = 1.5f;
			cr.MenuTime = 2.5f;
			cr.FadeOutTime = 1.5f;
			return cr;
		}

		static CSeqThanks Thanks(GameObject game, Transform ui, GameObject[] disActives)
		{
			var th = game.AddComponent<CSeqThanks>();
			th.DisActives = disActives;
			th.ThanksMessage = Window("ThanksMessage", ui, 0, 0, "Show", 1f);
			th.ThanksMessage.SetActive(false);
			th.ThanksText = Window("ThanksText", th.ThanksMessage.transform, 0, 0, "MoveText", 1f);
			th.ThanksLabel = Player.Build.Label(th.ThanksText.transform, "Thanks", string.Empty);
			th.SeeYouLabel = Player.Build.Label(th.ThanksMessage.transform, "SeeYou", "またね", 0, -100);
			th.SeeYouLabel.enabled = false;
			// 演出: 自ら消える UI の光
			System.Func<string, float, GameObject> Flash = (name, life) => Player.Build.Prefab(name, go =>
			{
				go.AddComponent<UISprite>();
				go.AddComponent<AutoDestructTimer>().LifeTime = life;
			});
			th.TextShowEffect = Flash("TextShowEffect", 0.5f);
			th.SecondShowEffectCircle = Flash("SecondShowEffectCircle", 1f);
			th.SecondShowEffectNakano = Flash("SecondShowEffectNakano", 1f);
			th.GraveEffect = Flash("GraveEffect", 1f);
			th.Graves = Obj("Graves", ui, 0, -200);
			for (int i = 0; i < 9; i++) Obj("Grave" + (i + 1), th.Graves.transform, -320 + 80 * i, 0).AddComponent<UISprite>();
			th.Graves.SetActive(false);
			th.BgType1 = Obj("BgType1", ui);
			th.BgType1.SetActive(false);
			th.BgType2 = Obj("BgType2", ui);
			th.BgType2.SetActive(false);
			th.TextTime = 1f;
			th.TextShowingTime = 2f;
			th.ThanksOutTime = 4f;
			th.SecondTextTime = 5f;
			th.FadeOutTime = 7f;
			th.FadeOutLength = 1f;
			th.EndTime = 8.5f;
			return th;
		}
	}
}
