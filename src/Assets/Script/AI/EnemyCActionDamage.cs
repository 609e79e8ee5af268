using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the damage clip once and clears IsPlaying after exactly one clip length, with no sound or
/// effect.
/// </summary>
public class EnemyCActionDamage : IActionBase {
  public AnimationClip AnimMain = null; 

  public override IEnumerator Action(GameObject iObject) {
    mAnimation = iObject.GetComponent <Animation>();
    mAnimation.Play(AnimMain.name);
    mAnimation[AnimMain.name].wrapMode = WrapMode.Once;
    yield return new WaitForSeconds(mAnimation[AnimMain.name].length);
    IsPlaying = false;
  }
}
