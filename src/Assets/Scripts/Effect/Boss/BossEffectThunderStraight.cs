/*
 * Moves a jittering bolt: its heading wanders by a small random step each frame, each move adds a
 * larger one-frame jitter, and on random frames a spark flash plus a few ground sparks spawn at
 * the new position.
 */
using UnityEngine;

public class BossEffectThunderStraight : MonoBehaviour
{
	public float RandomDirRateCore = 0.1f;
	public float RandomDirRateOffset = 0.3f;
	public float Vel = 0;

	Vector3 mDir;
	float mElapsed;

	public TimeTrailRandererUV Trail;

	public GameObject EffectSparkFlash;
	public float SparkRate = 0.1f;
	public Vector2 SparkChipNumRange = new Vector2(2.0f, 4.0f);

	// Use this for initialization
	void Start()
	{
		// The heading starts along the object's forward axis, and Trail.Reset receives the start
		// position.
		mDir = transform.forward;

		Trail.Reset(transform.position);
	}

	// Update is called once per frame
	void Update()
	{
		mElapsed += Time.deltaTime;

		Vector3 deltaDir = Random.insideUnitSphere * RandomDirRateCore;
		mDir += deltaDir;
		mDir.Normalize();

		Vector3 vel = mDir + Random.insideUnitSphere * RandomDirRateOffset;
		vel.Normalize();
		vel *= Vel * Time.deltaTime;

		Vector3 position = transform.position + vel;
		transform.position = position;

		if (Random.value < SparkRate)
		{
			GameObject.Instantiate(EffectSparkFlash, position, Random.rotation);
			// The float is truncated, so the default 2..4 almost always yields 2 or 3.
			int sparkNum = (int)Random.Range(SparkChipNumRange.x, SparkChipNumRange.y);
			for (int i = 0; i < sparkNum; i++)
			{
				EffectManager.Create("Effect/Boss/SparkGroundPurple", position, Random.rotation);
			}
		}
	}
}
