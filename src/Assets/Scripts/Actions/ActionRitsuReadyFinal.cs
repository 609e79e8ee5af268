/*
 * Plays Ritsu's finishing-blow warning. It starts the clip, plays one sound, spawns a sense effect
 * near the root node after one frame, and clears IsPlaying 18 frames later. It keeps no effects of
 * its own, so it uses the base End.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// リツのトドメ予告
/// </summary>
public class ActionRitsuReadyFinal : IActionBase
{
	public AnimationClip AnimClip;
	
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
		mAnimation = iObject.GetComponent<Animation>();
		mAnimation.Play(AnimClip.name);
		
		pRootNodeName = "base";
		Transform rt = GetTransform(pRootNodeName);
		
		// SE再生
		SoundPlayer.instance.playSE("se_rna_cover");
		
		yield return new WaitForSeconds(FrameToTime(1));

		// 気合のエフェクト
		Vector3 sense_pos = rt.position + 0.0f*Vector3.up + 0.5f*Random.insideUnitSphere;
		EffectManager.Create("Effect/Rina/RinaSense", sense_pos, Quaternion.identity);

		yield return new WaitForSeconds(FrameToTime(18));

		IsPlaying = false;
	}
}
