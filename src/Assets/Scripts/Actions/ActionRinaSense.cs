/*
 * Plays a sense sequence as a coroutine. After one frame it spawns the sense effect at a random
 * point within half a unit of the root. At frame 19 it fires a forward-tilted scratch, a ground
 * dash behind the character and a large smoke ring, and it ends after 49 frames in all.
 */
using UnityEngine;
using System.Collections;

public class ActionRinaSense : IActionBase
{
	public AnimationClip Anim = null;

	void Start()
	{
	}

	public override float GetEffectDelta()
	{
		// A fixed 29 frames, which is later than the 19 frames Action takes to reach its scratch
		// burst.
		return FrameToTime (29);
	}

	public override IEnumerator Action(GameObject iObject)
	{
		mAnimation = iObject.GetComponent<Animation>();
		
		// 移動挙動
		pOverWriteAnimPosZ = true;
		pRootNodeName = "base";
		
		// キャラクターごとの移動限界距離
		pTargetDistanceBase = 6.5f;

		Transform t = transform;
		Transform pt = transform.parent;
		Transform rt = GetTransform(pRootNodeName);

		mAnimation.Play(Anim.name);

		Singleton<SoundPlayer>.instance.playSE("se_rna_cover");
		yield return new WaitForSeconds(FrameToTime(1));

		Vector3 sense_pos = rt.position + 0 * Vector3.up + 0.5f * Random.insideUnitSphere;
		EffectManager.Create ("Effect/Rina/RinaSense", sense_pos, Quaternion.identity);
		
		yield return new WaitForSeconds(FrameToTime(18));
		Singleton<SoundPlayer>.instance.playSE("se_rin_shot_return", 0.25f);

		// The direction pt.up + 2*pt.forward tilts the scratch about 63 degrees from up toward the
		// parent's forward.
		EffectManager.Create ("Effect/Common/Scratch/Scratch", rt.position + Vector3.up, Quaternion.LookRotation (pt.up + 2f * pt.forward));
		// The dash effect is placed one unit behind the root and faces backward.
		EffectManager.Create(EffectManager.EffectType.DashGround, rt.position - t.forward, Quaternion.LookRotation(-t.forward));

		GameObject e_smoke = EffectManager.Create(EffectManager.EffectType.SmokeAround, rt.position, Quaternion.LookRotation(t.up));
		// Smoke is 2.5 times the prefab's start size and 1.5 times its scale.
		e_smoke.particleSystem.startSize *= 2.5f;
		e_smoke.transform.localScale *= 1.5f;
		Singleton<SoundPlayer>.instance.playSE("se_rin_shot_return", 0.5f);

		yield return new WaitForSeconds(FrameToTime(10));
		
		yield return new WaitForSeconds(FrameToTime(20));
		
		IsPlaying = false;
	}
}
