/*
 * Moves one or two trail-rendering children around the border of a rectangle on a camera's render
 * texture, with Child2 half a lap ahead. Delta is the lap fraction, advanced by Speed per second,
 * and On and Off toggle the trails.
 */
using UnityEngine;

public class ButtonTracer : MonoBehaviour
{
	public Camera ScreenCamera;
	public Transform Child;
	public Transform Child2;
	public float Delta;

	/// <summary>
	/// Holds fractions of the target texture's width and height, which getPos multiplies out.
	/// </summary>
	public Rect ScaledTraceArea = new Rect(0, 0, 80, 40);
	public float Speed = 1.0f;

	void Start()
	{
		Off();
	}

	public void SetScaledRect(Rect iRect)
	{
		ScaledTraceArea = iRect;
	}

	public void On()
	{
		// Child2 is toggled only when Child is set.
		if (Child == null)
		{
			return;
		}
		Child.GetComponent<TrailRenderer>().enabled = true;
		if (Child2 == null)
		{
			return;
		}
		Child2.GetComponent<TrailRenderer>().enabled = true;
	}

	public void Off()
	{
		if (Child == null)
		{
			return;
		}
		Child.GetComponent<TrailRenderer>().enabled = false;
		if (Child2 == null)
		{
			return;
		}
		Child2.GetComponent<TrailRenderer>().enabled = false;
	}

	// Update is called once per frame
	void Update()
	{
		if (Child == null)
		{
			return;
		}
		if (ScreenCamera == null)
		{
			return;
		}

		Delta += Speed * Time.deltaTime;
		// Wraps the lap fraction into 0..1; for example, 1.3 becomes 0.3.
		while (Delta >= 1.0f)
		{
			Delta -= 1;
		}

		Vector2 vec = getPos(Delta);
		Vector3 pos = new Vector3(vec.x, vec.y, 0);
		Child.localPosition = pos;

		if (Child2 == null)
		{
			return;
		}
		float delta2 = Delta + 0.5f;
		if (delta2 >= 1.0f)
		{
			delta2 -= 1;
		}
		vec = getPos(delta2);
		pos = new Vector3(vec.x, vec.y, 0);
		Child2.localPosition = pos;
	}

	Vector2 getPos(float iDelta)
	{
		// Requires ScreenCamera to render into a target texture, whose size scales the trace area.
		Vector2 screenSize = new Vector2(ScreenCamera.targetTexture.width, ScreenCamera.targetTexture.height);

		var rect = new Rect();
		rect.x = ScaledTraceArea.x * screenSize.x;
		rect.width = ScaledTraceArea.width * screenSize.x;
		rect.y = ScaledTraceArea.y * screenSize.y;
		rect.height = ScaledTraceArea.height * screenSize.y;

		Vector3 screenHarf = new Vector3(ScreenCamera.targetTexture.width / 2.0f, ScreenCamera.targetTexture.height / 2.0f, 0);
		// baseVec is the world position of the rectangle's top-left corner, with screen y flipped
		// from the rect's top-down value.
		Vector3 screenHarfPos = ScreenCamera.ScreenToWorldPoint(new Vector3(rect.x, ScreenCamera.targetTexture.height - rect.y, 0));
		Vector2 baseVec = new Vector2(screenHarfPos.x, screenHarfPos.y);

		Vector3 workBox = ScreenCamera.ScreenToWorldPoint(screenHarf + new Vector3(rect.width, rect.height, 0));
		// rateX is the share of the perimeter taken by one horizontal edge; for example, a 3 by 1
		// box gives a perimeter of 8, rateX 0.375 and rateY 0.125.
		float boxRound = 2.0f * (workBox.x + workBox.y);
		float rateX = workBox.x / boxRound;
		float rateY = 0.5f - rateX;

		float topX = 0;
		float topY = 0;

		float rightX = workBox.x;
		float rightY = 0;

		float bottomX = 0;
		float bottomY = -workBox.y;

		// The lap runs along the top edge left to right, down the right edge, along the bottom
		// edge right to left, then up the left edge; with the 3 by 1 box, 0.25 lands 2 units right
		// of the top-left corner.
		if (iDelta <= rateX)
		{
			return baseVec + new Vector2(topX + workBox.x * (iDelta / rateX), topY);
		}
		else if (iDelta <= 0.5f)
		{
			float delta = iDelta - rateX;
			return baseVec + new Vector2(rightX, rightY - workBox.y * (delta / rateY));
		}
		else if (iDelta <= 0.5f + rateX)
		{
			float delta = iDelta - 0.5f;
			return baseVec + new Vector2(rightX - workBox.x * (delta / rateX), bottomY);
		}
		float delta2 = iDelta - (0.5f + rateX);
		return baseVec + new Vector2(topX, bottomY + workBox.y * (delta2 / rateY));
	}
}
