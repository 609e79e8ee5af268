/*
 * Fires the enemy's shot with ten sparks and a flash sound at once. A shot circle appears in front
 * at 0.1 s, the fire sound plays at 0.25 s and smoke appears at 0.35 s. A full clip length then
 * passes before IsPlaying clears.
 */
using UnityEngine;
using System.Collections;

public class EnemyActionShot : IActionBase {
  public AnimationClip AnimShot = null; 

  /// <summary>
  /// Reports a 24-frame delay, which this coroutine does not wait on itself.
  /// </summary>
  public override float GetEffectDelta() {
    return FrameToTime( 24 );
  }

  public override IEnumerator Action(GameObject iObject) {
    mAnimation = iObject.GetComponent <Animation>();


    mAnimation.Play(AnimShot.name);
    mAnimation[AnimShot.name].wrapMode = WrapMode.Once;

    Singleton<SoundPlayer>.instance.playSE("se_e1_shot_flush");

    Quaternion q = Quaternion.LookRotation(transform.position - transform.forward + 5.0f * Vector3.up );

    for( int i = 0; i < 10; ++i ) {
      EffectManager.Create(EffectManager.EffectType.SparkGround, transform.position, q);
    }

    yield return new WaitForSeconds(0.1f);

    // The circle sits 1.04 units ahead and 2.1 up, turned to match the enemy.
    Vector3 v_pos = transform.position + 1.04f * transform.forward + 2.1f * Vector3.up;
    EffectManager.Create(EffectManager.EffectType.EnemyShotCircle, v_pos, transform.rotation);

    yield return new WaitForSeconds(0.15f);

  	Singleton<SoundPlayer>.instance.playSE("se_e1_shot_exec");

    yield return new WaitForSeconds(0.1f);

    GameObject go_smoke_s = EffectManager.Create(EffectManager.EffectType.SmokeAround, transform.position);
    go_smoke_s.transform.localScale *= 2.0f;
    go_smoke_s.particleSystem.startSize *= 1.5f;

    yield return new WaitForSeconds(mAnimation[AnimShot.name].length);

    IsPlaying = false;
  }
}
