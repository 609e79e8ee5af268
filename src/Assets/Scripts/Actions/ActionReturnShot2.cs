/*
 * Plays a shot animation as a timed coroutine. It sets the inherited root-node fields and starts
 * the clip with a sound. Then come a raised scratch, a delayed second sound at full volume, and
 * landing smoke with a softer landing sound. A 72-frame tail follows before IsPlaying is cleared,
 * for 1+27+20+72 = 120 frames in all.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionReturnShot2 : IActionBase
{
	public AnimationClip Anim;
	
	void Start ()
	{}
	
	public override IEnumerator Action(GameObject iObject)
	{
		mAnimation = iObject.GetComponent<Animation>();
		pOverWriteAnimPosZ = true;
		pRootNodeName = "base";
		pTargetDistanceBase = 7;
		Transform rt = GetTransform(pRootNodeName);
		Transform t = transform;
		Transform legR = transform.parent.Find("Armature/base/ctl_Leg_R");
				
		mAnimation.Play(Anim.name);
		
		SoundPlayer.instance.playSE("se_rin_attack_return");
		
		yield return new WaitForSeconds(FrameToTime(1));
		// The scratch is raised 2 world units above the right-leg bone, unlike the kick actions,
		// which spawn it at the bone itself.
		GameObject e_scratch = EffectManager.Create("Effect/Common/Scratch/Scratch",legR.position+2f*Vector3.up,Quaternion.LookRotation(t.up-0.5f*t.forward));
		e_scratch.transform.localScale *= 1.5f;
		
		yield return new WaitForSeconds(FrameToTime(27));
		
		SoundPlayer.instance.playSE("se_rin_attack_return2",1.0f);
		
		yield return new WaitForSeconds(FrameToTime(20));
		
		GameObject e_smoke = EffectManager.Create(EffectManager.EffectType.SmokeAround,t.position,Quaternion.LookRotation(t.up));
		e_smoke.particleSystem.startSize *= 1;
		e_smoke.transform.localScale *= 1.5f;
		
		SoundPlayer.instance.playSE("se_rin_land",0.75f);
		
		yield return new WaitForSeconds(FrameToTime(72));
	
		IsPlaying = false;
	}
}
