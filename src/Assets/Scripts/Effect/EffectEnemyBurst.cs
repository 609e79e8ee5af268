/*
 * Animates one burst piece over a random lifetime. During the first AccelTimeRate share it grows
 * from zero to a random scale, spins faster and shifts color toward topColor; afterwards the spin
 * damps and the color eases to endColor before the object is destroyed.
 */
using UnityEngine;

public class EffectEnemyBurst : MonoBehaviour
{
	public Vector2 LifeTimeRange = new Vector2(1.0f, 1.1f);
	public float AccelTimeRate = 0.5f;
	public Color startColor;
	public Color topColor;
	public Color endColor;
	public Vector2 ScaleRange = new Vector2(0.75f, 1.25f);
	public Vector2 TorqueRange = new Vector2(10, 30);
	public Vector2 AngleAccelRange = new Vector2(1, 1.1f);
	public float RotDamping = 0.01f;
	public float RandomColorAdd = 0.01f;

	float mLifeTime;
	float mElapsedTime;
	float mAccelEndTime;

	Vector3 mTorque;
	Vector3 mAccel;
	float mScale;
	Material[] mMats;

	Color mBaseColor;


	// Use this for initialization
	void Start()
	{
		mLifeTime = Random.Range(LifeTimeRange.x, LifeTimeRange.y);
		mMats = GetComponent<Renderer>().materials;

		transform.rotation = Random.rotation;
		// Each axis is drawn from −TorqueRange.x to TorqueRange.y, so the defaults give −10 to 30
		// degrees per second.
		mTorque = new Vector3(Random.Range(-TorqueRange.x, TorqueRange.y), Random.Range(-TorqueRange.x, TorqueRange.y), Random.Range(-TorqueRange.x, TorqueRange.y));
		mAccel = mTorque.normalized * Random.Range(AngleAccelRange.x, AngleAccelRange.y);

		mScale = Random.Range(ScaleRange.x, ScaleRange.y);

		transform.localScale = Vector3.zero;

		mAccelEndTime = mLifeTime * AccelTimeRate;

		// RandomColorAdd is the share of a random color mixed into startColor, and the default
		// 0.01 barely tints it.
		mBaseColor = Color.Lerp(startColor, new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f)), RandomColorAdd);
	}

	// Update is called once per frame
	void Update()
	{

		mElapsedTime += Time.deltaTime;

		transform.Rotate(Time.deltaTime * mTorque);

		float rate = 0.0f;
		Color color = Color.clear;
		if (mElapsedTime < mAccelEndTime)
		{
			mTorque += mAccel * Time.deltaTime;
			rate = mElapsedTime / mAccelEndTime;
			transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * mScale, rate);
			color = Color.Lerp(mBaseColor, topColor, rate);
		}
		else
		{
			mTorque -= mTorque * RotDamping * Time.deltaTime;
			rate = (mElapsedTime - mAccelEndTime) / (mLifeTime - mAccelEndTime);
			// Ease-out curve: for example, rate 0.5 becomes 0.75, so the color change slows near
			// the end.
			rate = 1.0f - (1.0f - rate) * (1.0f - rate);
			color = Color.Lerp(topColor, endColor, rate);
		}

		// The renderer must have at least two materials, the first with _Color and the second with
		// _TintColor.
		mMats[0].SetColor("_Color", color);
		mMats[1].SetColor("_TintColor", color);

		if (mElapsedTime < mLifeTime)
		{
			return;
		}
		GameObject.Destroy(gameObject);
	}
}
