/*
 * Runs the enemy's attack by resetting the root node, playing the clip, and spawning dash, smoke,
 * spark and scratch effects with sounds at fixed frame offsets. The hit comes at frame 38 and the
 * ground effects 2 frames later. IsPlaying clears 24 frames after that, 64 frames in all.
 */
using UnityEngine;
using System.Collections;

public class EnemyActionAttack : IActionBase {
  public AnimationClip AnimAttack = null; 

  /// <summary>
  /// 38 frames is the same delay the coroutine waits before its hit sounds.
  /// </summary>
  public override float GetEffectDelta() {
    return FrameToTime( 38 );
  }

  public override IEnumerator Action(GameObject iObject) {
    mAnimation = iObject.GetComponent <Animation>();

    pOverWriteAnimPosZ = true;
    pRootNodeName = "root";

    Transform t = GetTransform(pRootNodeName);
    if( null != t ) {
      t.localPosition = Vector3.zero;
    }

    mAnimation.Play(AnimAttack.name);
    // ClampForever holds the last pose after the clip ends instead of wrapping back to the first
    // frame.
    mAnimation[AnimAttack.name].wrapMode = WrapMode.ClampForever;
	  Singleton<SoundPlayer>.instance.playSE("se_e1_attack_jump");

    Quaternion q = Quaternion.LookRotation(transform.position - transform.forward );

    GameObject go_back = EffectManager.Create(EffectManager.EffectType.DashGround, transform.position, q);

    GameObject go_smoke_s = EffectManager.Create(EffectManager.EffectType.SmokeAround, transform.position);
    go_smoke_s.transform.localScale *= 2.0f;
    go_smoke_s.particleSystem.startSize *= 2.0f;
    //0-38
    yield return new WaitForSeconds(FrameToTime(38));
    Singleton<SoundPlayer>.instance.playSE("se_e1_attack_exec");
    Singleton<SoundPlayer>.instance.playSE("se_e1_step");

    yield return new WaitForSeconds(FrameToTime(2));

    Transform hips = transform.parent.Find("Armature/root");
    // The root bone is read here, after 40 frames of the clip, so the effects follow its moved
    // position.
    q = Quaternion.LookRotation(hips.position - hips.forward);
    Vector3 smoke_pos  = hips.position - transform.forward;
    GameObject go_smoke = EffectManager.Create(EffectManager.EffectType.SmokeAround, smoke_pos);
    go_smoke.transform.localScale *= 2.0f;
    go_smoke.particleSystem.startSize *= 1.5f;

    // Five sparks are spawned on the same spot with one shared rotation.
    for( int i = 0;  i < 5; ++i ) {
      EffectManager.Create(EffectManager.EffectType.SparkGround,hips.position , q);
    }
    

    Transform nj = transform.parent.Find("Armature/root/Bone_000/Bone_001/Bone_002/Bone_000_R/Bone_000_R_000");
    Quaternion q_att = transform.rotation;
    Vector3 v_euler = q_att.eulerAngles;
    // The scratch effect is tilted 15 degrees about X from the enemy's facing.
    v_euler.x += 15.0f;
    q_att.eulerAngles = v_euler;

    EffectManager.Create(EffectManager.EffectType.Scratch2R, nj.position, q_att);

    yield return new WaitForSeconds(FrameToTime(24));
    IsPlaying = false;
  }
}
