/*
 * Plays a revive sequence as a coroutine. It first assigns MatOriginal to every skinned mesh under
 * the character, then starts the clip. It fires sounds, a small bomb, a scratch and a smoke effect
 * on a fixed schedule of frame waits totalling 12 frames before clearing IsPlaying.
 */
using UnityEngine;
using System.Collections;

public class ActionRinaRevive : IActionBase
{
	public AnimationClip Anim = null;
	public Material MatOriginal = null;

	SkinnedMeshRenderer[] m_renderers;

	void Start()
	{
	}
	
	public override IEnumerator Action(GameObject iObject)
	{
		// This runs before the animation, so the material change shows from the first frame.
		// Renderers are collected from the parent, which covers the parent's other children as
		// well as this object.
		m_renderers = transform.parent.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (var render in m_renderers) {
			render.material = MatOriginal;
		}

		mAnimation = iObject.GetComponent<Animation>();
		
		// 移動挙動
		pOverWriteAnimPosZ = true;
		pRootNodeName = "base";
		
		// キャラクターごとの移動限界距離
		pTargetDistanceBase = 7.75f;
		
		Transform t = transform;
		Transform rt = GetTransform(pRootNodeName);
		Transform tFinger = transform.parent.Find("Armature/base/hips/spine/ribs/shoulder_R/upper_arm_R/forearm_R/hand_R/palm_01_R/finger_index_01_R/finger_index_02_R");
		Transform tSpine = transform.parent.Find("Armature/base/hips/spine");
		
		mAnimation.Play(Anim.name);

		Singleton<SoundPlayer>.instance.playSE("se_rna_attack_return", 1.0f);
		Singleton<SoundPlayer>.instance.playSE("se_rin_shot_return");
		
		yield return new WaitForSeconds(FrameToTime(1));
		
		// These effects sit one unit below the spine rather than at the root, spawned one frame
		// after the clip starts.
		Vector3 pos = tSpine.position - 1.0f * Vector3.up;
		EffectManager.Create("Effect/Rina/BombRinaS", pos, Quaternion.LookRotation(t.up));
		EffectManager.Create ("Effect/Common/Scratch/Scratch", pos, Quaternion.LookRotation (-Vector3.up));
		
		// Three waits of 2, 2 and 1 frames bring the landing sound and smoke to frame 6.
		yield return new WaitForSeconds(FrameToTime(2));
		yield return new WaitForSeconds(FrameToTime(2));
		yield return new WaitForSeconds(FrameToTime(1));
		
		Singleton<SoundPlayer>.instance.playSE("se_rna_attack_land", 0.7f);
		
		GameObject e_smoke = EffectManager.Create(EffectManager.EffectType.SmokeAround, tSpine.position, Quaternion.LookRotation(t.up));
		e_smoke.particleSystem.startSize *= 1.0f;
		e_smoke.transform.localScale *= 1.5f;
		
		yield return new WaitForSeconds(FrameToTime(6));
		
		IsPlaying = false;
	}
}
