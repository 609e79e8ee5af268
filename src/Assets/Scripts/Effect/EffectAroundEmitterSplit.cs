using UnityEngine;

/// <summary>
/// Emits one Effect at a time at a random slot on a horizontal ring around the object, at random
/// intervals drawn from EmitCycleRange; a shock-ring effect is created once at start.
/// </summary>
public class EffectAroundEmitterSplit : MonoBehaviour
{
	public GameObject Effect = null;
	public Vector2 RadiusRange = new Vector2(1, 1);
	public int DivNum = 8;
	public int EmitNum = 8;
	public float RandomRange = 5;
	public float EffectGroundRate = 0;
	public GameObject EffectGround;
	public Vector2 EmitCycleRange;

	/// <summary>
	/// Starts at zero, so the first Update emits at once.
	/// </summary>
	float mNextTime = 0;

	// Use this for initialization
	void Start()
	{
		Vector3 pos = transform.position;

		{
			Quaternion rot = Quaternion.LookRotation(Vector3.up);
			EffectManager.Create("Effect/Boss/ChargeReadyShockRing", pos, rot);
		}
	}

	void EmitOne()
	{
		if (Effect == null)
		{
			return;
		}

		Vector3 pos = gameObject.transform.position;
		float degDiv = 360.0f / DivNum;
		// The loop emits only the slot whose index equals emitIndex, so each call spawns exactly
		// one copy, or none when EmitNum is zero or less.
		int emitIndex = Random.Range(0, EmitNum);

		for (int i = 0; i < EmitNum; i++)
		{
			if (emitIndex != i)
			{
				continue;
			}
			float deg = i * degDiv;
			deg += Random.Range(-RandomRange, RandomRange);
			float cos = Mathf.Cos(deg * Mathf.Deg2Rad);
			float sin = Mathf.Sin(deg * Mathf.Deg2Rad);
			Vector3 offset = new Vector3(cos, 0, sin);
			offset *= Random.Range(RadiusRange.x, RadiusRange.y);
			// A yaw of 90 − deg points the copy's forward axis outward along its offset.
			Quaternion rot = Quaternion.Euler(0, 90 - deg, 0);
			GameObject.Instantiate(Effect, pos + offset, rot);
		}
	}

	// Update is called once per frame
	void Update()
	{
		mNextTime -= Time.deltaTime;

		if (mNextTime > 0)
		{
			return;
		}

		if (Random.value < EffectGroundRate)
		{
		}

		EmitOne();

		mNextTime = Random.Range(EmitCycleRange.x, EmitCycleRange.y);
	}
}
