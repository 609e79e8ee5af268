/*
 * Charges the second shot as a coroutine. After the animation and sound start, a flash burst
 * appears half a unit below the Bone_014 eye. Over the next 46 frames a ball and a cloud are
 * attached to the eye and ground smoke is attached to the boss root, and IsPlaying clears 50
 * frames after that. These three effects are kept in fields and stay alive after the coroutine
 * finishes; End destroys them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossShot2Ready : IActionBase
{
	public AnimationClip	AnimName;

	GameObject m_effectBall;
	GameObject m_effectCloud;
    GameObject m_effectGround;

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

		Singleton<SoundPlayer>.instance.playSE("se_e3_shot2_ready");

		yield return new WaitForSeconds(FrameToTime(1));

		Vector3 flash_pos = tEye.position - 0.5f * Vector3.up;
		EffectManager.Create("Effect/Boss/ShotReadyBoss",		flash_pos, Quaternion.LookRotation(Vector3.up));
		// ShotReadyBoss is created twice, at the same spot and with the same rotation.
		EffectManager.Create("Effect/Boss/ShotReadyBoss",		flash_pos, Quaternion.LookRotation(Vector3.up));
		EffectManager.Create("Effect/Boss/ShotReadyEvlevex",		flash_pos, Quaternion.identity);
		EffectManager.Create("Effect/Boss/ShotReadyBossSpreadEmit",	flash_pos, Quaternion.LookRotation(Vector3.up));

		yield return new WaitForSeconds(FrameToTime(16));

		m_effectBall = EffectManager.Create("Effect/Boss/Shot2ReadyBossBall", tEye.position, Quaternion.LookRotation(Vector3.up));
		m_effectBall.transform.parent = tEye;

		yield return new WaitForSeconds(FrameToTime(30));

		m_effectCloud = EffectManager.Create("Effect/Boss/Shot2ReadyBossCloud", tEye.position, Quaternion.identity);
		m_effectCloud.transform.parent = tEye;
        // The ground smoke is parented to the root rather than the eye, so it follows the boss
        // body.
        m_effectGround = EffectManager.Create("Effect/Boss/SmokeAroundBossP", tObj.position, Quaternion.identity);
        m_effectGround.transform.parent = tObj;

		yield return new WaitForSeconds(FrameToTime(50));

		IsPlaying = false;
	}

	public override void End()
	{
		Object.Destroy(m_effectBall);
		Object.Destroy(m_effectCloud);
        Object.Destroy(m_effectGround);
		base.End();
	}
}
