/*
 * Recovery after the boss attack. It zeroes the boss's local position, plays AnimName and the
 * return sound, and drops smoke around the boss 4 frames in. It then waits 76 more frames and
 * clears IsPlaying, which ActionSequencer.IsPlaying reads to tell callers the action is over.
 */
using UnityEngine;
using System.Collections;

public class BossAttackReturn : IActionBase {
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

        Singleton<SoundPlayer>.instance.playSE("se_e3_attack_return");

        yield return new WaitForSeconds(FrameToTime(4));

        EffectManager.Create("Effect/Boss/SmokeAroundBoss", t.position, Quaternion.identity);

        yield return new WaitForSeconds(FrameToTime(76));

        IsPlaying = false;
    }
}
