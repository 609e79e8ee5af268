/*
 * Boss death sequence as a long action coroutine. It resets the root rotation and one bone's pose,
 * stops the music, plays AnimName and stops AnimName2. It then spawns a DeadTransformer fed with
 * TotalTime and a copy of DeltaCurve, shakes the camera and calls Tut.DestroyRecursive for three
 * named children. Next it builds a particle emitter and a ground effect and layers clouds,
 * converge and shock effects with a motion blur. After a final burst it stops all emission, and
 * IsPlaying clears after 736 frames in total.
 */
using UnityEngine;
using System.Collections;

public class BossDead : IActionBase {
    public AnimationClip AnimName = null;
    public AnimationClip AnimName2 = null;
    public AnimationCurve DeltaCurve = null;
    /// <summary>
    /// Cloned at the boss's pose 61 frames in; the clone must carry a BossDeadTransformer, which
    /// receives the curve, TotalTime and this transform.
    /// </summary>
    public GameObject DeadTransformer = null;

    public float TotalTime = 3.0f;
    /// <summary>
    /// Seconds passed to CameraManager.CreateMotionBlur when the converge effect appears.
    /// </summary>
    public float BlurTime = 1.5f;
    
    /// <summary>
    /// Kept so the final burst can reuse the emitter and End can destroy it; m_ground is held for
    /// the same reasons.
    /// </summary>
    private GameObject m_emitter = null;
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
        if (t != null)
            t.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);

        // The bone found at "Armature/Bone" is set to a fixed rotation if it exists, matching the
        // root rotation zeroed just above.
        Transform tResetMotion = transform.parent.Find("Armature/Bone");        
        if (tResetMotion != null) {
            Quaternion qResetMotion = Quaternion.Euler(49.48526f, 60.55756f, 5.647682f);
            tResetMotion.localRotation =  qResetMotion;
        }

        Singleton<SoundPlayer>.instance.stopBGM(3.0f);

        mAnimation.Play(AnimName.name);

        yield return new WaitForSeconds(FrameToTime(1));

        mAnimation.Stop(AnimName2.name);
        
        yield return new WaitForSeconds(FrameToTime(60));

        GameObject go_Transformer = (GameObject)Instantiate(DeadTransformer, t.position, t.rotation);
        BossDeadTransformer scr = go_Transformer.GetComponent<BossDeadTransformer>();
        // A fresh curve is filled with DeltaCurve's keys, so the transformer never shares the
        // inspector's curve object.
        scr.Curve = new AnimationCurve();
        foreach (Keyframe k in DeltaCurve.keys) {
            scr.Curve.AddKey(k);
        }
        scr.TotalTime = TotalTime;
        scr.Root = transform;

        Singleton<SoundPlayer>.instance.playSE("se_e3_dead");

        CameraManager.Inst.Shake(6.0f, null, CameraManager.ShakeDir.Random);

        Tut.DestroyRecursive(t, "EnemyBossL");
        Tut.DestroyRecursive(t, "EnemyBossR");
        Tut.DestroyRecursive(t, "EyeMove");

        yield return new WaitForSeconds(FrameToTime(30));
        
        Vector3 emitter_pos = t.position + Vector3.up * 3.0f;
        m_emitter = EffectManager.Create("Effect/Boss/BossDeadParticleEmitter", emitter_pos, t.rotation);
        // The ground point lies one unit along t.forward and 1.5 units down along t.up from the
        // emitter, which itself sits 3 units above the boss.
        Vector3 ground_pos = emitter_pos + t.forward - 1.5f * t.up;

        m_ground = EffectManager.Create("Effect/Boss/BossDeadGround", ground_pos, t.rotation);

        yield return new WaitForSeconds(FrameToTime(80));

        GameObject go = EffectManager.Create("Effect/Boss/Shot2ExecBossCloud", emitter_pos, t.rotation);
        go.transform.localScale *= 2.0f;

        go = EffectManager.Create("Effect/Boss/Shot2ExecBossCloud", emitter_pos, t.rotation);
        go.transform.localScale *= 2.5f;

        // These two waits add up to 90 frames before the converge effect and motion blur.
        yield return new WaitForSeconds(FrameToTime(60));

        yield return new WaitForSeconds(FrameToTime(30));
        
        EffectManager.Create("Effect/Boss/BossDeadConverge", ground_pos, UnityEngine.Random.rotation);

        CameraManager.Inst.CreateMotionBlur(BlurTime);

        yield return new WaitForSeconds(FrameToTime(10));

        EffectManager.Create("Effect/Boss/AttackReadyNakano", emitter_pos, t.rotation);

        yield return new WaitForSeconds(FrameToTime(8));

        EffectManager.Create("Effect/Boss/AttackReadyNakano", emitter_pos, t.rotation);

        yield return new WaitForSeconds(FrameToTime(1));

        GameObject go_changer = EffectManager.Create("Effect/Boss/BossDeadColorChanger", t.position, t.rotation);
        go_changer.transform.parent = transform.parent;
        
        yield return new WaitForSeconds(FrameToTime(18));

        // Turns off the thunder emitter that BossChargeExec enabled.
        BossEffectChargeThunderEmitter scr_thunder_emitter = t.GetComponentInChildren<BossEffectChargeThunderEmitter>();
        scr_thunder_emitter.enabled = false;

        EffectManager.Create("Effect/Boss/AttackRisingBoss", t.position, t.rotation);
        EffectManager.Create("Effect/Boss/AttackReadyShock", ground_pos, t.rotation);
        EffectManager.Create("Effect/Boss/BossDeadBurstShock", ground_pos, t.rotation);
        EffectManager.Create("Effect/Boss/BossDeadShock", ground_pos, t.rotation);
        EffectManager.Create("Effect/Boss/BossDeadNakano", ground_pos, t.rotation);

        for (int i = 0; i < 3; ++i) {
            EffectManager.Create("Effect/Boss/ChargeReadyShockWave", ground_pos, UnityEngine.Random.rotation);
            EffectManager.Create("Effect/Boss/ChargeReadyShockRing", ground_pos, UnityEngine.Random.rotation);
        }

        BossEffectDeadEmitter scr_spark_emitter = m_emitter.GetComponent<BossEffectDeadEmitter>();

        m_emitter.particleSystem.startSpeed *= 1.0f;
        // Lifetime is stretched 2.5 times for the 100 particles emitted right after.
        m_emitter.particleSystem.startLifetime *= 2.5f;
        m_emitter.particleSystem.gravityModifier *= 1.0f;
        m_emitter.particleSystem.Emit(100);

        for (int i = 0; i < 30; ++i) {
            // The 30 sparks aim mostly upward, each tilted at random by up to a quarter unit.
            Vector3 dir = Vector3.up + 0.25f * UnityEngine.Random.onUnitSphere;
            EffectManager.Create("Effect/Boss/ChargeSparkBossStraight", ground_pos, Quaternion.LookRotation(dir));
        }

        yield return new WaitForSeconds(FrameToTime(8));

        // Emission is stopped rather than the objects destroyed, so particles already alive play
        // out during the 430-frame tail; End removes the objects.
        scr_spark_emitter.SparkRate = 0.0f;

        ParticleSystem[] pss = m_emitter.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in pss) {
            ps.emissionRate = 0.0f;
        }

        ParticleSystem[] pss_ground = m_ground.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in pss_ground) {
            ps.emissionRate = 0.0f;
        }

        yield return new WaitForSeconds(FrameToTime(430));

        IsPlaying = false;
    }

    /// <summary>
    /// ActionSequencer calls End when another action takes over; it removes the emitter and ground
    /// effect kept during Action before the base End runs.
    /// </summary>
    public override void End() {
        Destroy(GetComponent<BossDeadTransformer>());
        Destroy(m_emitter);
        Destroy(m_ground);
        
        base.End();
    }
}
