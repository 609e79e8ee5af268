/*
 * Plays a charge sequence. It first checks pTargets, then starts the clip and sound. It spawns an
 * aura on the hips, a charge effect between the arms, flashes, and an around effect, plus an
 * executing effect aimed at the hips. Over the following frames it plays a second sound, stops the
 * charge particles from emitting, then spawns a finished effect and destroys the charge. The three
 * held effects are kept in fields so that End can destroy whichever ones still exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionRitsuExecCharge : IActionBase
{
	public AnimationClip AnimClip;
	
	GameObject m_effectAround = null;
	GameObject m_effectAura   = null;
	GameObject m_effectCharge = null;
	
	void Start()
	{}
	
	public override IEnumerator Action(GameObject iObject)
	{
		if(pTargets == null)
		{
			IsPlaying = false;
			yield return new WaitForSeconds(FrameToTime(1));
		}
		
		mAnimation = iObject.GetComponent<Animation>();
		mAnimation.Play(AnimClip.name);
		
		SoundPlayer.instance.playSE("se_rtu_charge_flush");
		
		Transform t = iObject.transform;
		Transform tArmR = transform.parent.Find("Armature/base/ctl_Arm_R");
		Transform tArmL = transform.parent.Find("Armature/base/ctr_Arm_L");
		Transform tHips = transform.parent.Find("Armature/base/hips");
		
		m_effectAura = EffectManager.Create("Effect/Ritsu/RitsuAuraL",tHips.position);
		m_effectAura.transform.parent = tHips;
		
		// The charge point is midway between the two arm bones and raised half a unit. For
		// example, arms at y=1 and y=1.2 give y=1.6.
		Vector3 pos = (tArmR.position+tArmL.position)/2+0.5f*Vector3.up;
		
		m_effectCharge = EffectManager.Create("Effect/Ritsu/RitsuHealCharge",pos);
		// Parenting the charge to the right arm makes it follow that arm after it spawns.
		m_effectCharge.transform.parent = tArmR;
		
		EffectManager.Create("Effect/Common/NakanoFlash",pos,Quaternion.LookRotation(Vector3.up));
		EffectManager.Create("Effect/Rin/KemuriSpread",tArmR.position);
		
		m_effectAround = EffectManager.Create("Effect/Ritsu/RitsuAround",t.position);
		m_effectAround.transform.localScale *= 1.5f;


		GameObject go = EffectManager.Create("Effect/Ritsu/RitsuAroundExecute",t.position);
		go.GetComponent<EffectRitsuAroundExecure>().SetTarget(tHips.position);
		
		yield return new WaitForSeconds(FrameToTime(25));
		
		SoundPlayer.instance.playSE("se_rtu_charge_exec");
		
		yield return new WaitForSeconds(FrameToTime(37));
		
		// Multiplying the first child's emission rate by zero stops new particles. The existing
		// particles keep playing through the next 60-frame wait.
		m_effectCharge.transform.GetChild(0).particleSystem.emissionRate *= 0;
		
		yield return new WaitForSeconds(FrameToTime(60));
		
		EffectManager.Create("Effect/Ritsu/ChargeFinished",tHips.position);
		Destroy(m_effectCharge);
		
		yield return new WaitForSeconds(FrameToTime(1));
		
		IsPlaying = false;
	}
	
	/// <summary>
	/// Destroys all three held effects, so an interruption at any point removes whichever of them
	/// were created.
	/// </summary>
	public override void End()
	{
		Destroy(m_effectAura);
		Destroy(m_effectCharge);
		Destroy(m_effectAround);
		
		base.End();
	}
}
