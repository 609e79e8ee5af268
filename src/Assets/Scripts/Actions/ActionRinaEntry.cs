/*
 * Plays Rina's entrance. It starts the entry clip, attaches a spinning cut effect to the spine
 * bone, plays swing sounds at frames 0 and 6 and landing sounds at frame 20. A smoke puff appears
 * at the root on frame 21, then the coroutine waits 50 more frames before clearing IsPlaying.
 * Unlike the attack actions it leaves pOverWriteAnimPosZ unset, so the base LateUpdate does not
 * touch the root node.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// リナの登場
/// </summary>
public class ActionRinaEntry : IActionBase
{
#region アクション

	public AnimationClip AnimClip;

#endregion
	
//-----------------------------------------------------------------------------
// 初期化
//-----------------------------------------------------------------------------
	void Start()
	{
	}
	
//-----------------------------------------------------------------------------
// 行動動き
//-----------------------------------------------------------------------------
	public override IEnumerator Action(GameObject iObject)
	{
		pRootNodeName = "base";
		pTargetDistanceBase = 7.0f;
		
		mAnimation = iObject.GetComponent<Animation>();
		// The clip starts before any wait, so FrameToTime returns real durations from here on.
		mAnimation.Play(AnimClip.name);
		
		Transform rt = GetTransform(pRootNodeName);
		Transform t = iObject.transform;
		Transform tHips = base.transform.parent.Find("Armature/base/hips");
		Transform tSpine = base.transform.parent.Find("Armature/base/hips/spine");
		
		GameObject e_cut = EffectManager.Create(
			"Effect/Common/Cut/CutRinaSpin", tSpine.position, Quaternion.Euler(90.0f, 90.0f, 0.0f));
		// Parenting keeps the cut effect turning with the spine as the body spins.
		e_cut.transform.parent = tSpine;		// Scale大きいから1にしちゃだめ

		// SE再生
		SoundPlayer.instance.playSE("se_rna_attack_swing");

		yield return new WaitForSeconds(FrameToTime(  6));

		// SE再生
		SoundPlayer.instance.playSE("se_rna_attack_swing");

		// Two 7-frame waits in a row leave a 14-frame gap between the second swing sound and the
		// landing sounds.
		yield return new WaitForSeconds(FrameToTime(  7));
		yield return new WaitForSeconds(FrameToTime(  7));

		// SE再生
		SoundPlayer.instance.playSE("se_rna_shot_ready");
		SoundPlayer.instance.playSE("se_rna_attack_land", 0.3f);

		yield return new WaitForSeconds(FrameToTime(  1));

		GameObject e_smoke = EffectManager.Create(EffectManager.EffectType.SmokeAround, rt.position, Quaternion.LookRotation(t.up));
		e_smoke.particleSystem.startSize *= 1.0f;

		yield return new WaitForSeconds(FrameToTime(50));

		IsPlaying = false;
	}
}
