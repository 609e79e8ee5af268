/*
 * Spawns copies of Prefab either in one burst at start (OneShotAwake) or continuously at Rate per
 * second in groups of LaunchSet. Placement can be random or taken from the prefab, and a target is
 * passed to each copy through SendMessage.
 */
using UnityEngine;

public class EffectEmitter : MonoBehaviour
{
	public GameObject Prefab = null;
	public bool OneShotAwake = false;
	public float Rate = 1.0f;
	public int LaunchSet = 5;
	public bool RotationRandom = false;
	public bool PositionRandom = false;
	public bool UsePrefabRot = false;
	public bool AddPrefabPos = false;
	public float PositionRange = 5;
	float mTime = 0;
	public Transform Target;
	public bool EnableTarget = false;
	public bool TargetIsTransform = false;

	// Use this for initialization
	void Start()
	{
		if (OneShotAwake == false)
		{
			return;
		}
		for (int i = 0; i < LaunchSet; i++)
		{
			Launch();
		}
	}

	void Launch()
	{
		Quaternion rot = this.transform.rotation;
		Vector3 pos = this.transform.position;
		if (RotationRandom == true)
		{
			//ランダムで回転
			rot = Random.rotation;
		}
		if (PositionRandom == true)
		{
			//ランダムで位置
			pos += (UnityEngine.Random.insideUnitSphere * PositionRange);
		}
		// This runs after the random rotation, so UsePrefabRot overrides RotationRandom.
		if (UsePrefabRot == true)
		{
			//回転はプレハブのやつを使う
			rot = Prefab.transform.rotation;
		}
		if (AddPrefabPos == true)
		{
			pos += Prefab.transform.position;
		}

		GameObject obj = (GameObject)GameObject.Instantiate(Prefab, pos, rot);

		// Sends SetTarget with either the Transform or its current position, depending on
		// TargetIsTransform; Target must be set whenever EnableTarget is on.
		if (EnableTarget)
		{
			if (TargetIsTransform)
			{
				obj.SendMessage("SetTarget", Target);
			}
			else
			{
				obj.SendMessage("SetTarget", Target.position);
			}

		}
	}

	// Update is called once per frame
	void Update()
	{
		if (Prefab == null)
		{
			return;
		}
		if (Rate <= 0.0f)
		{
			return;
		}

		mTime += Time.deltaTime;

		// Counts the whole launches owed so far, capped at 50 per frame; for example, Rate 10 with
		// 0.25 s accumulated gives 2, leaving 0.05 s carried over.
		int launch = Mathf.Min(50, (int)(mTime * Rate));
		if (launch <= 0)
		{
			return;
		}

		mTime -= launch * (1 / Rate);
		for (int i = 0; i < launch * LaunchSet; i++)
		{
			Launch();
		}
	}
}
