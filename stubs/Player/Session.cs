// The Player (stand-in for Unity's player): one run of the game. It registers the scenes and the
// Resources, loads a scene, runs frames of game time, delivers clicks as NGUI's camera and IMGUI would,
// and shows the screen as text: the scene and time, then every visible label.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Player
{
	public class Session
	{
		/// <summary>Every line written by Debug.Log, opened URLs and started sounds, in order.</summary>
		public readonly List<string> Output = new List<string>();
		public Action<string> Echo;
		GameObject mHovered;

		/// <summary>A new run; debug turns on the main scene's debug switches (the Player's --debug).</summary>
		public Session(int seed, string prefsPath, bool debug = false)
		{
			Engine.Reset(seed, typeof(GlobalParam).Assembly, typeof(UIWidget).Assembly);
			Engine.Output = line => { Output.Add(line); if (Echo != null) Echo(line); };
			Engine.PlayerPrefsPath = prefsPath;
			Effects.Register();
			Sounds.Register();
			TitleScene.Register();
			MainScene.Register();
			MainScene.DebugSwitches = debug;
			ToolsScene.Register();
		}

		public void Start(string scene) { Engine.LoadScene(scene); }
		public void Wait(float seconds) { Engine.Run(seconds); }
		public void Key() { Engine.PressAnyKey(); Engine.Frame(); }
		public void RightClick() { Engine.PressMouse(1, Input.mousePosition); Engine.Frame(); }

		/// <summary>Hovers and clicks the button whose visible label starts with the text (the NGUI object with the
		/// collider at or above the label), or else the IMGUI button or toggle with that caption, or else the button
		/// whose label holds the text (the touch point put on it), or else presses the left mouse button over the
		/// object of that name with a box collider, as the main camera sees it. False if there is none.</summary>
		public bool Click(string text)
		{
			GameObject button = FindButton(text, false);
			if (button == null && HasCaption(text))
			{
				Engine.ClickGUI(text);
				Engine.Frame();
				return true;
			}
			if (button == null) button = FindButton(text, true);
			if (button != null)
			{
				HoverOn(button);
				Engine.Frame();
				button.SendMessage("OnClick");
				Engine.Frame();
				return true;
			}
			GameObject target = GameObject.Find(text);
			if (target == null || target.GetComponent<BoxCollider>() == null || Camera.main == null) return false;
			Engine.PressMouse(0, Camera.main.WorldToScreenPoint(target.transform.position));
			Engine.Frame();
			return true;
		}

		public bool Hover(string text)
		{
			GameObject button = FindButton(text, false);
			if (button == null) return false;
			HoverOn(button);
			Engine.Frame();
			return true;
		}

		/// <summary>Moves the volume slider (the first active UISlider).</summary>
		public bool Slide(float value)
		{
			foreach (GameObject go in Engine.LiveObjects())
			{
				var slider = go.GetComponent<UISlider>();
				if (slider == null || !go.activeInHierarchy) continue;
				slider.value = value;
				Engine.Frame();
				return true;
			}
			return false;
		}

		void HoverOn(GameObject button)
		{
			if (mHovered != null && mHovered != button) mHovered.SendMessage("OnHover", false);
			mHovered = button;
			button.SendMessage("OnHover", true);
		}

		static bool HasCaption(string text)
		{
			foreach (string c in Engine.GUICaptions) if (c != null && c.StartsWith(text)) return true;
			return false;
		}

		GameObject FindButton(string text, bool inside)
		{
			foreach (UILabel label in VisibleLabels())
			{
				string plain = Strip(label.text);
				int at = inside ? plain.IndexOf(text) : plain.StartsWith(text) ? 0 : -1;
				if (at < 0) continue;
				for (Transform t = label.transform; t != null; t = t.parent)
				{
					var col = t.GetComponent<Collider>();
					if (col == null || !col.enabled) continue;
					Touch(label, plain.Substring(0, at));
					return t.gameObject;
				}
			}
			return null;
		}

		/// <summary>Puts NGUI's touch point on the label's text that follows the given text, in the label's local
		/// layout (rows of the font size downwards, cells as NGUIText measures them; UILabel.GetUrlAtPosition).</summary>
		static void Touch(UILabel label, string before)
		{
			int row = before.Split('\n').Length - 1;
			label.UpdateNGUIText();
			float x = NGUIText.CalculatePrintedSize(before.Substring(before.LastIndexOf('\n') + 1)).x;
			UICamera.lastTouchPosition = new Vector2(x + 1, -(row + 0.5f) * label.fontSize);
		}

		/// <summary>Active, enabled labels with text, not scaled to nothing, whose colour and panels are not fully transparent.</summary>
		public static List<UILabel> VisibleLabels()
		{
			var list = new List<UILabel>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				var label = go.GetComponent<UILabel>();
				if (label == null || !label.enabled || !go.activeInHierarchy || Strip(label.text).Trim().Length == 0) continue;
				float alpha = label.color.a;
				Vector3 scale = go.transform.lossyScale;
				if (Mathf.Abs(scale.x) < 0.01f || Mathf.Abs(scale.y) < 0.01f) continue;
				for (Transform t = go.transform; t != null; t = t.parent)
				{
					var panel = t.GetComponent<UIPanel>();
					if (panel != null) alpha *= panel.alpha;
				}
				if (alpha > 0.01f) list.Add(label);
			}
			return list;
		}

		/// <summary>The text without NGUI's colour and style codes.</summary>
		public static string Strip(string text)
		{
			return Regex.Replace(text ?? string.Empty, @"\[([0-9A-Fa-f]{6}|-|/?[bius]|/?sub|/?sup|url=[^\]]*|/url)\]", "");
		}

		/// <summary>The visible labels' texts, one per line break.</summary>
		public List<string> Labels()
		{
			var lines = new List<string>();
			foreach (UILabel label in VisibleLabels())
				foreach (string line in Strip(label.text).Split('\n')) if (line.Trim().Length > 0) lines.Add(line);
			return lines;
		}

		public string Screen()
		{
			var lines = new List<string> { string.Format("== {0} {1:0.00}s ==", Engine.SceneName, Time.time) };
			foreach (string l in Labels()) lines.Add("  " + l);
			foreach (string c in Engine.GUICaptions) if (!string.IsNullOrEmpty(c)) lines.Add("  [gui] " + c);
			return string.Join("\n", lines);
		}

		/// <summary>Runs one command line; false for quit.</summary>
		public bool Command(string line, Action<string> print)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2);
			string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
			float f;
			switch (parts[0])
			{
				case "": return true;
				case "quit": return false;
				case "show": break;
				case "wait": Wait(float.TryParse(arg, out f) ? f : 1f); break;
				case "key": Key(); break;
				case "rclick": RightClick(); break;
				case "click": if (!Click(arg)) print("no button: " + arg); break;
				case "hover": if (!Hover(arg)) print("no button: " + arg); break;
				case "slide": if (!float.TryParse(arg, out f) || !Slide(f)) print("no slider"); break;
				default: print("unknown command: " + parts[0]); return true;
			}
			print(Screen());
			return true;
		}
	}
}
