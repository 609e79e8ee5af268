/*
 * Bobs a target up and down on a sine wave above the position it had at Start, first resetting it
 * to that origin each LateUpdate.
 */
using UnityEngine;

public class SignMover : MonoBehaviour
{
    public Transform	Target;			// ターゲットTransform
	
	public float		RangeY = 1.0f;	// Y方向の移動幅
	public float		TimeCycle = 1.0f;	// 移動周期
	
	private	Vector3		m_org;
	private	float		m_elapsed;
	
//-----------------------------------------------------------------------------
// 初期化
//-----------------------------------------------------------------------------
	void Start()
	{
		m_org = Target.position;
	}

	void LateUpdate()
	{
		// Resetting first means a non-positive RangeY or TimeCycle leaves the target at its
		// origin.
		Target.position = m_org;
		
		if (RangeY <= 0)
			return;
		
		if (TimeCycle <= 0)
			return;

		// 周期計算
		m_elapsed += Time.deltaTime;
		if (m_elapsed >= TimeCycle)
		{
			// 周期越えたら差っ引いとく
			m_elapsed -= TimeCycle;
		}

		// 移動量の計算
		float rate = 0.5f*(1 + Mathf.Sin(2*Mathf.PI*(m_elapsed/TimeCycle)));
		// rate runs from 0 to 1; with TimeCycle 1 and elapsed 0.25 it is 1, giving the full RangeY
		// offset.
		Vector3 pos = RangeY * rate * Vector3.up;

		// 補正位置設定
		Target.position = m_org + pos;
	}

}
