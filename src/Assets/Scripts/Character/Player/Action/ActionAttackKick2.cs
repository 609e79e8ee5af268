/*
 * Plays a jumping second kick as a coroutine over 66 frames. Smoke builds at the right leg, and at
 * frame 23 it releases scratches, shock, smoke and ground sparks from where the character stood
 * when the action began. At frame 45 it draws a downward kick trail, and at frame 47, the value
 * GetEffectDelta returns, it creates the hit effects and particles at the leg bone and shakes the
 * camera. The inherited position override is then cleared, and IsPlaying is cleared 19 frames
 * later.
 */
using UnityEngine;
using System.Collections;

public class ActionAttackKick2 : IActionBase
{
	public AnimationClip Anim;
	
	void Start()
	{
	}

	override public float GetEffectDelta()
	{
		// 47 = 20 + 3 + 14 + 8 + 2, the frame of the hit effects.
		return FrameToTime( 47 );
	}	

	override public IEnumerator Action( GameObject iObject )
	{
		mAnimation = iObject.GetComponent<Animation>();
		pOverWriteAnimPosZ = true;
		pRootNodeName = "base";
		pTargetDistanceBase = 7.0f;

		Transform rt = GetTransform( pRootNodeName );

		Transform t = transform;
		// Found under the object passed in, not under this component's parent as in the other
		// actions.
		Transform tLegR = iObject.transform.FindChild( "Armature/base/ctl_Leg_R" );

		mAnimation.Play( Anim.name );

		// 滲み出る竜気
		Vector3 pos = t.position;
		EffectManager.Create( "Effect/Rin/KemuriSpread", tLegR.position, Quaternion.identity );
		EffectManager.Create( "Effect/Rin/KemuriSpread2", tLegR.position, Quaternion.identity );

		// 空気の軋み
		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack2_flush" );

		yield return new WaitForSeconds( FrameToTime( 20 ) );

		// 空気の軋み
		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack_return2" );
		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack2_exec" );

		yield return new WaitForSeconds( FrameToTime( 3 ) );

		// 煙といろんなエフェクト
		Vector3 jump_vec = t.up + 0.5f * t.forward;
		Quaternion rot_jump = Quaternion.LookRotation( jump_vec );
		GameObject e_scratch = EffectManager.Create( "Effect/Common/Scratch/Scratch", pos, rot_jump );
		e_scratch.transform.localScale *= 3.0f;
		e_scratch.particleSystem.startSize *= 3.0f;

		EffectManager.Create( "Effect/Common/Scratch/Scratch2", pos + 7.5f * jump_vec, rot_jump );
		// Rotated 90 degrees about X relative to the jump direction.
		EffectManager.Create( "Effect/Common/Shock/ShockB", pos, rot_jump * Quaternion.Euler( 90, 0, 0 ) );
		EffectManager.Create( "Effect/Common/SmokeAround", pos + Vector3.up, Quaternion.LookRotation( t.up + 0.1f * t.forward ) );
		GameObject e_smoke = EffectManager.Create( "Effect/Common/SmokeAround", pos, Quaternion.LookRotation( t.up + 0.1f * t.forward ) );
		e_smoke.transform.localScale *= 2.0f;
		e_smoke.particleSystem.startSize *= 2.0f;

		// 地面に火花を出す
		for( int i = 0; i < 16; ++i )
		{
			// Same spark spread as the ground sparks elsewhere, but lifted one unit.
			Quaternion rot = Quaternion.Euler( Random.Range( -5.0f, -10.0f ), Random.Range( 0.0f, 360.0f ), 0.0f );
			EffectManager.Create( "Effect/Common/SparkGround", pos + Vector3.up, rot );
		}

		yield return new WaitForSeconds( FrameToTime( 14 ) );

		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack2_swing" );

		yield return new WaitForSeconds( FrameToTime( 8 ) );
		
		// 蹴り
		Quaternion rot_kick = Quaternion.LookRotation( t.forward - 4.0f * t.up );
		EffectManager.Create( "Effect/Common/Scratch/Scratch2", tLegR.position, rot_kick );
	

		yield return new WaitForSeconds( FrameToTime( 2 ) );

		EffectManager.Create( "Effect/Common/Hit/Hit+ShockC", tLegR.position, tLegR.rotation );
		EffectManager.Create( "Effect/Common/Hit/Hit2", tLegR.position, tLegR.rotation );
		GameObject e_land = EffectManager.Create( EffectManager.EffectType.EnemyCLanding, tLegR.position );
		// The landing burst is enlarged by 25% here.
		e_land.transform.localScale *= 1.25f;
		EffectManager.Create( EffectManager.EffectType.SmokeAround, rt.position );

		// カメラ激しく
		CameraManager.Inst.Shake( CameraManager.ShakeTimeType.Short, CameraManager.ShakeDir.Random, 1.0f );

		// 気合の音
		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack2_hit" );

		// ポリパーティクル
		for( int i = 0; i < 20; ++i )
		{
			EffectManager.Create( "Effect/Common/PolyParticle", tLegR.position, UnityEngine.Random.rotation );
		}

		// 地面から出る魂
		for( int i = 0; i < 6; ++i )
		{
			EffectManager.Create( "Effect/Rin/AfterKick2/AfterKick2", tLegR.position, UnityEngine.Random.rotation );
		}

		// Cleared right after the hit, with 19 frames of the animation left.
		pOverWriteAnimPosZ = false;

		yield return new WaitForSeconds( FrameToTime( 19 ) );

		IsPlaying = false;
	}
}
