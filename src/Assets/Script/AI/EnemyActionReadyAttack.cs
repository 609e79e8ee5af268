/*
 * Plays the attack wind-up clip once with its sound. It clears IsPlaying after three 0.25-second
 * waits, 0.75 s in total, whatever the clip's own length.
 */
using UnityEngine;
using System.Collections;

public class EnemyActionReadyAttack : IActionBase {
  public AnimationClip AnimReadyAttack = null; 

  public override IEnumerator Action(GameObject iObject) {
    Animation animation = iObject.GetComponent<Animation>();
    animation.Play(AnimReadyAttack.name);

    animation[AnimReadyAttack.name].wrapMode = WrapMode.Once;

	Singleton<SoundPlayer>.instance.playSE("se_e1_attack_ready");

	for(int i = 0; i < 3; ++i) {
		yield return new WaitForSeconds(0.25f);
	}

	IsPlaying = false;
  }
}
