/*
 * Plays the recovery clip after an attack. It emits two bursts of three sparks, each with a step
 * sound, 0.075 s apart at the root bone, then waits a full clip length.
 */
using UnityEngine;
using System.Collections;

public class EnemyActionReturnAttack : IActionBase {
  public AnimationClip AnimAttack = null; 

  public override IEnumerator Action(GameObject iObject) {
    mAnimation = iObject.GetComponent <Animation>();

    pOverWriteAnimPosZ = true;
    pRootNodeName = "root";

    mAnimation.Play(AnimAttack.name);
    mAnimation[AnimAttack.name].wrapMode = WrapMode.Once;

    for( int i = 0; i <  2; ++i ) {
      // The root bone is looked up on each pass, so the second burst uses its moved pose.
      Transform hips = transform.parent.Find("Armature/root");
      Quaternion q = Quaternion.LookRotation(hips.forward + Vector3.up);
      Vector3 v_pos = hips.position;
      for(int j = 0; j <  3; ++j ) {
        EffectManager.Create(EffectManager.EffectType.SparkGround, v_pos, q);
      }

		Singleton<SoundPlayer>.instance.playSE("se_e1_step");

      yield return new WaitForSeconds(0.075f);
    }

    yield return new WaitForSeconds(mAnimation[AnimAttack.name].length);

    IsPlaying = false;
  }
}
