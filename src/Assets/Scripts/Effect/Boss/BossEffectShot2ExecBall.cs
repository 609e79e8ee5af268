/*
 * Moves the object each frame along Dir, read in its own local axes, accelerating by Accel and
 * clamping each world-axis velocity component to ±MaxVel.
 */
using UnityEngine;

public class BossEffectShot2ExecBall : MonoBehaviour
{
	public float Accel = 0;
	public float MaxVel = 0;
	public Vector3 Dir = Vector3.zero;

	Vector3 mVel = Vector3.zero;

	// Use this for initialization
	void Start()
	{
		Dir.Normalize();
	}

	// Update is called once per frame
	void Update()
	{
		Vector3 dir = Dir.y * transform.up + Dir.x * transform.right + Dir.z * transform.forward;
		dir.Normalize();
		mVel += Accel * Time.deltaTime * dir;
		mVel.x = Mathf.Clamp(mVel.x, -MaxVel, MaxVel);
		mVel.y = Mathf.Clamp(mVel.y, -MaxVel, MaxVel);
		mVel.z = Mathf.Clamp(mVel.z, -MaxVel, MaxVel);
		// mVel is added to the position once per frame as a displacement; only the acceleration is
		// scaled by frame time.
		Vector3 endPos = transform.position + mVel;
		transform.position = endPos;
	}
}
