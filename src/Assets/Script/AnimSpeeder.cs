using UnityEngine;

[RequireComponent(typeof(Animation))]

/// <summary>
/// アニメーションの再生速度を変更する。
/// 主にスクロールやエフェクト。
/// </summary>
public class AnimSpeeder : MonoBehaviour
{
	private Animation mAnim;

	public float AnimSpeed = 1.0f;

	// Use this for initialization
	void Start()
	{
		mAnim = GetComponent<Animation>();
	}

	// Update is called once per frame
	void Update()
	{
		// Reapplied every frame, so a new AnimSpeed takes effect on the next Update. The clip must
		// be named "Scroll".
		mAnim[ "Scroll" ].speed = AnimSpeed;
	}

	void Speed( float iSpeed )
	{
		AnimSpeed = iSpeed;
	}
}
