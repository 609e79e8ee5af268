/*
 * Charges the first shot as a coroutine. After the animation and sound start, a flash burst is
 * placed one unit above the Bone_014 eye. Sixteen frames later a ball is attached to the eye, and
 * IsPlaying clears after another 76 frames. The ball stays alive after the coroutine finishes and
 * is destroyed only by End.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossShotReady : IActionBase
{
	public AnimationClip	AnimName;

	GameObject m_effectBall;

	public override IEnumerator	Action( GameObject iObject )
	{
		mAnimation		= iObject.GetComponent<Animation>();
		pOverWriteAnimPosZ	= true;
		pRootNodeName	= "boss";
		pTargetDistanceBase	= 10.0f;

		Transform tEye = gameObject.transform.parent.Find("Armature/Bone_014");
		Transform tObj = gameObject.transform.parent;
		if (tObj != null)
			tObj.localPosition = Vector3.zero;

		mAnimation.Play(AnimName.name);

		Singleton<SoundPlayer>.instance.playSE("se_e3_shot_ready");

		yield return new WaitForSeconds(FrameToTime(1));

		// Here the flash sits one unit above the eye, whereas the second shot's charge places it
		// half a unit below.
		Vector3 flash_pos = tEye.position + 1.0f * Vector3.up;


		EffectManager.Create("Effect/Boss/ShotReadyBoss",		
                             flash_pos, 
                             Quaternion.LookRotation(Vector3.up));

		EffectManager.Create("Effect/Boss/ShotReadyBoss",		
                             flash_pos, 
                             Quaternion.LookRotation(Vector3.up));

		EffectManager.Create("Effect/Boss/ShotReadyEvlevex",		
                             flash_pos, 
                             Quaternion.identity);

		EffectManager.Create("Effect/Boss/ShotReadyBossSpreadEmit",	
                             flash_pos, 
                             Quaternion.LookRotation(Vector3.up));

		yield return new WaitForSeconds(FrameToTime(16));

		m_effectBall = EffectManager.Create(
                                            "Effect/Boss/ShotReadyBossBall", 
                                            tEye.position, 
                                            Quaternion.LookRotation(Vector3.up));

		// Parenting keeps the ball on the eye as the animation moves it.
		m_effectBall.transform.parent = tEye;

		yield return new WaitForSeconds(FrameToTime(76));

		IsPlaying = false;
	}

	public override void End()
	{
		Object.Destroy(m_effectBall);
		base.End();
	}
}
