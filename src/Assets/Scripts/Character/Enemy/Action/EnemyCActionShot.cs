/*
 * Plays the cannon-shot sequence as a coroutine, timed by frame counts passed to FrameToTime. It
 * starts the shot animation and the flush sound, then scatters ground sparks and a landing burst
 * at this object's position. After 40 frames it places a ring at the cannon bone, and 10 frames
 * later it plays the fire sound and a large smoke burst. After 2 more frames it shakes the camera,
 * and after a further 10 frames it clears IsPlaying.
 */
using UnityEngine;
using System.Collections;

public class EnemyCActionShot : IActionBase
{
	public AnimationClip	AnimShot;		// アニメーション

	override public float GetEffectDelta()
	{
		return FrameToTime( 54 );
	}	

	override public IEnumerator Action( GameObject iObject )
	{
		mAnimation = iObject.GetComponent<Animation>();
		mAnimation.Play( AnimShot.name );
		// Set after Play so this clip plays once instead of looping.
		mAnimation[ AnimShot.name ].wrapMode = WrapMode.Once;

		Singleton<SoundPlayer>.instance.playSE( "se_e2_shot_flush" );

		// 地面に火花を出す
		for( int i = 0; i < 16; ++i )
		{
			// Each of the 16 sparks gets a random heading around the vertical axis and a pitch
			// between the two bounds.
			Quaternion rot = Quaternion.Euler( Random.Range( -5.0f, -10.0f ), Random.Range( 0.0f, 360.0f ), 0.0f );
			EffectManager.Create( EffectManager.EffectType.SparkGround, transform.position, rot );
		}

		// 地面出た時にエフェクト
		GameObject landing_s = EffectManager.Create( EffectManager.EffectType.EnemyCLanding, transform.position );
		// The scaled burst is larger than the default one.
		landing_s.transform.localScale = landing_s.transform.localScale * 1.666f;

		yield return new WaitForSeconds( FrameToTime( 40 ) );

		// 大砲のエフェクト
		Transform cannon = transform.parent.Find( "Armature/base/root/Bone_001/Bone_002/Bone_003" );
		// The ring sits one unit ahead of the cannon bone, along this object's own forward rather
		// than the bone's.
		Vector3 pos = cannon.position + transform.forward;
		// The parent's forward is tilted down by a quarter unit, so the ring faces slightly toward
		// the ground.
		Quaternion rot_c = Quaternion.LookRotation( transform.parent.forward - 0.25f * Vector3.up );
		EffectManager.Create( EffectManager.EffectType.EnemyCShotRing, pos, rot_c );

		yield return new WaitForSeconds( FrameToTime( 10 ) );

		Singleton<SoundPlayer>.instance.playSE( "se_e2_shot_exec" );

		// 大砲から出る煙
		GameObject smoke_s = EffectManager.Create( EffectManager.EffectType.SmokeAround, transform.position );
		smoke_s.transform.localScale = smoke_s.transform.localScale * 4.0f;
		// Smoke object scale (×4) and particle start size (×3) are raised separately, so the burst
		// is both wider and made of bigger puffs.
		smoke_s.particleSystem.startSize = smoke_s.particleSystem.startSize * 3.0f;

		yield return new WaitForSeconds( FrameToTime( 2 ) );

		// カメラシェイク
		EffectManager.Create( EffectManager.EffectType.ShakeMainCamera );

		yield return new WaitForSeconds( FrameToTime( 10 ) );

		// Cleared after 62 frames of waits in total.
		IsPlaying = false;
	}
}
