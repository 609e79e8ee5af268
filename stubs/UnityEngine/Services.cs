// Stand-in for the Unity engine (UnityEngine): Debug, Application, PlayerPrefs, Input, Screen, IMGUI
// (GUI, GUILayout), Gizmos, WWW and the attributes. Only the members the game's scripts call.
// Input and IMGUI clicks are given by the host for one frame (Engine.PressAnyKey, PressMouse, ClickGUI);
// nothing is drawn, but the captions drawn in a frame are kept for the host to show.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Input, screen and GUI state come from fixed values and the host rather than a device, so
	/// several members report less than Unity does.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message) { Engine.Output("[log] " + message); }
		public static void LogWarning(object message) { Engine.Output("[warning] " + message); }
		public static void LogError(object message) { Engine.Output("[error] " + message); }
	}

	public enum SystemLanguage { English = 10, Japanese = 22, Unknown = 42 }

	public static class Application
	{
		/// <summary>From the machine's UI culture.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				// Only English and Japanese are told apart; every other UI language gives Unknown,
				// whereas Unity names many more languages.
				string lang = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				return lang == "en" ? SystemLanguage.English : lang == "ja" ? SystemLanguage.Japanese : SystemLanguage.Unknown;
			}
		}
		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.sPendingScene = name; }
		/// <summary>Hands the URL to the host, which prints it.</summary>
		public static void OpenURL(string url) { Engine.Output("[url] " + url); }
	}

	/// <summary>Integers kept in a text file (Engine.PlayerPrefsPath), one "key=value" a line.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> Read()
		{
			var d = new Dictionary<string, string>();
			if (File.Exists(Engine.PlayerPrefsPath))
				foreach (string line in File.ReadAllLines(Engine.PlayerPrefsPath))
				{
					int i = line.IndexOf('=');
					if (i > 0) d[line.Substring(0, i)] = line.Substring(i + 1);
				}
			return d;
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v; int n;
			return Read().TryGetValue(key, out v) && int.TryParse(v, out n) ? n : defaultValue;
		}
		public static void SetInt(string key, int value)
		{
			var d = Read();
			d[key] = value.ToString();
			var lines = new List<string>();
			foreach (var kv in d) lines.Add(kv.Key + "=" + kv.Value);
			// Each SetInt rewrites the whole file at once, while Unity keeps changes in memory
			// until PlayerPrefs.Save or quit.
			File.WriteAllLines(Engine.PlayerPrefsPath, lines);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed sizes, unlike Unity, which reports the actual screen or window.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 800; } }
	}

	public static class Input
	{
		internal static bool sAnyKeyDown;
		internal static readonly bool[] sMouseDown = new bool[3];
		public static Vector3 mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		public static bool anyKeyDown { get { return sAnyKeyDown; } }
		public static bool GetMouseButtonDown(int button) { return sMouseDown[button]; }
		/// <summary>
		/// This gives the same value as GetMouseButtonDown: true only in the frame the host
		/// presses, not on every frame the button is held as in Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return sMouseDown[button]; }
		internal static void Clear() { sAnyKeyDown = false; Array.Clear(sMouseDown, 0, 3); }
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, Layout = 8, Repaint = 7 }

	public class Event
	{
		public EventType type = EventType.Repaint;
		public static Event current { get; internal set; }
	}

	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	[Serializable]
	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin
	{
		public GUIStyle button = new GUIStyle();
	}

	public class GUIContent
	{
		public string text, tooltip;
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}

	public sealed class GUILayoutOption { }

	/// <summary>Immediate-mode GUI: a control "is clicked" when its caption is the one the host clicks this frame.</summary>
	public static class GUI
	{
		internal static string sClick;
		internal static List<string> sDrawn = new List<string>(), sLastDrawn = new List<string>();
		public static bool enabled = true;
		public static string tooltip = string.Empty;

		internal static void Clear() { sClick = null; sDrawn.Clear(); sLastDrawn.Clear(); enabled = true; tooltip = string.Empty; }
		internal static void BeginFrame() { Event.current = new Event(); sDrawn = new List<string>(); }
		internal static void EndFrame() { sLastDrawn = sDrawn; sClick = null; }

		internal static bool Control(string caption)
		{
			sDrawn.Add(caption);
			if (!enabled || sClick == null || caption == null || !caption.StartsWith(sClick)) return false;
			sClick = null;
			return true;
		}

		public static bool Button(Rect r, string text) { return Control(text); }
		public static bool Button(Rect r, GUIContent content, GUIStyle style)
		{
			bool hit = Control(content.text);
			if (hit) tooltip = content.tooltip;
			return hit;
		}
		public static void Label(Rect r, string text) { sDrawn.Add(text); }
		public static void Label(Rect r, string text, GUIStyle style) { sDrawn.Add(text); }
		/// <summary>
		/// Returns the text unchanged, since no typing reaches it; Unity returns the edited string.
		/// </summary>
		public static string TextField(Rect r, string text) { sDrawn.Add(text); return text; }
		public static void DrawTexture(Rect r, Texture t) { }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect r, string text, GUIStyle style) { }
		public static void EndArea() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.sDrawn.Add(text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return GUI.Control(text) ? !value : value;
		}
	}

	/// <summary>Editor drawing aids; nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawSphere(Vector3 c, float r) { }
		public static void DrawWireSphere(Vector3 c, float r) { }
		public static void DrawWireCube(Vector3 c, Vector3 s) { }
	}

	public class WWW
	{
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
