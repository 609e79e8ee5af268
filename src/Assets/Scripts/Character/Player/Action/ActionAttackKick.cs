/*
 * Plays a single kick as a coroutine over 46 frames. At the start it places scratch, dash and
 * smoke effects at this object's position. At frame 17 it puts a shock at the right leg control
 * bone and plays the swing sound. At frame 23, which is the value GetEffectDelta returns, it
 * creates the hit effects and particles at that bone and shakes the camera. It then turns off the
 * inherited position override and waits out the rest of the animation.
 */
using UnityEngine;
using System.Collections;

public class ActionAttackKick : IActionBase
{
	public AnimationClip Anim;
	
	void Start()
	{
	}

	override public float GetEffectDelta()
	{
		// 23 = 17 + 6, the frame at which the hit effects are created.
		return FrameToTime( 23 );
	}	

	override public IEnumerator Action( GameObject iObject )
	{
		mAnimation = iObject.GetComponent<Animation>();
		pOverWriteAnimPosZ = true;
		pRootNodeName = "base";
		pTargetDistanceBase = 7.0f;

		Transform rt = GetTransform( pRootNodeName );

		Transform t = transform;

		mAnimation.Play( Anim.name );

		// かすれ感と煙が少し
		Vector3 pos = t.position;
		// One unit above the feet, facing mostly up with a slight forward lean.
		EffectManager.Create( "Effect/Common/Scratch/Scratch", pos + Vector3.up, Quaternion.LookRotation( t.up + 0.1f * t.forward  ) );
		// Dust goes one unit behind and points backward.
		EffectManager.Create( EffectManager.EffectType.DashGround, pos - t.forward, Quaternion.LookRotation( -t.forward ) );
		GameObject e_smoke = EffectManager.Create( EffectManager.EffectType.SmokeAround, pos, Quaternion.LookRotation( t.up  ) );
		// Particle start size and object scale are enlarged separately.
		e_smoke.particleSystem.startSize *= 2.5f;
		e_smoke.transform.localScale *= 1.5f;

		// 空気の軋み
		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack_exec" );

		yield return new WaitForSeconds( FrameToTime( 17 ) );

		Transform legR = transform.parent.Find( "Armature/base/ctl_Leg_R" );
		// Mostly upward (5) with a little forward tilt (1), matching the rising kick.
		Vector3 dir = t.up * 5.0f + t.forward * 1.0f;
		EffectManager.Create( "Effect/Common/Shock/ShockA", legR.position, Quaternion.LookRotation( dir ) );

		// 蹴る音
		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack_swing" );

		yield return new WaitForSeconds( FrameToTime( 6 ) );

		// Hit effects take the leg bone's current rotation, so they follow the kick's pose.
		EffectManager.Create( "Effect/Common/Hit/Hit", legR.position, legR.rotation );
		EffectManager.Create( "Effect/Common/Hit/Hit+ShockC", legR.position, legR.rotation );
		EffectManager.Create( EffectManager.EffectType.EnemyCLanding, legR.position );
		EffectManager.Create( EffectManager.EffectType.SmokeAround, rt.position );

		// ポリパーティクル
		for( int i = 0; i < 20; ++i )
		{
			EffectManager.Create( "Effect/Common/PolyParticle", legR.position, UnityEngine.Random.rotation );
		}

		// 気合の音
		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack_hit" );

		// カメラ激しく
		CameraManager.Inst.Shake( CameraManager.ShakeTimeType.VeryShort, CameraManager.ShakeDir.Random, 1.0f );
		

		// Switched off right after the hit, while 23 frames of the animation remain.
		pOverWriteAnimPosZ = false;

		yield return new WaitForSeconds( FrameToTime( 23 ) );

		IsPlaying = false;
	}
}
