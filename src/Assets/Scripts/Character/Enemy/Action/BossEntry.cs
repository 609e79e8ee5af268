/*
 * Plays the boss entry sequence as a coroutine. The animation and entry sound start at once; timed
 * waits then stage a shadow, a ground scratch with camera shake, rising smoke and sparks, shock
 * effects, a bridge break and ten upward spark bolts. The spark emitter is kept in m_emitter so
 * End can destroy it if the action is cut short. The shadow is a local and is destroyed only when
 * the coroutine reaches its end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BossEntry : IActionBase
{
	public AnimationClip	AnimName;
    GameObject m_emitter;

	public override IEnumerator	Action( GameObject iObject )
	{
		// These base fields are set before anything plays. The parent is moved to its local origin
		// so every effect below is positioned from it after the move.
		mAnimation		= iObject.GetComponent<Animation>();
		pOverWriteAnimPosZ	= true;
		pRootNodeName	= "boss";
		pTargetDistanceBase	= 10.0f;

		Transform tObj = gameObject.transform.parent;
		if (tObj != null)
			tObj.localPosition = Vector3.zero;

		mAnimation.Play(AnimName.name);

		Singleton<SoundPlayer>.instance.playSE("se_e3_entry");

		yield return new WaitForSeconds(FrameToTime(1));

		// The shadow sits 1.5 units behind the parent along its facing.
		Vector3 shadow_pos = tObj.position - 1.5f * tObj.forward;
		GameObject go_shadow = EffectManager.Create("Effect/Boss/BossEntryShadow", shadow_pos, Quaternion.identity);
       
		yield return new WaitForSeconds(FrameToTime(169));

		EffectManager.Create("Effect/Boss/BossEntryScratch", tObj.position, Quaternion.LookRotation(-Vector3.up));
		CameraManager.Inst.Shake(CameraManager.ShakeTimeType.Normal, CameraManager.ShakeDir.UpDown, 1.0f);
		yield return new WaitForSeconds(FrameToTime(2));

		EffectManager.Create("Effect/Boss/BossEntryRising", tObj.position, Quaternion.LookRotation(Vector3.up));
		EffectManager.Create("Effect/Boss/BossEntrySmoke", tObj.position, Quaternion.LookRotation(Vector3.up));
		EffectManager.Create("Effect/Boss/BossEntrySmokeHeavy", tObj.position, Quaternion.LookRotation(Vector3.up));
		m_emitter = EffectManager.Create("Effect/Boss/BossDeadParticleEmitter", tObj.position, tObj.rotation);
		BossEffectDeadEmitter scr_spark_emitter = m_emitter.GetComponent<BossEffectDeadEmitter>();
		m_emitter.particleSystem.startSpeed *= 1.0f;
		m_emitter.particleSystem.startLifetime *= 2.5f;
		m_emitter.particleSystem.gravityModifier *= 1.0f;
		// Lifetime is stretched 2.5 times before a single manual burst of 50 particles.
		m_emitter.particleSystem.Emit(50);

		EffectManager.Create("Effect/Boss/AttackReadyShock", tObj.position, tObj.rotation);
		EffectManager.Create("Effect/Boss/BossDeadBurstShock", tObj.position, tObj.rotation);
        EffectManager.Create("Effect/Boss/BossDeadShock", tObj.position, tObj.rotation);

		yield return new WaitForSeconds(FrameToTime(2));

		BridgeManager.Inst.Break();

		for (int i = 0; i < 10; i++)
		{
			// Each bolt starts 9 units below the boss and points up with a random sideways tilt of
			// up to 0.25, so the ten bolts fan out.
			Vector3 dir = Vector3.up + 0.25f * Random.onUnitSphere;
			Vector3 pos = tObj.position - 9.0f * Vector3.up;
			GameObject go_thunder = EffectManager.Create("Effect/Boss/ChargeSparkBossStraight", pos, Quaternion.LookRotation(dir));
		}
       
       Object.Destroy(go_shadow);
	}


	public override void End()
	{
        Object.Destroy(m_emitter);
		base.End();
	}    
}
