/*
 * Plays the charge clip and sounds. It spawns a flash and smoke spread between the two arm
 * controls, a scaled smoke puff between the legs and a moving smoke on each arm. Four frames later
 * a ready effect appears between the legs. IsPlaying clears after 90 more frames, and the arm
 * smoke and ready effect keep running until End destroys them.
 */
using UnityEngine;
using System.Collections;

public class ActionReadyCharge : IActionBase
{
	public AnimationClip Anim;

	GameObject m_effectKemuriMoveL;
	GameObject m_effectKemuriMoveR;
	GameObject m_effectReady;

	void Start()
	{
	}

	//--- アクション開始 ---//
	public override IEnumerator Action(GameObject iObject)
	{
		mAnimation = iObject.GetComponent<Animation>();
		pOverWriteAnimPosZ = true;
		pRootNodeName = "base";
		pTargetDistanceBase = 7.0f;

		Transform t = transform;
		// The four control paths are spelled with different prefixes (ctl_, Ctr_, ctr_), and each
		// must match the armature exactly.
		Transform leg_r = transform.parent.Find( "Armature/base/ctl_Leg_R" );
		Transform leg_l = transform.parent.Find( "Armature/base/Ctr_Leg_L" );
		Transform arm_r = transform.parent.Find( "Armature/base/ctl_Arm_R" );
		Transform arm_l = transform.parent.Find( "Armature/base/ctr_Arm_L" );

		mAnimation.Play( Anim.name );

		// 着弾音
		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack_return2", 0.75f );
		Singleton<SoundPlayer>.instance.playSE( "se_rin_charge_after", 0.1f );

		yield return new WaitForSeconds( FrameToTime(1) );

		// 0.5*(a+b) is the midpoint, so arms at x=-1 and x=1 place the flash at x=0.
		EffectManager.Create( "Effect/Common/NakanoFlash", 0.5f*(arm_r.position + arm_l.position), Quaternion.identity );

		// 当たったところに出る黒煙
		GameObject e_smoke = EffectManager.Create( EffectManager.EffectType.SmokeAround,
		                                           0.5f*(leg_l.position + leg_r.position), Quaternion.LookRotation(t.up) );
		e_smoke.particleSystem.startSize *= 1.5f;
		e_smoke.transform.localScale *= 1.5f;
		
		EffectManager.Create( "Effect/Rin/KemuriSpread",0.5f*(arm_r.position + arm_l.position), Quaternion.identity );
	
		m_effectKemuriMoveL = EffectManager.Create( "Effect/Rin/KemuriMove", arm_l.position, Quaternion.identity );
		// Each smoke is parented so it follows its arm through the animation.
		m_effectKemuriMoveL.transform.parent = arm_l;
		m_effectKemuriMoveR = EffectManager.Create( "Effect/Rin/KemuriMove", arm_r.position, Quaternion.identity );
		m_effectKemuriMoveR.transform.parent = arm_r;

		yield return new WaitForSeconds( FrameToTime(4) );

		m_effectReady = EffectManager.Create( "Effect/Rin/ChargeReady", 0.5f*(leg_l.position + leg_r.position),  Quaternion.identity );

		yield return new WaitForSeconds( FrameToTime(90) );

		IsPlaying = false;
	}

	/// <summary>
	/// The three held effects are destroyed before the base cleanup runs.
	/// </summary>
	public override void End()
	{
		Destroy( m_effectKemuriMoveL );
		Destroy( m_effectKemuriMoveR );
		Destroy( m_effectReady );

		base.End();
	}
}
