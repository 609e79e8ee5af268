/*
 * A damped spring that lifts the object above its start height: Hop gives it an upward speed, and
 * each frame the offset is pulled back and slowed until it settles at zero.
 */
using UnityEngine;

/// <summary>
/// 跳ねて元の位置に戻るばね
/// </summary>
public class Spring : MonoBehaviour {
	public float HopSpeed = 2.0f;
	public float Stiffness = 40.0f;
	public float Damping = 4.0f;

	Vector3 mBasePos;
	float mOffset;
	float mVelocity;

	void Start() {
		// The base is taken only once, so Update overwrites any later change to the local
		// position.
		mBasePos = transform.localPosition;
	}

	public void Hop() {
		mVelocity = HopSpeed;
	}

	void Update() {
		float acc = -Stiffness * mOffset - Damping * mVelocity;
		mVelocity += acc * Time.deltaTime;
		mOffset += mVelocity * Time.deltaTime;
		transform.localPosition = mBasePos + Vector3.up * mOffset;
	}
}
