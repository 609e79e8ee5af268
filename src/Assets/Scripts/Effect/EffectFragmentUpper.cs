/*
 * Places the object at a random point on a ring of radius RadiusRange in its local right/up plane,
 * spawns a random model as a child, and launches it outward from the ring center, tilted by
 * UpperVec. It then falls, tumbles and bounces until LifeTime ends.
 */
using UnityEngine;

public class EffectFragmentUpper : MonoBehaviour
{
	public GameObject[] Models;
	public Vector2 RadiusRange;
	public Vector2 ScaleRange = new Vector2(0.5f, 0.75f);
	public Vector2 VelRange = new Vector2(3, 5);
	public Vector2 TorqueVelRange = new Vector2(50, 200);
	public float Gravity = -1;
	public float GroundY = 0;
	public float LifeTime = 0.75f;
	public Vector3 UpperVec;

	Vector3 m_vel;
	Vector3 m_torque;
	float m_elapsed;

	// Use this for initialization
	void Start()
	{
		int index = Random.Range(0, Models.Length);
		float angle = Random.Range(0.0f, 360.0f) * Mathf.Deg2Rad;
		float velo = Random.Range(VelRange.x, VelRange.y);
		float c = Mathf.Cos(angle);
		float s = Mathf.Sin(angle);
		float radius = Random.Range(RadiusRange.x, RadiusRange.y);
		// For example, an angle of 90° and a radius of 2 put the point 2 units along the object's
		// up axis.
		Vector3 tmpPosition = transform.position + radius * (c * transform.right + s * transform.up);

		// The model is created at the original center and parented, so it moves with the object
		// when the object is placed on the ring.
		GameObject obj = (GameObject)GameObject.Instantiate(Models[index], transform.position, Random.rotation);
		obj.transform.parent = transform;
		obj.transform.localScale = Vector3.one * Random.Range(ScaleRange.x, ScaleRange.y);

		var dir = (tmpPosition - transform.position);
		dir.Normalize();
		// UpperVec is added to the unit outward direction and the sum renormalized, so a larger
		// UpperVec leans the launch more toward it.
		dir = dir + UpperVec;
		dir.Normalize();
		transform.position = tmpPosition;
		m_vel = velo * dir;
		m_elapsed = 0;
		m_torque = Random.onUnitSphere * Random.Range(TorqueVelRange.x, TorqueVelRange.y);
	}

	// Update is called once per frame
	void Update()
	{
		float delta = Time.deltaTime;

		m_elapsed += delta;
		m_vel.y += delta * Gravity;

		Vector3 pos = transform.position + m_vel * delta;
		transform.position = pos;


		transform.localEulerAngles += m_torque * delta;

		// A bounce reverses and halves the vertical speed and picks a new random spin.
		if (m_vel.y < 0.0f && pos.y < GroundY)
		{
			m_vel.y *= -1;
			m_vel.y += m_torque.y * delta;
			m_vel.y *= 0.5f;

			m_torque = Random.onUnitSphere * Random.Range(TorqueVelRange.x, TorqueVelRange.y);
		}

		if (m_elapsed < LifeTime)
		{
			return;
		}

		GameObject.Destroy(gameObject);
	}
}
