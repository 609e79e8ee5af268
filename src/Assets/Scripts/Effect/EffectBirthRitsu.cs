/*
 * Plays a one-off birth effect. For the first second it emits Circle particles by hand inside a
 * disc whose radius grows from 0.1 to 2.5, it stops both systems once elapsed time crosses 1.15 s,
 * and it destroys the object at 5 s.
 */
using UnityEngine;

public class EffectBirthRitsu : MonoBehaviour
{
	public ParticleSystem Circle;
	public ParticleSystem Futaba;

	float mDelta = 0;

	// Use this for initialization
	void Start()
	{
		mDelta = 0;
		Futaba.enableEmission = true;
	}

	// Update is called once per frame
	void Update()
	{
		// Keeping the time from before this frame's step lets the stop check fire on exactly one
		// frame, the one whose interval crosses TimeStop.
		float delta = mDelta;
		mDelta += Time.deltaTime;

		float TimeTopShockWave = 1.0f;
		float TimeStop = 1.15f;
		float TimeEnd = 5f;

		//ShockWave
		if (mDelta < TimeTopShockWave)
		{
			float startRadius = 0.1f;
			float endRadius = 2.5f;
			float rate = Mathf.Min(mDelta / TimeTopShockWave, 1);
			float r = Mathf.Lerp(startRadius, endRadius, rate);

			// Emission rate times frame time, truncated; for example, rate 100 at 0.016 s gives 1
			// particle.
			int num = (int)(Time.deltaTime * Circle.emissionRate);
			Vector3 workPos = this.transform.position;
			for (int i = 0; i < num; i++)
			{
				Vector3 pos = r * UnityEngine.Random.insideUnitCircle;
				pos.z = pos.y;
				pos.y = 0;
				float rndsize = UnityEngine.Random.Range(0.25f, 1.0f);
				float life = UnityEngine.Random.Range(1.0f, 3.0f);
				Circle.Emit(workPos + pos, Vector3.zero, rndsize, life, Circle.startColor);
			}
		}

		//Stop
		if (delta < TimeStop && TimeStop <= mDelta)
		{
			Circle.Stop();
			Futaba.Stop();
		}
		if (mDelta < TimeEnd)
		{
			return;
		}
		GameObject.Destroy(gameObject);
	}
}
