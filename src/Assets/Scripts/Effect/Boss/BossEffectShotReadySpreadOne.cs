using UnityEngine;

public class BossEffectShotReadySpreadOne : MonoBehaviour
{
	public float LifeTime = 1.0f;

	float mElapsed = 0.0f;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		mElapsed += Time.deltaTime;

		// Destroys itself once LifeTime seconds have passed.
		if (mElapsed < LifeTime)
		{
			return;
		}

		GameObject.Destroy(gameObject);
	}
}
