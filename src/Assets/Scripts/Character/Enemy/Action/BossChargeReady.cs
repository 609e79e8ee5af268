/*
 * Charge wind-up. It recentres the boss, plays AnimName and the ready sound, and releases shock
 * effects at the eye bone. Next comes an effect 2.5 units above the boss, and last a ground effect
 * that it keeps a handle to. IsPlaying clears after 4 + 24 + 15 + 76 = 119 frames.
 */
using UnityEngine;
using System.Collections;

public class BossChargeReady : IActionBase {
    public AnimationClip AnimName = null;

    /// <summary>
    /// Only the ground effect is tracked, so End can remove it; the other effects are not kept.
    /// </summary>
    private GameObject m_ground = null;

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

        Singleton<SoundPlayer>.instance.playSE("se_e3_charge_ready");
        
        yield return new WaitForSeconds(FrameToTime(4));

        EffectManager.Create("Effect/Boss/ChargeReadyShockWave", tEye.position, Quaternion.LookRotation(Vector3.up));
        EffectManager.Create("Effect/Boss/ChargeReadyShockRing", tEye.position, Quaternion.LookRotation(Vector3.up));

        yield return new WaitForSeconds(FrameToTime(24));

        Vector3 spin_pos = t.position + Vector3.up * 2.5f;

        EffectManager.Create("Effect/Boss/ShotAfterBoss", spin_pos, Quaternion.Euler(24.0f, 1.0f, 331.0f));

        yield return new WaitForSeconds(FrameToTime(15));

        m_ground = EffectManager.Create("Effect/Boss/ChargeReadyBossGround", t.position, Quaternion.LookRotation(Vector3.up));

        yield return new WaitForSeconds(FrameToTime(76));

        IsPlaying = false;
    }

    /// <summary>
    /// ActionSequencer calls End when another action replaces this one, so the ground effect is
    /// cleared at the switch before the base End runs.
    /// </summary>
    public override void End() {
        Destroy(m_ground);
        base.End();
    }
}
