/*
 * Plays this enemy's death with thirty debris blocks in three waves, two flash effects, and two
 * enlarged bursts with triple emission and the death sound. The blocks are then destroyed, and one
 * clip length passes before IsPlaying clears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyCActionDead : IActionBase {
  public AnimationClip AnimMain = null; 

  public override IEnumerator Action(GameObject iObject) {
    mAnimation = iObject.GetComponent <Animation>();
    mAnimation.Play(AnimMain.name);
    mAnimation[AnimMain.name].wrapMode = WrapMode.Once;

    GameObject go_ab =  EffectManager.Create(EffectManager.EffectType.EffectEnemyABColorChanger , transform.position);
    go_ab.transform.parent = transform.parent;

    List<GameObject> lst_block = new List<GameObject>();

    for( int j  = 0; j   < 3; ++j ) {
      for( int i = 0; i < 10; ++i ) {
         // Each block also gets a random rise of 0 to 3 units on top of the sphere offset.
         Vector3 v_pos =  transform.position +  Random.Range(0.0f,3.0f) * Vector3.up + 2.0f * Random.insideUnitSphere + Vector3.up - transform.forward;
         lst_block.Add(EffectManager.Create(EffectManager.EffectType.EnemyBurstBlock,v_pos));
      }

      yield return new WaitForSeconds(0.1f);
    }

    for( int i = 0; i < 2; ++i ) {
      Vector3 v_pos =  transform.position + Random.Range(0.0f,3.0f)* Vector3.up + 3.0f * Random.insideUnitSphere + Vector3.up - transform.forward;
      GameObject go_nakano = EffectManager.Create(EffectManager.EffectType.NakanoFlush,v_pos);
      // The flash's first child holds the particle system whose size is halved.
      go_nakano.transform.GetChild(0).particleSystem.startSize *= 0.5f;
      yield return new WaitForSeconds(0.1f);
    }

    yield return new WaitForSeconds(0.3f);

    for( int i = 0; i < 2; ++i ) {
      // The radius scales with i: the first burst sits exactly 1 up and 1 behind (plus the random
      // rise), and the second lands within 3 units of that.
      Vector3 v_pos =  transform.position + i * 3.0f * Random.insideUnitSphere + Vector3.up - transform.forward;
      GameObject go_burst = EffectManager.Create(EffectManager.EffectType.EnemyBurst,v_pos);
      go_burst.particleSystem.startSize *= 4.0f;

      EffectEmitter emitter = go_burst.GetComponentInChildren<EffectEmitter>();
      emitter.LaunchSet *= 3;
    }
	  Singleton<SoundPlayer>.instance.playSE("se_e2_dead");

    foreach( GameObject go in lst_block ) {
      Object.Destroy(go);
    }

    yield return new WaitForSeconds(mAnimation[AnimMain.name].length);
    IsPlaying = false;
  }
}
