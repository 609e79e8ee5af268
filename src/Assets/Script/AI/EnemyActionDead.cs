/*
 * Plays the death clip while spawning debris blocks in three 0.1-second waves, then two bursts and
 * a sound. It then destroys the debris and waits one clip length before clearing IsPlaying.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyActionDead : IActionBase {
  public AnimationClip AnimMain = null; 

  public override IEnumerator Action(GameObject iObject) {
    mAnimation = iObject.GetComponent <Animation>();
    mAnimation.Play(AnimMain.name);
    mAnimation[AnimMain.name].wrapMode = WrapMode.Once;

    GameObject go_ab =  EffectManager.Create(EffectManager.EffectType.EffectEnemyABColorChanger , transform.position);
    // Parenting the color effect to the enemy's parent makes it move with the enemy.
    go_ab.transform.parent = transform.parent;

    List<GameObject> lst_block = new List<GameObject>();

    for( int j  = 0; j   < 3; ++j ) {
      for( int i = 0; i < 5; ++i ) {
         // Each block lands within 2 units of a point 1 up and 1 behind the enemy.
         Vector3 v_pos =  transform.position + 2.0f * Random.insideUnitSphere + Vector3.up - transform.forward;
         lst_block.Add(EffectManager.Create(EffectManager.EffectType.EnemyBurstBlock,v_pos));
      }

      yield return new WaitForSeconds(0.1f);
    }
    yield return new WaitForSeconds(0.5f);

    for( int i = 0; i < 2; ++i ) {
      Vector3 v_pos =  transform.position + 2.0f * Random.insideUnitSphere + Vector3.up - transform.forward;
      GameObject go_burst = EffectManager.Create(EffectManager.EffectType.EnemyBurst,v_pos);
      go_burst.particleSystem.startSize *= 3.5f;
    }

    Singleton<SoundPlayer>.instance.playSE("se_e1_dead");



    // The blocks are kept in the list so they can be removed as the bursts appear, 0.8 seconds in
    // (3 × 0.1 + 0.5).
    foreach( GameObject go in lst_block ) {
      Object.Destroy(go);
    }

    yield return new WaitForSeconds(mAnimation[AnimMain.name].length);
    IsPlaying = false;
  }
}
