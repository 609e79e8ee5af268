/*
 * On start, spawns Num copies of Effect scattered in the object's local right/forward plane around
 * it, each rotated to face away from the center.
 */
using UnityEngine;

public class BossEffectShotReadySpreadEmitter : MonoBehaviour
{
	public float DegRandomRange = 0;
	public int Num = 0;
	public Vector2 LengthRange = Vector2.zero;
	public GameObject Effect = null;

	// Use this for initialization
	void Start()
	{
		if (Num <= 0)
		{
			return;
		}

		float degDelta = 360.0f / Num;

		for (int i = 0; i < Num; i++)
		{
			float deg = i * degDelta;
			// A point inside the unit circle scaled by a length from LengthRange lands anywhere
			// from the center out to that length, not at least LengthRange.x away.
			Vector2 unitCircle = Random.insideUnitCircle;
			float length = Random.Range(LengthRange.x, LengthRange.y);
			Vector3 effectPos = transform.position;
			effectPos += length * (unitCircle.x * transform.right + unitCircle.y * transform.forward);
			Vector3 effectDir = effectPos - transform.position;

			GameObject.Instantiate(Effect, effectPos, Quaternion.LookRotation(effectDir));
		}
	}

	// Update is called once per frame
	void Update()
	{

	}
}
