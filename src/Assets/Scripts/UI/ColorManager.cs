/*
 * Gives a colour that swings smoothly between LightColorA and LightColorB once every CycleTime
 * seconds, driven by time summed in Update. Inst is set in Start.
 */
using UnityEngine;

/// <summary>
/// 光るアイコンの色（時間で明滅）
/// </summary>
public class ColorManager : MonoBehaviour
{
	public static ColorManager Inst { get; private set; }

	public Color LightColorA = Color.white;
	public Color LightColorB = new Color(0.19f, 0.95f, 0.40f, 1f);
	public float CycleTime = 1.0f;

	float mElapsed;

	void Start()
	{
		Inst = this;
	}

	void Update()
	{
		mElapsed += Time.deltaTime;
	}

	public Color GetLightColor()
	{
		// t starts at 0.5, reaches 1 at a quarter cycle and 0 at three quarters; with CycleTime 1,
		// 0.25 s gives LightColorB.
		float t = 0.5f + 0.5f * Mathf.Sin(2 * Mathf.PI * mElapsed / CycleTime);
		return Color.Lerp(LightColorA, LightColorB, t);
	}
}
