/*
 * Plays the entry clip and times sounds and a dust cloud against it. The fall sound plays at once
 * and the landing sound with smoke at 0.6 s. Three steps follow at 1.2, 1.28 and 1.36 s.
 */
using UnityEngine;
using System.Collections;

public class EnemyActionEntry : IActionBase {
  public AnimationClip AnimMain = null; 

  public override IEnumerator Action(GameObject iObject) {
    mAnimation = iObject.GetComponent <Animation>();
    mAnimation.Play(AnimMain.name);
    mAnimation[AnimMain.name].wrapMode = WrapMode.Once;

    Singleton<SoundPlayer>.instance.playSE("se_e1_fall");

		yield return new WaitForSeconds(0.6f);

  	Singleton<SoundPlayer>.instance.playSE("se_e1_land");

    GameObject go_smoke_s = EffectManager.Create(EffectManager.EffectType.SmokeAround, transform.position);
    go_smoke_s.transform.localScale *= 1.5f;
    go_smoke_s.particleSystem.startSize *= 1.25f;


    yield return new WaitForSeconds(0.6f);

    // Each step gets a random volume between 0.5 and 1, so the repeats differ.
    Singleton<SoundPlayer>.instance.playSE("se_e1_step", Random.Range(0.5f, 1.0f));
    yield return new WaitForSeconds(0.08f);
    Singleton<SoundPlayer>.instance.playSE("se_e1_step", Random.Range(0.5f, 1.0f));
    yield return new WaitForSeconds(0.08f);
    Singleton<SoundPlayer>.instance.playSE("se_e1_step", Random.Range(0.5f, 1.0f));

    // The full clip length is waited on top of the 1.36 s already spent.
    yield return new WaitForSeconds(mAnimation[AnimMain.name].length);

    IsPlaying = false;
  }
}
