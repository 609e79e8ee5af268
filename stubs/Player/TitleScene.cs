// The Player (stand-in for Unity's player): the scene "title", and the UI prefabs under Resources
// that the menus and dialogs load (Menu/Parts/*, Dialog/Complex/*). Built in code in place of the
// scene and prefab files, with only the objects, components and inspector values the scripts use.
using UnityEngine;

namespace Player
{
	static class TitleScene
	{
		public static void Register()
		{
			Engine.RegisterScene("title", Build);
			Engine.RegisterResource("Menu/Parts/Panel", p => Player.Build.Prefab("Panel", go => go.AddComponent<UIPanel>()));
			Engine.RegisterResource("Menu/Parts/BG", p => Player.Build.Prefab("BG", go => go.AddComponent<UISprite>()));
			Engine.RegisterResource("Menu/Parts/Item", p => Player.Build.Prefab("Item", go =>
			{
				go.AddComponent<OnClickSender>();
				go.AddComponent<BoxCollider>().size = new Vector3(256, 52, 1);
				Player.Build.Label(go.transform, "Label", string.Empty);
			}));
			Engine.RegisterResource("Dialog/Complex/HowTo", p => Dialog("HowTo"));
			Engine.RegisterResource("Dialog/Complex/Info", p => Dialog("Info"));
		}

		/// <summary>A dialog: the frame sprite and, in a content panel, the text.</summary>
		static Object Dialog(string name)
		{
			return Player.Build.Prefab(name, go =>
			{
				var dlg = go.AddComponent<global::Dialog>();
				dlg.Curve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
				dlg.OpenTime = 0.25f;
				dlg.CloseTime = 0.25f;
				dlg.TextFadeInTime = 0.25f;
				dlg.Margin = new Vector2(24, 24);
				Player.Build.Obj("Frame", go.transform).AddComponent<UISprite>();
				var content = Player.Build.Obj("Content", go.transform).AddComponent<UIPanel>();
				Player.Build.Label(content.transform, "Text", string.Empty);
			});
		}

		static void Build()
		{
			Player.Build.Obj("GlobalParam").AddComponent<GlobalParam>();

			var camera = Player.Build.Obj("Main Camera", null, 0, 1, -10);
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<Animator>();

			var ui = Player.Build.Obj("UI Root");
			ui.tag = "UIRoot";
			ui.AddComponent<UIRoot>();
			ui.AddComponent<UIMenu>();
			var fade = Player.Build.Obj("FadeMask", ui.transform);
			fade.AddComponent<UITexture>().color = Color.black;
			fade.AddComponent<FadeMask>();
			var volume = Player.Build.Obj("Volume", ui.transform, 480, -320);
			volume.AddComponent<UISlider>();
			volume.AddComponent<VolumeSlider>();

			// 凛: ActionStartJump を持つ
			var jump = Player.Build.Prefab("ActionStartJump", go => go.AddComponent<ActionStartJump>().AnimName = new AnimationClip("StartJump", 8f));
			var rin = Player.Build.Obj("Rin");
			Player.Build.Anim(rin, "StartJump", 8f);
			Player.Build.Path(rin.transform, "Armature/base/hips/spine/ribs/neck/head").localPosition = new Vector3(0, 1.4f, 0);
			rin.AddComponent<ActionSequencer>().ActionData = new IActionBase[] { jump.GetComponent<ActionStartJump>() };

			var title = Player.Build.Obj("Title");
			title.AddComponent<AudioSource>();
			title.AddComponent<CommandUITitle>();
			var seq = title.AddComponent<SeqTitle>();
			seq.MainCam = camera.GetComponent<Camera>();
			seq.Actor = rin.GetComponent<ActionSequencer>();
			seq.ToBattleFadeTime = 3.0f;
			seq.ToBattleEndTime = 3.5f;
		}
	}
}
