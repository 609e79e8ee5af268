/*
 * Plays this enemy's shot recovery clip with its sound and spawns five sparks. It then waits one
 * clip length before clearing IsPlaying.
 */
using UnityEngine;
using System.Collections;

public class EnemyCActionReturnShot : IActionBase {
  public AnimationClip AnimReturnShot = null; 

  public override IEnumerator Action(GameObject iObject) {
    mAnimation = iObject.GetComponent <Animation>();
    mAnimation.Play(AnimReturnShot.name);
    mAnimation[AnimReturnShot.name].wrapMode = WrapMode.Once;

    Singleton<SoundPlayer>.instance.playSE("se_e2_shot_return");

    // Sparks aim forward, to the left and slightly up.
    Quaternion q = Quaternion.LookRotation(transform.forward - transform.right + 0.25f * Vector3.up);

    for( int i = 0; i < 5; ++i ) {
      EffectManager.Create(EffectManager.EffectType.SparkGround, transform.position, q);
    }

    yield return new WaitForSeconds(mAnimation[AnimReturnShot.name].length);

    IsPlaying = false;
  }
}
