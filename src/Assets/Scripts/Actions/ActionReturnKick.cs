/*
 * Plays a kick as a timed coroutine. It sets the inherited root-node and distance fields, then
 * starts the clip and a sound. After that it waits fixed frame counts between steps: a scratch at
 * the right-leg bone, smoke at the root node, a quieter second sound, and landing smoke with a
 * landing sound. The waits add up to 1+9+23+8 = 41 frames before IsPlaying is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionReturnKick : IActionBase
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
		// The scratch faces along the action's up axis tilted half a unit backward, giving the
		// direction t.up - 0.5*t.forward.
		GameObject e_scratch = EffectManager.Create("Effect/Common/Scratch/Scratch",legR.position,Quaternion.LookRotation(t.up-0.5f*t.forward));
		e_scratch.transform.localScale *= 1.5f;
		GameObject e_smoke = EffectManager.Create(EffectManager.EffectType.SmokeAround,rt.position,Quaternion.LookRotation(t.up));
		
		yield return new WaitForSeconds(FrameToTime(9));
		
		SoundPlayer.instance.playSE("se_rin_attack_return2",0.25f);
		
		yield return new WaitForSeconds(FrameToTime(23));
		
		// The landing smoke is placed at this action's own transform rather than at the root node
		// rt, which the first smoke used.
		e_smoke = EffectManager.Create(EffectManager.EffectType.SmokeAround,t.position,Quaternion.LookRotation(t.up));
		e_smoke.particleSystem.startSize *= 1;
		e_smoke.transform.localScale *= 1.5f;
		SoundPlayer.instance.playSE("se_rin_land");
		
		yield return new WaitForSeconds(FrameToTime(8));
		IsPlaying = false;
	}
}
