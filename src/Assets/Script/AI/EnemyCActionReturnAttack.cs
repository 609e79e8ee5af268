/*
 * Plays the recovery from this enemy's attack using the "base" node, with the return sound and
 * smoke at that node at frame 11. At frame 40 come a half-volume landing, camera shake, smoke, a
 * half-size landing effect and eight sparks. IsPlaying clears at frame 60.
 */
using UnityEngine;
using System.Collections;

public class EnemyCActionReturnAttack : IActionBase {
  public AnimationClip AnimAttack = null; 

  public override IEnumerator Action(GameObject iObject) {
    mAnimation = iObject.GetComponent <Animation>();

    pOverWriteAnimPosZ = true;
    pRootNodeName = "base";
    pTargetDistanceBase = 10.0f;


    // The node is fetched before the clip plays, but its position is read later, so the effects
    // follow wherever the clip has put it by then.
    Transform t = GetTransform(pRootNodeName);

    mAnimation.Play(AnimAttack.name);
    mAnimation[AnimAttack.name].wrapMode = WrapMode.Once;

    yield return new WaitForSeconds(FrameToTime(11));
    Singleton<SoundPlayer>.instance.playSE("se_e2_attack_return");


    GameObject go_smoke_s = EffectManager.Create(EffectManager.EffectType.SmokeAround, t.position);
    go_smoke_s.transform.localScale *= 2.5f;
    go_smoke_s.particleSystem.startSize *= 3.0f;

    yield return new WaitForSeconds(FrameToTime(29));

	  Singleton<SoundPlayer>.instance.playSE("se_e2_land", 0.5f);

    EffectManager.Create(EffectManager.EffectType.ShakeMainCamera);

    go_smoke_s = EffectManager.Create(EffectManager.EffectType.SmokeAround, transform.position);
    go_smoke_s.transform.localScale *= 2.5f;
    go_smoke_s.particleSystem.startSize *= 3.0f;

    GameObject go_smoke_l = EffectManager.Create(EffectManager.EffectType.EnemyCLanding, transform.position);
    go_smoke_l.transform.localScale *= 0.5f;

    for( int i = 0; i < 8; ++i ) {
      Quaternion q = Quaternion.Euler(Random.Range(-5.0f, -10.0f), Random.Range(0.0f, 360.0f), 0.0f);
      // Sparks use the base node's position, while the second smoke and landing effect use the
      // enemy's origin.
      EffectManager.Create(EffectManager.EffectType.SparkGround, t.position, q);
    }

    yield return new WaitForSeconds(FrameToTime(20));

    IsPlaying = false;
  }
}
