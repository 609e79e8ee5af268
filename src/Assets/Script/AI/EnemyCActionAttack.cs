/*
 * Runs this enemy's attack from its "base" node, with a jump sound, dash and smoke at once.
 * Landing, camera shake and smoke come at frame 36. The strike comes at frame 54 with a shock wave
 * and six air trails ahead of the pile bone, and IsPlaying clears at frame 82.
 */
using UnityEngine;
using System.Collections;

public class EnemyCActionAttack : IActionBase {
  public AnimationClip AnimAttack = null; 

  public override float GetEffectDelta() {
    // 48 + 11 gives 59 frames.
    return FrameToTime( 48 + 11 );
  }

  public override IEnumerator Action(GameObject iObject) {
    mAnimation = iObject.GetComponent <Animation>();

    pOverWriteAnimPosZ = true;
    pRootNodeName = "base";
    // Sets a target distance of 10 alongside the root-node overrides.
    pTargetDistanceBase = 10.0f;

	Transform t = GetTransform(pRootNodeName);

    if( null != t ) {
      t.localPosition = Vector3.zero;
    }

    mAnimation.Play(AnimAttack.name);
    mAnimation[AnimAttack.name].wrapMode = WrapMode.ClampForever;

	  Singleton<SoundPlayer>.instance.playSE("se_e2_attack_jump");

    Quaternion q = Quaternion.LookRotation(transform.position - transform.forward );

    GameObject go_back = EffectManager.Create(EffectManager.EffectType.DashGround, transform.position, q);
    go_back.transform.localScale *= 1.5f;

    GameObject go_smoke_s = EffectManager.Create(EffectManager.EffectType.SmokeAround, transform.position);
    go_smoke_s.transform.localScale *= 2.5f;
    go_smoke_s.particleSystem.startSize *= 3.0f;
    //0-36
    yield return new WaitForSeconds( FrameToTime(36) );
    Singleton<SoundPlayer>.instance.playSE("se_e2_land");

    EffectManager.Create(EffectManager.EffectType.ShakeMainCamera);

    // The landing smoke is placed at the base node, which the clip has moved by now, not at the
    // enemy's origin.
    GameObject go_smoke_s2 = EffectManager.Create(EffectManager.EffectType.SmokeAround, t.position);
    go_smoke_s2.transform.localScale *= 2.5f;
    go_smoke_s2.particleSystem.startSize *= 3.0f;


    yield return new WaitForSeconds( FrameToTime(18) );
    Singleton<SoundPlayer>.instance.playSE("se_e2_attack_exec");

    Transform pile = transform.parent.Find("Armature/base/root/Bone_001/Bone_004");
    Quaternion q2 = Quaternion.LookRotation(t.forward);
    // The shock sits 2 units ahead of the pile bone along the base node's facing, and the trails
    // sit 3 units ahead.
    Vector3 v_pos = pile.position + 2.0f*t.forward;
    EffectManager.Create(EffectManager.EffectType.EnemyCAttackShock, v_pos, q2);


    Vector3 v_pos2 = pile.position + 3.0f * t.forward;
    for( var i = 0; i < 6; ++i ) {
      EffectManager.Create(EffectManager.EffectType.EnemyCSpeedAir, v_pos2, q2);
    }

    yield return new WaitForSeconds(FrameToTime(28));
    IsPlaying = false;
  }
}
