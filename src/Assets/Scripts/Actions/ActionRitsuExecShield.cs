/*
 * Plays Ritsu's shield cast. If there is no target list, it clears IsPlaying and ends. Otherwise
 * it starts the clip, attaches an aura to the hips and a charge light to the right arm control,
 * and fires ten heal shots in random directions. It then gives each target an aura, a charge
 * effect and finally a shield parented to that target, replacing any shield already there. The
 * aura, charge and surrounding box are kept in fields so that End can remove them if the action is
 * cut short.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// リツのシールド発動
/// </summary>
public class ActionRitsuExecShield : IActionBase
{
	public AnimationClip AnimClip;
	GameObject	m_effectAround;
	GameObject	m_effectAura;
	GameObject	m_effectCharge;
	
//-----------------------------------------------------------------------------
// 初期化
//-----------------------------------------------------------------------------
	void Start()
	{

	}
	
//-----------------------------------------------------------------------------
// アニメーションによるエフェクトの遅延時間
//-----------------------------------------------------------------------------
	public override float GetEffectDelta()
	{
		// 49 frames, which is about 1.63 seconds at 30 fps.
		return FrameToTime(49);
	}
	
//-----------------------------------------------------------------------------
// 行動動き
//-----------------------------------------------------------------------------
	public override IEnumerator Action(GameObject iObject)
	{
		// pTargets is the list Begin received; only null is checked here, and an empty list runs
		// the full sequence with no per-target effects.
		if (pTargets == null)
		{
			// ターゲットがいない
			IsPlaying = false;
			yield return new WaitForSeconds(FrameToTime(10));
			yield break;
		}

		mAnimation = iObject.GetComponent<Animation>();
		mAnimation.Play(AnimClip.name);

		// SE再生
		SoundPlayer.instance.playSE("se_rtu_shield_flush");

		Transform t = iObject.transform;
		Transform tArmR = base.transform.parent.Find("Armature/base/ctl_Arm_R");
		Transform tHips = base.transform.parent.Find("Armature/base/hips");

		// 足元からのオーラ
		m_effectAura = EffectManager.Create("Effect/Ritsu/RitsuAura", tHips.position, Quaternion.identity);
		m_effectAura.transform.parent = tHips;
		// 手からの回復光
		m_effectCharge = EffectManager.Create("Effect/Ritsu/RitsuHealCharge", tArmR.position + 0.25f*Vector3.up, Quaternion.identity);
		m_effectCharge.transform.parent = tArmR;
	
		// 衝撃破
		EffectManager.Create("Effect/Common/Shock/ShockA_G", tHips.position, Quaternion.identity);
		// 手からのけむり
		EffectManager.Create("Effect/Rin/KemuriSpread2", tArmR.position, Quaternion.identity);
		
		// 箱
		m_effectAround = EffectManager.Create("Effect/Ritsu/RitsuAroundLittle", t.position, Quaternion.identity);
		// The surrounding box is enlarged 2.5 times here; the other Ritsu actions spawn it at its
		// default scale.
		m_effectAround.transform.localScale *= 2.5f;

		yield return new WaitForSeconds(FrameToTime(5));
		
		// SE再生
		SoundPlayer.instance.playSE("se_rtu_shield_fill");

		yield return new WaitForSeconds(FrameToTime(2));

		// SE再生
		SoundPlayer.instance.playSE("se_rin_attack_return");

		yield return new WaitForSeconds(FrameToTime(13));

		Object.Destroy(m_effectCharge);
		
		// フェアリーランチャー発射
		for (int i=0; i<10; i++)
		{
			// insideUnitCircle scaled by 360 gives a y value anywhere from -360 to 360, used only
			// as a yaw angle, so each shot gets a random horizontal heading.
			Vector2 xz = 360.0f*Random.insideUnitCircle;
			Quaternion quat = Quaternion.Euler(0.0f, xz.y, 0.0f);
			EffectManager.Create("Effect/Ritsu/RitsuHealShot", t.position, quat);
			
			// Even indices play a sound and wait one frame, so the ten shots come with five sounds
			// and five one-frame waits.
			if (i%2 == 0)
			{
				SoundPlayer.instance.playSE("se_rtu_heal_center");
				yield return new WaitForSeconds(FrameToTime(1));
			}
		}
		
		// シールドのオーラ
		for (int i=0; i<pTargets.Count; i++)
		{
			GameObject aura = EffectManager.Create("Effect/Ritsu/RitsuAura", pTargets[i].position, Quaternion.identity);
			// The target auras are children of the caster's hip aura, so End destroying
			// m_effectAura also removes them.
			aura.transform.parent = m_effectAura.transform;
			// Emission is multiplied by 5, so each target's aura is denser than the caster's.
			aura.particleSystem.emissionRate *= 5;
		}

		yield return new WaitForSeconds(FrameToTime(4));
		
		// リン・ディラン・ルイスにEff出す
		for (int i=0; i<pTargets.Count; i++)
		{
			EffectManager.Create("Effect/Ritsu/ShieldCharge", pTargets[i].position, Quaternion.identity);

			// The 2-frame wait inside the loop staggers the charge effects, so more targets make
			// the cast take longer.
			yield return new WaitForSeconds(FrameToTime(2));
		}
		
		yield return new WaitForSeconds(FrameToTime(16));
		
		// SE再生
		SoundPlayer.instance.playSE("se_rtu_shield_comp");

		yield return new WaitForSeconds(FrameToTime(1));

		for (int i=0; i<pTargets.Count; i++)
		{
			GameObject shield = EffectManager.Create("Effect/Ritsu/RitsuShield", pTargets[i].position, Quaternion.identity);
			EffectManager.Create("Effect/Ritsu/ShieldFinished", pTargets[i].position, Quaternion.identity);
			// Any shield already under the target is destroyed first, so repeated casts do not
			// stack shields; the new shield is not yet parented, so this search cannot find it.
			RitsuShield old = pTargets[i].GetComponentInChildren<RitsuShield>();
			if (old)
			{
				Object.Destroy (old.gameObject);
			}
			// Parenting makes the shield follow its target after the action ends.
			shield.transform.parent = pTargets[i].transform;

			yield return new WaitForSeconds(FrameToTime(2));
		}

		IsPlaying = false;
	}

	public override void End()
	{
		// オーラ・増幅元破壊
		Object.Destroy(m_effectAura);
		Object.Destroy(m_effectCharge);
		Object.Destroy(m_effectAround);
		
		base.End();
	}
}
