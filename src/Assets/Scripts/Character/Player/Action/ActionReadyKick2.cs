/*
 * Works like the first kick wind-up, with a backward-facing scratch and smoke after 5 frames. It
 * also puts moving smoke on the right leg control from the start, and 5 frames after the scratch
 * swaps it for a charge effect on the same leg. Both leg effects are held in fields so End can
 * destroy whichever still exists.
 */
using UnityEngine;
using System.Collections;

public class ActionReadyKick2 : IActionBase
{
	public GameObject EffectScratch;
	public GameObject EffectSmoke;
	public AnimationClip AnimReadyKick;

	GameObject m_effectKemuriMove;
	GameObject m_effectKemuriPower;

	void Start()
	{	
	}

	public override IEnumerator Action(GameObject iObject)
	{
		Animation animation = iObject.GetComponent<Animation>();
		animation.Play( AnimReadyKick.name );
		
		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack2_ready", 2.0f );

		Transform leg_r = iObject.transform.FindChild( "Armature/base/ctl_Leg_R" );
		m_effectKemuriMove = EffectManager.Create( "Effect/Rin/KemuriMove", leg_r.position, Quaternion.identity );
		m_effectKemuriMove.transform.parent = leg_r;

		yield return new WaitForSeconds( FrameToTime(5) );

		Vector3 pos = iObject.transform.position;
		Quaternion quat = iObject.transform.rotation;
		pos += Vector3.up*0.5f;
		pos -= iObject.transform.forward*1.0f;
		quat *= Quaternion.AngleAxis( 180.0f, Vector3.up );
		Instantiate( EffectScratch, pos, quat );
		
		Vector3 sc_pos = iObject.transform.position - iObject.transform.forward;
		Instantiate( EffectSmoke, sc_pos, quat );

		yield return new WaitForSeconds( FrameToTime(5) );

		EffectManager.Create( "Effect/Rin/KemuriSpread", leg_r.position, Quaternion.identity );
		m_effectKemuriPower = EffectManager.Create( "Effect/Rin/KickCharge", leg_r.position, Quaternion.identity );
		m_effectKemuriPower.transform.parent = leg_r;

		// Once KickCharge has taken over, the moving smoke is destroyed so only the charge effect
		// stays on the leg.
		Destroy( m_effectKemuriMove );

		yield return new WaitForSeconds( FrameToTime(115) );

		IsPlaying = false;
	}

	public override void End()
	{		
		Destroy( m_effectKemuriMove );
		Destroy( m_effectKemuriPower );

		base.End();
	}
}
