/*
 * Plays a heavier kick variant on the same coroutine pattern as the simpler kick. Two sounds start
 * with the clip. Scratches and a large smoke burst are spawned at the right-leg bone over the
 * first few frames. After a long wait, a slide smoke is attached to the left-leg bone and a
 * backward-facing scratch is spawned. The slide smoke is then told to stop looping and handed a
 * timer before the final wait clears IsPlaying.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionReturnKick2 : IActionBase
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
		Transform legL = transform.parent.Find("Armature/base/Ctr_Leg_L");
		
		mAnimation.Play(Anim.name);
		SoundPlayer.instance.playSE("se_rin_attack2_return");
		SoundPlayer.instance.playSE("se_rin_attack_return2",0.75f);
		
		yield return new WaitForSeconds(FrameToTime(1));
		// This first scratch points down and half forward, the reverse of the upward swing used in
		// the simpler kick.
		GameObject e_scratch = EffectManager.Create("Effect/Common/Scratch/Scratch",legR.position,Quaternion.LookRotation(-t.up+0.5f*t.forward));
		e_scratch.transform.localScale *= 1.5f;
		GameObject e_smoke = EffectManager.Create(EffectManager.EffectType.SmokeAround,rt.position,Quaternion.LookRotation(t.up));
		
		yield return new WaitForSeconds(FrameToTime(1));
		// The second scratch takes the acting object's rotation and is scaled 2.5 times, larger
		// than the first.
		e_scratch = EffectManager.Create("Effect/Common/Scratch/Scratch",legR.position,iObject.transform.rotation);
		e_scratch.transform.localScale *= 2.5f;
		
		yield return new WaitForSeconds(FrameToTime(3));
		
		SoundPlayer.instance.playSE("se_rin_attack_return");
		SoundPlayer.instance.playSE("se_rin_land",0.15f);
		
		e_smoke = EffectManager.Create(EffectManager.EffectType.SmokeAround,legR.position,Quaternion.LookRotation(t.up));
		e_smoke.particleSystem.startSize *= 2;
		e_smoke.transform.localScale *= 3;
		
		yield return new WaitForSeconds(FrameToTime(2));
		
		// Together with the wait above, this gives 23 frames between the big smoke burst and the
		// slide.
		yield return new WaitForSeconds(FrameToTime(21));
		
		GameObject e_smoke_slide = EffectManager.Create("Effect/Common/SmokeSlide",legL.position,iObject.transform.rotation);
		// Parenting the slide smoke to the left-leg bone makes it follow the leg while it slides.
		e_smoke_slide.transform.parent = legL;
		
		SoundPlayer.instance.playSE("se_rin_attack2_return2",0.5f);
		SoundPlayer.instance.playSE("se_rin_attack_return2",0.5f);
		
		// Placed 1.5 units behind the right leg along the object's forward axis and facing
		// backward.
		e_scratch = EffectManager.Create("Effect/Common/Scratch/Scratch",legR.position-1.5f*iObject.transform.forward,Quaternion.LookRotation(-iObject.transform.forward));
		
		yield return new WaitForSeconds(FrameToTime(7));
		
		// After 7 frames the slide smoke stops looping, so no new cycle begins. It then gets an
		// AutoDestructTimer with a LifeTime of 0.75.
		e_smoke_slide.particleSystem.loop = false;
		
		e_smoke_slide.AddComponent<AutoDestructTimer>().LifeTime = 0.75f;
		
		yield return new WaitForSeconds(FrameToTime(28));
	
		IsPlaying = false;
	}
}
