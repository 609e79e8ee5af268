/*
 * Plays the entry clip with two sounds. One frame later it plays the landing sound and spawns
 * shock, ball, convergence and scratch effects three units below the right leg control, then smoke
 * and a landing effect at the root. The ball and convergence effects ride on the leg, and their
 * emission is stopped one frame after the smoke. IsPlaying clears 35 frames later.
 */
using UnityEngine;
using System.Collections;

public class ActionEntry : IActionBase
{
	public AnimationClip Anim;

	void Start()
	{
	}

	public override IEnumerator Action(GameObject iObject)
	{
		mAnimation = iObject.GetComponent<Animation>();
		pOverWriteAnimPosZ = true;
		pRootNodeName = "base";
		pTargetDistanceBase = 7.0f;
		Transform rt = GetTransform( pRootNodeName );
		Transform t = transform;

		// The leg is looked up under this component's parent; if the path is missing, every effect
		// placed from it throws.
		Transform leg_r = transform.parent.Find( "Armature/base/ctl_Leg_R" );

		mAnimation.Play( Anim.name );

		// 着弾音
		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack_return", 0.25f );
		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack2_swing", 0.75f );

		yield return new WaitForSeconds( FrameToTime(1) );
		Singleton<SoundPlayer>.instance.playSE( "se_rin_land" );

		// The 3-unit drop is in world space, so a leg at y=3 puts the impact at y=0.
		Vector3 pos = leg_r.position - 3.0f * Vector3.up;
		EffectManager.Create( "Effect/Rin/RinEntryShock", pos, Quaternion.LookRotation(t.forward) );
		GameObject e_ball = EffectManager.Create( "Effect/Rin/RinEntryBall", pos, Quaternion.LookRotation(-t.up) );
		e_ball.transform.parent = leg_r;
		GameObject e_conv = EffectManager.Create( "Effect/Rin/RinEntryConvergence", pos, Quaternion.LookRotation(-t.up) );
		e_conv.transform.parent = leg_r;
        EffectManager.Create("Effect/Common/Scratch/Scratch2", pos, Quaternion.LookRotation(-t.up));

		GameObject e_scratch = EffectManager.Create( "Effect/Common/Scratch/Scratch", pos, Quaternion.LookRotation(-t.up) );
		// Only this Scratch is enlarged 2.5 times; Scratch2 keeps its default scale.
		e_scratch.transform.localScale *= 2.5f;

		yield return new WaitForSeconds( FrameToTime(3) );

		GameObject e_smoke = EffectManager.Create( EffectManager.EffectType.SmokeAround, rt.position, Quaternion.LookRotation(t.up) );
		e_smoke.particleSystem.startSize *= 1.0f;

		// ランディングエフェクト
		GameObject landing_s = EffectManager.Create( EffectManager.EffectType.EnemyCLanding, rt.position );

		yield return new WaitForSeconds( FrameToTime(1) );

		EffectManager.Create( EffectManager.EffectType.SmokeAround,rt.position,
                              Quaternion.LookRotation(t.up));
		// Zero emission stops new particles, while the ones already emitted play out and the
		// objects are left in place.
		e_ball.particleSystem.emissionRate = 0;
		e_conv.particleSystem.emissionRate = 0;

		yield return new WaitForSeconds( FrameToTime(35) );

		IsPlaying = false;
	}
}
