/*
 * Plays the shot wind-up clip with its sound and five sparks, then waits one clip length before
 * clearing IsPlaying.
 */
using UnityEngine;
using System.Collections;

public class EnemyActionReadyShot : IActionBase {
  public AnimationClip AnimReadyShot = null; 

  public override IEnumerator Action(GameObject iObject) {
    Animation animation = iObject.GetComponent<Animation>();
    animation.Play(AnimReadyShot.name);

    animation[AnimReadyShot.name].wrapMode = WrapMode.Once;

  	Singleton<SoundPlayer>.instance.playSE("se_e1_shot_ready");

    // Sparks aim forward and slightly up, rising a quarter unit per unit forward.
    Quaternion q = Quaternion.LookRotation(transform.forward + 0.25f * Vector3.up);

    for(int i = 0; i < 5; ++i ) {
      EffectManager.Create(EffectManager.EffectType.SparkGround, transform.position, q);
    }

    yield return new WaitForSeconds(animation[AnimReadyShot.name].length);

  	IsPlaying = false;
  }
}
