/*
 * Plays one configured clip on the given object's Animation, optionally after putting MatOriginal
 * back on every skinned mesh under the parent. It then plays a sound, resets a named node's
 * rotation and waits one clip length before clearing IsPlaying.
 */
using UnityEngine;
using System.Collections;

public class ActionAnimOnly : IActionBase {
  public bool Blend;
  public bool Once = true;
  public bool Wait = true;
  public float BlendTime = 1.0f;
  public AnimationClip Anim = null;
  public string Se = string.Empty;
  public float SeVolume = 1.0f;
  public bool ResetRotation = true;
  public Vector3 ResetRotationEuler = Vector3.zero;
  public string RootNodeName = string.Empty;
  public bool RefreshMaterial = false;
  public Material MatOriginal = null;
  SkinnedMeshRenderer[] m_renderers = null;

  public override IEnumerator Action(GameObject iObject) {

    if(RefreshMaterial) {
      m_renderers = transform.parent.GetComponentsInChildren<SkinnedMeshRenderer>();
      foreach(SkinnedMeshRenderer render in m_renderers) {
        render.material = MatOriginal;
      }
    }


    mAnimation = iObject.GetComponent <Animation>();

    // A looping clip or a non-waiting action clears IsPlaying before playback, so it reads false
    // for the whole run instead of only after the wait.
    if (Wait == false || Once == false) {
      IsPlaying = false;
    } 

    if (Once) {
      mAnimation[Anim.name].wrapMode = WrapMode.Once;
    } else {
      mAnimation[Anim.name].wrapMode = WrapMode.Loop;
    }

    if (Blend) {
      // Fades the clip in to full weight over BlendTime seconds instead of cutting straight to it.
      mAnimation.Blend(Anim.name ,1 , BlendTime);
    } else {
      mAnimation.Play(Anim.name);
    }
    float Len = mAnimation[Anim.name].length;

    if (Se.Trim().Length > 0) {
      Singleton<SoundPlayer>.instance.playSE(Se, SeVolume);
    }

    if (ResetRotation) {
      Transform rt = GetTransform(RootNodeName);
      if (null != rt) {
        rt.localRotation = Quaternion.Euler(ResetRotationEuler);
      }
    }
    

    yield return new WaitForSeconds(Len);
    IsPlaying = false;
  }

}
