/*
 * Accelerates the object forward and downward along its own axes, clamps each world-axis velocity
 * component to ±MaxVel, and adds the velocity to the position once per frame.
 */
using UnityEngine;

public class BossEffectShotExecBall : MonoBehaviour
{
	public float Accel = 0;
	public float MaxVel = 0;

	Vector3 mVel = Vector3.zero;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		Vector3 dir = (transform.forward - 0.5f * transform.up).normalized;
		mVel += Accel * Time.deltaTime * dir;
		mVel.x = Mathf.Clamp(mVel.x, -MaxVel, MaxVel);
		mVel.y = Mathf.Clamp(mVel.y, -MaxVel, MaxVel);
		mVel.z = Mathf.Clamp(mVel.z, -MaxVel, MaxVel);
		Vector3 endPos = transform.position + mVel;
		transform.position = endPos;
	}
}
