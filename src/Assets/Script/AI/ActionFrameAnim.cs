/*
 * Plays a clip and fires its sound at a chosen frame. With Se set, the wait is split into
 * FrameToTime(SeFrame) before the sound and Length minus that after, so the two waits add up to
 * Length.
 */
using UnityEngine;
using System.Collections;

public class ActionFrameAnim : IActionBase {
  public bool Once = true;
  public bool Wait = true;
  public AnimationClip Anim = null;
  public int SeFrame = 0;
  public string Se = string.Empty;
  public float SeVolume = 1.0f;

  public override IEnumerator Action(GameObject iObject) {

    mAnimation = iObject.GetComponent <Animation>();

    // Looping or non-waiting use clears IsPlaying before playback starts.
    if (Wait == false || Once == false) {
      IsPlaying = false;
    } 

    if (Once) {
      mAnimation[Anim.name].wrapMode = WrapMode.Once;
    } else {
      mAnimation[Anim.name].wrapMode = WrapMode.Loop;
    }

    mAnimation.Play(Anim.name);

    if (Se.Trim().Length > 0) {
      yield return new WaitForSeconds(FrameToTime(SeFrame));
      Singleton<SoundPlayer>.instance.playSE(Se, SeVolume);
    }

    yield return new WaitForSeconds(Length - FrameToTime(SeFrame));
    IsPlaying = false;
  }
}
