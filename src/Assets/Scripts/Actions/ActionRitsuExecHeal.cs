/*
 * Plays a single-target heal. It first checks pTargets, then starts the clip and sound. It
 * attaches an aura to the hips and a charge to the right arm, and spawns a small around effect.
 * After 8 frames a rectangle appears at the first target. The charge is destroyed 12 frames later,
 * and randomly aimed shots are fired over a few frames. Heal lines are then sent toward the target
 * before a 30-frame tail clears IsPlaying. End destroys whichever of the three held effects still
 * exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionRitsuExecHeal : IActionBase
{
	public AnimationClip AnimClip;
	GameObject m_effectAround = null;
	GameObject m_effectAura   = null;
	GameObject m_effectCharge = null;
	
	void Start()
	{}
	
	/// <summary>
	/// Returns 30 frames, converted through FrameToTime.
	/// </summary>
	public override float GetEffectDelta()
	{
		return FrameToTime(30);
	}
	
	public override IEnumerator Action(GameObject iObject)
	{
		if(pTargets == null)
		{
			IsPlaying = false;
			yield return new WaitForSeconds(FrameToTime(1));
		}
		
		mAnimation = iObject.GetComponent<Animation>();
		mAnimation.Play(AnimClip.name);
		
		SoundPlayer.instance.playSE("se_rtu_heal_flush",0.4f);
		
		Transform t = iObject.transform;
		Transform tArmR = transform.parent.Find("Armature/base/ctl_Arm_R");
		Transform tHips = transform.parent.Find("Armature/base/hips");
		
		m_effectAura = EffectManager.Create("Effect/Ritsu/RitsuAura",tHips.position);
		m_effectAura.transform.parent = tHips;
		
		m_effectCharge = EffectManager.Create("Effect/Ritsu/RitsuHealCharge",tArmR.position+0.25f*Vector3.up);
		m_effectCharge.transform.parent = tArmR;
		
		EffectManager.Create("Effect/Rin/KemuriSpread",tArmR.position);
		
		m_effectAround = EffectManager.Create("Effect/Ritsu/RitsuAroundLittle",t.position);
		
		yield return new WaitForSeconds(FrameToTime(6));
		
		SoundPlayer.instance.playSE("se_rin_attack_return",0.25f);
		
		yield return new WaitForSeconds(FrameToTime(2));
		
		// Only the first target is used, so pTargets must hold at least one entry at this point.
		Transform target = pTargets[0];
		EffectManager.Create("Effect/Ritsu/RitsuHealRect",target.position);
		yield return new WaitForSeconds(FrameToTime(12));
		Destroy(m_effectCharge);
		
		// Ten shots, with a sound and a one-frame wait after each even i, spread across 5 frames.
		for(int i = 0; i < 10; i++)
		{
			// insideUnitCircle scaled by 360 gives a y value between -360 and 360, which is used
			// only as a random yaw around the vertical axis.
			Vector2 xz = 360*Random.insideUnitCircle;
			Quaternion quat = Quaternion.Euler(0,xz.y,0);
			
			EffectManager.Create("Effect/Ritsu/RitsuHealShot",t.position,quat);
			
			if(i%2 == 0)
			{
				SoundPlayer.instance.playSE("se_rtu_heal_center",0.75f);
				yield return new WaitForSeconds(FrameToTime(1));
			}
		}
		
		SoundPlayer.instance.playSE("se_rtu_heal_exec");
		
		// Eight heal lines, with a wait after each even i, spread across 4 frames toward the same
		// first target.
		for(int i = 0; i < 8; i++)
		{
			GameObject go = EffectManager.Create("Effect/Ritsu/RitsuHealLine",target.position);
			EffectHealLine line = go.GetComponent<EffectHealLine>();
			line.SetTarget(target);
			if(i%2 == 0)
			{
				yield return new WaitForSeconds(FrameToTime(1));
			}
		}
		
		yield return new WaitForSeconds(FrameToTime(30));
		IsPlaying = false;
	}
	
	public override void End()
	{
		Destroy(m_effectAura);
		Destroy(m_effectCharge);
		Destroy(m_effectAround);
		
		base.End();
	}
}
