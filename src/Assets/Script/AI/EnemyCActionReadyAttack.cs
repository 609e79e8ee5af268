/*
 * Plays the attack wind-up clip with its sound and sprays six sparks at frame 33 and six more at
 * frame 37. It clears IsPlaying right after the second spray, without waiting for the clip to end.
 */
using UnityEngine;
using System.Collections;

public class EnemyCActionReadyAttack : IActionBase {
  public AnimationClip AnimReadyAttack = null; 

  public override IEnumerator Action(GameObject iObject) {
    mAnimation = iObject.GetComponent <Animation>();
    mAnimation.Play(AnimReadyAttack.name);
    mAnimation[AnimReadyAttack.name].wrapMode = WrapMode.Once;

	Singleton<SoundPlayer>.instance.playSE("se_e2_attack_ready");

    yield return new WaitForSeconds(FrameToTime(33));

    for( int j = 0; j < 6; ++j ) {
      // Each spark gets its own sideways jitter of up to a quarter unit left or right, so the
      // spray fans out.
      Quaternion q = Quaternion.LookRotation(transform.forward + 0.25f * Vector3.up + transform.right * Random.Range(-0.25f,0.25f));
      EffectManager.Create(EffectManager.EffectType.SparkGround, transform.position, q);
    }

	  yield return new WaitForSeconds(FrameToTime(4));

    for( int j = 0; j < 6; ++j ) {
      Quaternion q = Quaternion.LookRotation(transform.forward + 0.25f * Vector3.up + transform.right * Random.Range(-0.25f,0.25f));
      EffectManager.Create(EffectManager.EffectType.SparkGround, transform.position, q);
    }


    IsPlaying = false;
  }
}
