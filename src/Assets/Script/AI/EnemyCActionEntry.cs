/*
 * Plays this enemy's entry, with the entry sound at once. The landing comes at frame 30 with
 * camera shake, smoke, sixteen sparks and a landing effect. The opening sound plays at frame 65
 * and IsPlaying clears at frame 100.
 */
using UnityEngine;
using System.Collections;

public class EnemyCActionEntry : IActionBase {
  public AnimationClip AnimMain = null; 

  public override IEnumerator Action(GameObject iObject) {
    mAnimation = iObject.GetComponent <Animation>();
    mAnimation.Play(AnimMain.name);
    mAnimation[AnimMain.name].wrapMode = WrapMode.Once;

	Singleton<SoundPlayer>.instance.playSE("se_e2_entry");
    yield return new WaitForSeconds(FrameToTime(30));
    Singleton<SoundPlayer>.instance.playSE("se_e2_land");

    EffectManager.Create(EffectManager.EffectType.ShakeMainCamera);

    GameObject go_smoke_s = EffectManager.Create(EffectManager.EffectType.SmokeAround, transform.position);
    go_smoke_s.transform.localScale *= 3.0f;
    go_smoke_s.particleSystem.startSize *= 4.0f;

    for( int i = 0; i < 16; ++i ) {
      // Each spark faces a random compass direction, pitched 5 to 10 degrees upward, so the sparks
      // spray low all around.
      Quaternion q = Quaternion.Euler(Random.Range(-5.0f, -10.0f), Random.Range(0.0f, 360.0f), 0.0f);
      EffectManager.Create(EffectManager.EffectType.SparkGround, transform.position, q);
    }

     GameObject go_smoke_l = EffectManager.Create(EffectManager.EffectType.EnemyCLanding, transform.position);
     go_smoke_l.transform.localScale *= 1.666f;

    yield return new WaitForSeconds(FrameToTime(35));

    Singleton<SoundPlayer>.instance.playSE("se_e2_open");

    yield return new WaitForSeconds(FrameToTime(35));

    IsPlaying = false;
  }
}
