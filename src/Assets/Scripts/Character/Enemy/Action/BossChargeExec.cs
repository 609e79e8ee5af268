/*
 * Charge strike. It recentres the boss, plays AnimName and a flash sound, and releases ground
 * shocks at the boss's position. On a frame schedule it shakes the camera, fires two bursts of 100
 * fragments ten frames apart, adds two rising effects and switches on the boss's child thunder
 * emitter. IsPlaying clears after 4 + 18 + 10 + 30 = 62 frames.
 */
using UnityEngine;
using System.Collections;

public class BossChargeExec : IActionBase {
	public AnimationClip AnimName = null;
	public override IEnumerator Action(GameObject iObject) {
		mAnimation = iObject.GetComponent<Animation>();
		pOverWriteAnimPosZ = true;
		pRootNodeName = "boss";

        pTargetDistanceBase = 10.0f;
        Transform tEye = transform.parent.Find("Armature/Bone_014");
        Transform t = transform.parent;
        if( t != null )
            t.localPosition = Vector3.zero;

		mAnimation.Play(AnimName.name);

        Singleton<SoundPlayer>.instance.playSE("se_e3_charge_flush");

        yield return new WaitForSeconds(FrameToTime(4));

        EffectManager.Create("Effect/Boss/ChargeExecBossGroundShock", t.position, Quaternion.LookRotation(Vector3.up));
        EffectManager.Create("Effect/Boss/ChargeReadyShockWave", t.position, Quaternion.LookRotation(Vector3.up));
        EffectManager.Create("Effect/Boss/ChargeReadyShockRing", t.position, Quaternion.LookRotation(Vector3.up));

        yield return new WaitForSeconds(FrameToTime(18));

        // The shake lands 4 + 18 = 22 frames in, together with the down effect and the first
        // fragment burst.
        CameraManager.Inst.Shake(CameraManager.ShakeTimeType.Normal, CameraManager.ShakeDir.UpDown, 1.0f);

        EffectManager.Create("Effect/Boss/ChargeExecBossDown", t.position, Quaternion.LookRotation(Vector3.up));
        
        // burst effect
        for (int i = 0; i < 100; ++i) {
            EffectManager.Create("Effect/Boss/Fragment", t.position, Quaternion.Euler(0.0f, UnityEngine.Random.Range(0.0f, 360.0f), 0.0f));
        }

        yield return new WaitForSeconds(FrameToTime(10));

        // burst effect
        for (int i = 0; i < 100; ++i) {
            EffectManager.Create("Effect/Boss/Fragment", t.position, Quaternion.Euler(0.0f, UnityEngine.Random.Range(0.0f, 360.0f), 0.0f));
        }

        EffectManager.Create("Effect/Boss/AttackRisingBoss", t.position, Quaternion.LookRotation(Vector3.up));
        // The second rising effect sits one unit higher than the first, stacking the two.
        EffectManager.Create("Effect/Boss/AttackRisingBoss", t.position + Vector3.up, Quaternion.LookRotation(Vector3.up));

        // This action leaves the emitter enabled when it ends; BossDead switches it off again.
        BossEffectChargeThunderEmitter scr_thunder_emitter = t.GetComponentInChildren<BossEffectChargeThunderEmitter>();
        scr_thunder_emitter.enabled = true;

        yield return new WaitForSeconds(FrameToTime(30));

        IsPlaying = false;
	}
}
