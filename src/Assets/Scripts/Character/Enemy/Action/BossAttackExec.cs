/*
 * Boss attack step as an action coroutine. It recentres the boss, plays AnimName, and sprays smoke
 * and 20 sparks. Then on a frame schedule it plays two sounds, shakes the camera, raises three
 * ground spikes and a 100-piece fragment burst at the eye bone, and clears IsPlaying after 74
 * frames in total.
 */
using UnityEngine;
using System.Collections;

public class BossAttackExec : IActionBase {
	public AnimationClip AnimName = null;
	/// <summary>
	/// 39 + 6 + 1 = 46 frames, the wait before the spikes and burst appear in Action.
	/// </summary>
	public override float GetEffectDelta(){ return ( FrameToTime(46) ); }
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

        EffectManager.Create("Effect/Boss/SmokeAroundBoss", t.position, Quaternion.identity);
        
        for (int i = 0; i < 20; ++i) {
            // Each spark points forward, tilted up by 0.33 and swung sideways by up to half a unit
            // along this action's right axis.
            Quaternion rot = Quaternion.LookRotation(t.forward + 0.33f * Vector3.up + transform.right * UnityEngine.Random.Range(-0.5f, 0.5f));
            EffectManager.Create(EffectManager.EffectType.SparkGround, t.position, rot);
        }

        Singleton<SoundPlayer>.instance.playSE("se_e3_attack_flush");

        yield return new WaitForSeconds(FrameToTime(39));

        Singleton<SoundPlayer>.instance.playSE("se_e3_attack_exec");

        yield return new WaitForSeconds(FrameToTime(6));

        CameraManager.Inst.Shake(CameraManager.ShakeTimeType.Normal, CameraManager.ShakeDir.UpDown, 1.0f);

        yield return new WaitForSeconds(FrameToTime(1));

        // ground spike
        for (int i = 0; i < 3; ++i) {
            // The spikes sit 0, 1.5 and 3 units ahead of the eye bone along the boss's forward
            // axis, flattened onto y = 0.
            Vector3 needle_pos = tEye.position + t.forward * i * 1.5f;
            needle_pos.y = 0.0f;

            EffectManager.Create("Effect/Boss/GroundNeedle", needle_pos, Quaternion.LookRotation(Vector3.up));
        }

        // burst effect
        for (int i = 0; i < 100; ++i) {
            EffectManager.Create("Effect/Boss/Fragment", tEye.position, Quaternion.Euler(0.0f, UnityEngine.Random.Range(0.0f, 360.0f), 0.0f));
        }        
        EffectManager.Create("Effect/Boss/AttackRisingBoss", tEye.position, Quaternion.LookRotation(Vector3.up));

        yield return new WaitForSeconds(FrameToTime(28));

        IsPlaying = false;
	}
}
