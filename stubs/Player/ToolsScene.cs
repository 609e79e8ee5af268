// The Player (stand-in for Unity's player): the scene "tools", built in code, holding the game's development
// tools (ActionSeqTester, AnimTest, EffectTester, LightViewer, ForceManager with ForceSender2 and ForceSender,
// KemuriWindow with ButtonTracer, MaterialChecker, ClickURL), each wired as its fields say, with only the
// objects and inspector values their scripts use. The field faces along +x, as in the main scene.
using UnityEngine;

namespace Player
{
	static class ToolsScene
	{
		public static void Register() { Engine.RegisterScene("tools", Build); }

		static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
		{
			return Player.Build.Obj(name, parent, x, y, z);
		}

		/// <summary>A model: a box with a collider and a renderer whose material uses the shader.</summary>
		static GameObject Model(string name, string shader, Vector3 position, Vector3 size)
		{
			var go = Obj(name, null, position.x, position.y, position.z);
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find(shader)) { name = name };
			go.AddComponent<BoxCollider>().size = size;
			return go;
		}

		static void Build()
		{
			// 行動が揺らすカメラ
			var rig = Obj("CameraRig").AddComponent<CameraManager>();
			rig.ShakeTimes = new[] { 0.1f, 0.2f, 0.4f, 0.8f };
			rig.ShakeRateUD = 0.2f;
			rig.ShakeRateRandom = 0.2f;
			var camera = Obj("Main Camera", rig.transform, 0, 2, -10);
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<MouseOrbit>().distance = 10;

			// ActionSeqTester: 凛 が敵に向けて行動を演じる（行動が使うエフェクト）
			Effects.FillManager(Obj("EffectManager").AddComponent<EffectManager>());
			var rin = (GameObject)Object.Instantiate(Battlers.Rin(), new Vector3(-3, 0, 0), Quaternion.LookRotation(Vector3.right));
			var enemy = (GameObject)Object.Instantiate(Battlers.EnemyA(), new Vector3(3, 0, 0), Quaternion.LookRotation(-Vector3.right));
			var tester = Obj("ActionSeqTester").AddComponent<ActionSeqTester>();
			tester.TestMode = true;
			tester.LookTargetInReady = true;
			tester.TestTarget = rin.transform;
			tester.TestAttackTarget = new[] { enemy.transform };

			// AnimTest: 敵のモデルのクリップ
			Obj("AnimTest").AddComponent<AnimTest>().Target = enemy.transform;

			// EffectTester
			var effects = Obj("EffectTester", null, 0, 0, 4).AddComponent<EffectTester>();
			effects.Prefabs = new[] {
				Resources.Load<GameObject>("Effect/Common/Hit/Hit"),
				Resources.Load<GameObject>("Effect/Common/Smoke"),
				Resources.Load<GameObject>("Effect/Rin/KemuriSpread"),
			};
			effects.LaunchSet = 1;
			effects.PositionRandom = true;
			effects.PositionRange = 1;

			// LightViewer と MaterialChecker
			Model("Floor", "Diffuse", new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
			Model("CheckModel", "Toon", new Vector3(0, 1, 2), Vector3.one).AddComponent<MaterialChecker>();
			var viewer = Obj("LightViewer");
			viewer.AddComponent<LightViewer>();
			Obj("LightCamera", viewer.transform).AddComponent<Camera>();

			// ForceManager: ForceSender タグの ForceSender2 と ForceSender
			Obj("ForceManager").AddComponent<ForceManager>();
			for (int i = 0; i < 2; i++)
			{
				var seal = Obj("Seal" + (i + 1), null, -2 + 4 * i, 3, 6);
				seal.tag = "ForceSender";
				var fs2 = seal.AddComponent<ForceSender2>();
				fs2.TimeRandomAdd = 0.05f;
				fs2.FreqTimeRandomAdd = 0.05f;
				var hop = Obj("Hop", seal.transform).AddComponent<Spring>();
				var paper = Obj("Paper", hop.transform);
				Player.Build.Anim(paper, "Flutter", 1f)["Flutter"].wrapMode = WrapMode.Loop;
				paper.AddComponent<LateUpdater>();
				Obj("Weight", seal.transform, 0, -1).AddComponent<Rigidbody>().useGravity = false;
			}
			var wind = Obj("Wind", null, 0, 3, 8).AddComponent<ForceSender>();
			for (int i = 0; i < 2; i++)
			{
				var leaf = Obj("Leaf" + (i + 1), wind.transform, -1 + 2 * i).AddComponent<Rigidbody>();
				leaf.useGravity = false;
				leaf.mass = 10;
			}

			// KemuriWindow と ButtonTracer
			var screen = Obj("TracerCamera", null, 0, 0, -20).AddComponent<Camera>();
			screen.orthographic = true;
			screen.targetTexture = new RenderTexture { width = Screen.width, height = Screen.height };
			var tracer = Obj("ButtonTracer", screen.transform, 0, 0, 1).AddComponent<ButtonTracer>();
			tracer.ScreenCamera = screen;
			tracer.Child = Obj("Trail1", tracer.transform).AddComponent<TrailRenderer>().transform;
			tracer.Child2 = Obj("Trail2", tracer.transform).AddComponent<TrailRenderer>().transform;
			var window = Obj("KemuriWindow").AddComponent<KemuriWindow>();
			window.Skin = new GUISkin();
			window.EffectTexture = new Texture { name = "KemuriEffect" };
			window.ScaledPos = new Vector2(0.1f, 0.1f);
			window.ScaledButtonSize = new Vector2(0.2f, 0.05f);
			window.ScaledOffsetY = 0.01f;
			window.AnimSpeed = 2;
			window.State = KemuriWindow.StateType.Open;
			window.Tracer = tracer;

			// ClickURL: NGUI のリンク
			var link = Player.Build.Label(null, "Link", "Music: [url=http://music-site.example/]MusMus[/url]", -400, -300);
			link.gameObject.AddComponent<BoxCollider>().size = new Vector3(300, 20, 1);
			link.gameObject.AddComponent<ClickURL>();
		}
	}
}
