// Stand-in for NGUI 3.x (Tasharen's UI library for Unity): the widgets, panel, tween, slider and helpers
// that the game's scripts call, with only those members. Nothing is drawn; widgets keep their values,
// a label lays its text out in fixed-size cells so that printed sizes and links under a point can be found.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIRect : MonoBehaviour { }

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public void SetDimensions(int w, int h) { width = w; height = h; }
	/// <summary>Left, bottom, right and top of the widget, centred on its position.</summary>
	public Vector4 drawingDimensions { get { return new Vector4(-width / 2f, -height / 2f, width / 2f, height / 2f); } }
}

public class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
	public string spriteName = string.Empty;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public int fontSize = 20;

	/// <summary>Readies NGUIText to measure this label's text.</summary>
	public void UpdateNGUIText() { NGUIText.fontSize = fontSize; }

	/// <summary>The [url=...] link under a point given in the label's local space (top-left origin, y down negative).</summary>
	public string GetUrlAtPosition(Vector2 localPos)
	{
		UpdateNGUIText();
		int line = (int)(-localPos.y / fontSize);
		string[] lines = text.Split('\n');
		if (line < 0 || line >= lines.Length || localPos.x < 0) return null;
		string link = null;
		float x = 0;
		foreach (Match m in Regex.Matches(lines[line], @"\[url=([^\]]*)\]|\[/url\]|\[[^\]]*\]|[^\[]|\["))
		{
			if (m.Groups[1].Success) { link = m.Groups[1].Value; continue; }
			if (m.Value == "[/url]") { link = null; continue; }
			if (m.Value.Length > 1) continue;
			x += NGUIText.CellWidth(m.Value[0]);
			if (localPos.x < x) return link;
		}
		return null;
	}
}

public class UIPanel : UIRect
{
	public float alpha = 1f;
	public int depth;
}

public class UIRoot : MonoBehaviour { }
public class UIFont : MonoBehaviour { }

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color disabledColor = Color.grey;
}

public class EventDelegate
{
	public delegate void Callback();
	Callback mCallback;
	public EventDelegate(Callback call) { mCallback = call; }
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		var d = new EventDelegate(callback);
		list.Add(d);
		return d;
	}
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.mCallback();
	}
}

public class UIProgressBar : UIWidgetContainer
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	/// <summary>Setting a new value calls onChange, with current set to this bar.</summary>
	public float value
	{
		get { return mValue; }
		set
		{
			value = Mathf.Clamp01(value);
			if (mValue == value) return;
			mValue = value;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}

public class UISlider : UIProgressBar { }

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	protected float mFactor;
	bool mPlaying;

	public void PlayForward() { mPlaying = true; enabled = true; }
	public void ResetToBeginning() { mFactor = 0; OnUpdate(0); }
	protected virtual void OnUpdate(float factor) { }

	void Update()
	{
		if (!mPlaying) return;
		mFactor = duration > 0 ? Mathf.Min(1, mFactor + Time.deltaTime / duration) : 1;
		OnUpdate(mFactor);
		if (mFactor >= 1) mPlaying = false;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public void SetStartToCurrentValue() { from = transform.localPosition; }
	protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class UICamera : MonoBehaviour
{
	/// <summary>Where the last touch or click happened; the host sets it when it clicks.</summary>
	public static Vector2 lastTouchPosition;
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	public static void SetActiveChildren(GameObject go, bool state)
	{
		foreach (Transform child in go.transform) child.gameObject.SetActive(state);
	}
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab);
		go.name = prefab.name;
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}

/// <summary>Text measuring in cells: half the font size for narrow characters, the whole size for wide ones.</summary>
public static class NGUIText
{
	public static int fontSize = 20;

	internal static float CellWidth(char c) { return c < 0x2000 ? fontSize * 0.5f : fontSize; }

	public static Vector2 CalculatePrintedSize(string text)
	{
		float w = 0, max = 0;
		int lines = 1;
		foreach (char c in Regex.Replace(text, @"\[[^\]]*\]", ""))
		{
			if (c == '\n') { lines++; max = Mathf.Max(max, w); w = 0; continue; }
			w += CellWidth(c);
		}
		return new Vector2(Mathf.Max(max, w), lines * fontSize);
	}
}
