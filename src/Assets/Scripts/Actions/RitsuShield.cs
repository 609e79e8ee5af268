/*
 * Plays the shield's reaction to a hit: a guard or a break spawns its effect prefab at the
 * shield's pose when asked and when one is assigned, and a break also destroys the shield object.
 */
using UnityEngine;

/// <summary>
/// 律の防壁（対象に付いて、ダメージを受け止める）
/// </summary>
public class RitsuShield : MonoBehaviour
{
	public enum ActionType
	{
		Damage,	// ガード
		Break,	// 破壊
	}

	public GameObject DamageEffect;	// ガード時のエフェクト
	public GameObject BreakEffect;	// 破壊時のエフェクト

	public void Play(ActionType iType, bool iWithEffect)
	{
		switch (iType)
		{
			case ActionType.Damage:
				if (iWithEffect && DamageEffect != null)
				{
					Instantiate(DamageEffect, transform.position, transform.rotation);
				}
				break;

			case ActionType.Break:
				if (iWithEffect && BreakEffect != null)
				{
					Instantiate(BreakEffect, transform.position, transform.rotation);
				}
				// Destroy runs whether or not an effect was spawned, so every Break removes the
				// shield.
				Destroy(gameObject);
				break;
		}
	}
}
