using UnityEngine;

public class BossEffectShotBeamAfter : MonoBehaviour
{
	public float LifeTime = 0;
	public float Vel = 0;

	float mElapsed = 0;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// Flies along its own forward at Vel units per second and is destroyed once LifeTime has
		// passed.
		Vector3 position = transform.position + transform.forward * Vel * Time.deltaTime;
		transform.position = position;
		mElapsed += Time.deltaTime;
		if (mElapsed < LifeTime)
		{
			return;
		}

		GameObject.Destroy(gameObject);
	}
}
