/*
 * Runs the firing phase of the second shot as a coroutine. A ball grows at the Bone_014 eye, is
 * released to move under its own script, and is shrunk in steps and flashed. It is then replaced
 * by a beam attached to that bone while a liner effect runs. The beam appears 162 frames in and
 * the coroutine ends after 287, while GetEffectDelta reports a fixed 250. The ball and liner live
 * in fields so End can destroy them if the action stops early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossShot2Exec : IActionBase
{
	public AnimationClip	AnimName;

	GameObject m_effectBall;
    GameObject m_effectLiner;
	

	public	override	float	GetEffectDelta()		{	return FrameToTime(250);	}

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

		CameraManager.Inst.Shake(CameraManager.ShakeTimeType.VeryShort, CameraManager.ShakeDir.UpDown, 1.0f);

		EffectManager.Create("Effect/Boss/AttackReadyShock", tEye.position, Quaternion.LookRotation(Vector3.up));

        for (int i = 0; i < 3; i++)
            EffectManager.Create("Effect/Boss/Shot2ExecBossRing", tEye.position, Random.rotation);
        
		EffectManager.Create("Effect/Boss/SmokeAroundBoss", tObj.position, Quaternion.identity);

		m_effectBall = EffectManager.Create("Effect/Boss/Shot2ExecBossBall", tEye.position, Quaternion.LookRotation(Vector3.up));
		// Parenting the ball to the eye bone makes it follow the animation while it charges.
		m_effectBall.transform.parent = tEye;

		EffectManager.Create("Effect/Boss/Shot2ExecBossRising", tObj.position, Quaternion.identity);
		
		GameObject go_cloud = EffectManager.Create("Effect/Boss/Shot2ExecBossCloud", tEye.position, Quaternion.identity);
		PositionTracer cloud_tracer = go_cloud.GetComponent<PositionTracer>();
		// The cloud is not parented; instead its PositionTracer is given the eye bone to follow.
		cloud_tracer.Target = tEye;

		Singleton<SoundPlayer>.instance.playSE("se_e3_shot2_flush");

		yield return new WaitForSeconds(FrameToTime(116));

		BossEffectShot2ExecBall ball_script = m_effectBall.GetComponent<BossEffectShot2ExecBall>();
		// The ball is unparented before its script is enabled, so its motion comes from that
		// script rather than the bone.
		m_effectBall.transform.parent = null;
		ball_script.enabled = true;

        // The particle array is captured once and reused for the later shrink steps.
        ParticleSystem[] particles = m_effectBall.GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem ps in particles)
        {
            ps.startSize *= 0.75f;
        }

		EffectManager.Create("Effect/Boss/Shot2ExecEvlevex", tEye.position, Quaternion.identity);
		EffectManager.Create("Effect/Boss/AttackReadyShock", tEye.position, Quaternion.LookRotation(Vector3.up));
		EffectManager.Create("Effect/Boss/Shot2ExecBossFlash", tEye.position, Quaternion.identity);
		EffectManager.Create("Effect/Boss/SmokeAroundBoss", tObj.position, Quaternion.identity);

		Singleton<SoundPlayer>.instance.playSE("se_e3_shot2_exec");

		CameraManager.Inst.Shake(CameraManager.ShakeTimeType.VeryShort, CameraManager.ShakeDir.UpDown, 1.0f);

		yield return new WaitForSeconds(FrameToTime(5));

        foreach (ParticleSystem ps in particles)
        {
            ps.startSize *= 0.75f;
        }

		yield return new WaitForSeconds(FrameToTime(5));

        foreach (ParticleSystem ps in particles)
        {
            // The shrink steps compound, so each startSize ends at 0.75 × 0.75 × 0.5 = 0.28125 of
            // its value when captured.
            ps.startSize *= 0.5f;
        }

		yield return new WaitForSeconds(FrameToTime(5));

		for (int i = 0; i < 2; i++)
		{
			// Two flashes are made one frame apart, each parented to the ball so it travels with
			// it.
			GameObject go_BallFlash = EffectManager.Create("Effect/Boss/Shot2ExecBossBallFlash", m_effectBall.transform.position, Quaternion.LookRotation(Vector3.up));
			go_BallFlash.transform.parent = m_effectBall.transform;
			yield return new WaitForSeconds(FrameToTime(1));
		}

		yield return new WaitForSeconds(FrameToTime(5));

		// Each small flash lands at a random point within 5 units of the ball, with its first
		// child's particle start size halved.
		Vector3 pos = m_effectBall.transform.position + 5.0f * Random.insideUnitSphere;
		{
			GameObject evlevex_s = EffectManager.Create(EffectManager.EffectType.EvlevexFlush, pos);
			evlevex_s.transform.GetChild(0).particleSystem.startSize *= 0.5f;
		}

		yield return new WaitForSeconds(FrameToTime(5));

		Vector3 pos2 = m_effectBall.transform.position + 5.0f * Random.insideUnitSphere;
		{
			GameObject evlevex_s = EffectManager.Create(EffectManager.EffectType.EvlevexFlush, pos2);
			evlevex_s.transform.GetChild(0).particleSystem.startSize *= 0.5f;
		}

		yield return new WaitForSeconds(FrameToTime(19));

		CameraManager.Inst.Shake(CameraManager.ShakeTimeType.Long, CameraManager.ShakeDir.UpDown, 1.0f);

		// The beam aims along the eye bone's negative right axis and is parented to the bone, so
		// it sweeps with the animation. The ball is destroyed only once the beam exists.
		GameObject go_beam = EffectManager.Create("Effect/Boss/Shot2ExecBossBeam", tEye.position, Quaternion.LookRotation(-tEye.right));
		go_beam.transform.parent = tEye;
		Object.Destroy(m_effectBall);

		// The liner is placed at the world origin, turned 180 degrees about Y and independent of
		// the boss. It is destroyed 110 frames later.
		m_effectLiner = EffectManager.Create("Effect/Boss/BossLiner", Vector3.zero, Quaternion.Euler(0.0f, -180.0f, 0.0f));

		yield return new WaitForSeconds(FrameToTime(5));

		EffectManager.Create("Effect/Boss/BossEffectFragmentUpperEmitter", tObj.position, tObj.rotation);

		yield return new WaitForSeconds(FrameToTime(105));

		EffectManager.Create("Effect/Boss/SmokeAroundBoss", tObj.position, Quaternion.identity);
        Object.Destroy(m_effectLiner);

		yield return new WaitForSeconds(FrameToTime(15));

		// IsPlaying is cleared only after the trailing 15-frame wait.
		IsPlaying	= false;
	}

	public override void End()
	{
		// These are destroyed here in case the action ends before the coroutine reaches its own
		// cleanup steps.
		Object.Destroy(m_effectBall);
        Object.Destroy(m_effectLiner);
		base.End();
	}
}
