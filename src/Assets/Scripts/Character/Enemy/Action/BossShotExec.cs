/*
 * Fires the first shot as a coroutine. A ball and shock appear at the Bone_014 eye; after 53
 * frames, the value GetEffectDelta reports, the beam is created. The ball is removed two frames
 * later, an after effect is added 36 frames on, and the beam is destroyed 4 frames after that.
 * Only the ball is held in a field for End; the beam is a local removed only by the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossShotExec : IActionBase
{
	public AnimationClip	AnimName;
	GameObject m_effectBall;

	public override float GetEffectDelta()		{	return FrameToTime(53);	}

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

		m_effectBall = EffectManager.Create("Effect/Boss/ShotExecBossBall", tEye.position, tObj.rotation);
		EffectManager.Create("Effect/Boss/ShotExecShock", tEye.position, tObj.rotation);

		CameraManager.Inst.Shake(CameraManager.ShakeTimeType.VeryShort, CameraManager.ShakeDir.UpDown, 1.0f);

		Singleton<SoundPlayer>.instance.playSE("se_e3_shot_flush");

		yield return new WaitForSeconds(FrameToTime(53));

		CameraManager.Inst.Shake(CameraManager.ShakeTimeType.Short, CameraManager.ShakeDir.Random, 1.0f); 
		Singleton<SoundPlayer>.instance.playSE("se_e3_shot_exec");

		// The beam tilts slightly downward: forward minus 0.15 of up is about 8.5 degrees below
		// the boss's facing.
		Quaternion beam_rot = Quaternion.LookRotation(tObj.forward - 0.15f * tObj.up);
		GameObject go_boss_beam = EffectManager.Create("Effect/Boss/ShotExecBossBeam", tEye.position, beam_rot);

		EffectManager.Create("Effect/Boss/ChargeReadyShockWave", tEye.position, Quaternion.LookRotation(Vector3.up));
		// The beam shock, and later the after effect, reuse beam_rot so they line up with the
		// beam.
		EffectManager.Create("Effect/Boss/ShotExecBossBeamShock", tEye.position, beam_rot);
		EffectManager.Create("Effect/Boss/SmokeAroundBoss", tObj.position, Quaternion.identity);

		yield return new WaitForSeconds(FrameToTime(2));

		// ビームのフリッシュが終わったのでボールは消えます

		Object.Destroy(m_effectBall);

		yield return new WaitForSeconds(FrameToTime(36));

		EffectManager.Create("Effect/Boss/ShotExecBossBeamAfter", tEye.position, beam_rot);

		// 最後のフラッシュ

		yield return new WaitForSeconds(FrameToTime(4));

		Object.Destroy(go_boss_beam);

		yield return new WaitForSeconds(FrameToTime(10));

		IsPlaying	= false;
	}

	public override void End()
	{
		Object.Destroy(m_effectBall);
		base.End();
	}
}
