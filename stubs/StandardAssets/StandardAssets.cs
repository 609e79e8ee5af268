// Stand-in for Unity 4's Standard Assets: the Motion Blur image effect (Image Effects Pro) and the
// MouseOrbit camera script, with only the members the game's scripts call. Nothing is rendered:
// MotionBlur keeps its amount; MouseOrbit keeps its camera at its distance from the target, looking at it.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
	public float blurAmount = 0.8f;
}

public class MouseOrbit : MonoBehaviour
{
	public Transform target;
	public float distance = 10.0f;
	public float x;
	public float y;

	void LateUpdate()
	{
		if (!target) return;
		Quaternion rotation = Quaternion.Euler(y, x, 0);
		transform.rotation = rotation;
		transform.position = rotation * new Vector3(0, 0, -distance) + target.position;
	}
}
