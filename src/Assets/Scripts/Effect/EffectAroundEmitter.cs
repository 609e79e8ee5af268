/*
 * Spawns EmitNum copies of Effect in a horizontal ring around the object. After LifeTime it either
 * emits a new ring (when dLoop is set) or destroys itself, and the gizmos show the inner and outer
 * radius.
 */
using UnityEngine;

public class EffectAroundEmitter : MonoBehaviour
{
	public GameObject Effect = null;
	public Vector2 RadiusRange = new Vector2(1, 1);
	public int DivNum = 8;
	public int EmitNum = 8;
	public float RandomRange = 5;
	public bool dLoop;
	public float LifeTime = 3f;
	float mElapsed = 0;

	// Use this for initialization
	void Start()
	{
		if (Effect == null)
		{
			return;
		}

		mElapsed = 0;

		Vector3 pos = gameObject.transform.position;
		float degDiv = 360.0f / DivNum;
		for (int i = 0; i < EmitNum; i++)
		{
			// Angles step by 360/DivNum plus up to ±RandomRange of jitter, so DivNum 8 gives 0,
			// 45, 90 and so on, and an EmitNum larger than DivNum wraps past a full turn.
			float deg = i * degDiv;
			deg += Random.Range(-RandomRange, RandomRange);
			float cos = Mathf.Cos(deg * Mathf.Deg2Rad);
			float sin = Mathf.Sin(deg * Mathf.Deg2Rad);
			Vector3 offset = new Vector3(cos, 0, sin);
			offset *= Random.Range(RadiusRange.x, RadiusRange.y);
			// A yaw of 90 − deg turns each copy's forward axis outward along its offset.
			Quaternion rot = Quaternion.Euler(0, 90 - deg, 0);
			GameObject.Instantiate(Effect, pos + offset, rot);
		}
	}

	// Update is called once per frame
	void Update()
	{
		mElapsed += Time.deltaTime;

		if (mElapsed < LifeTime)
		{
			return;
		}

		if (dLoop)
		{
			// Calling Start again resets mElapsed and emits a fresh ring.
			Start();
			return;
		}
		GameObject.Destroy(gameObject);
	}


	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(gameObject.transform.position, RadiusRange.x);
		Gizmos.DrawWireSphere(gameObject.transform.position, RadiusRange.y);
	}
}
