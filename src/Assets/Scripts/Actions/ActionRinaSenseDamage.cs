/*
 * Plays a damage reaction for the sense state as a coroutine, with the same burst as the return
 * attack but no pipe. Scratch and bomb come at frame 6 and sounds at frames 7 and 11. A downward
 * scratch, smoke and small bomb follow at frame 12, the landing sound at frame 13, and IsPlaying
 * is cleared after 35 frames.
 */
using UnityEngine;
using System.Collections;

public class ActionRinaSenseDamage : IActionBase
{
	public AnimationClip Anim = null;

	void Start()
	{
	}
	
	public override IEnumerator Action(GameObject iObject)
	{
		mAnimation = iObject.GetComponent<Animation>();
		
		// 移動挙動
		pOverWriteAnimPosZ = true;
		pRootNodeName = "base";
		
		// キャラクターごとの移動限界距離
		pTargetDistanceBase = 7.0f;
		
		Transform t = transform;
		Transform rt = GetTransform(pRootNodeName);
		Transform tSpine = transform.parent.Find("Armature/base/hips/spine");
		
		mAnimation.Play(Anim.name);

		// Six frames of the clip play before the first effects.
		yield return new WaitForSeconds(FrameToTime(6));

		EffectManager.Create ("Effect/Common/Scratch/Scratch", tSpine.position + 2f * Vector3.up, Quaternion.LookRotation (Vector3.up));
		EffectManager.Create ("Effect/Rina/BombRina", rt.position + 0.5f * Vector3.up, Quaternion.Euler (-90f, 0, 0));
		
		yield return new WaitForSeconds(FrameToTime(1));

		Singleton<SoundPlayer>.instance.playSE("se_rna_attack_return", 1.0f);
		
		yield return new WaitForSeconds(FrameToTime(3));
		
		yield return new WaitForSeconds(FrameToTime(1));

		Singleton<SoundPlayer>.instance.playSE("se_rin_shot_return");

		yield return new WaitForSeconds(FrameToTime(1));
		
		EffectManager.Create ("Effect/Common/Scratch/Scratch", tSpine.position - 3f * Vector3.up, Quaternion.LookRotation (-Vector3.up));
		
		// Smoke and the small bomb use the action transform t rather than the spine, unlike the
		// scratch just above.
		GameObject e_smoke = EffectManager.Create(EffectManager.EffectType.SmokeAround, t.position, Quaternion.LookRotation(t.up));
		e_smoke.particleSystem.startSize *= 1.0f;
		e_smoke.transform.localScale *= 1.5f;

		EffectManager.Create("Effect/Rina/BombRinaS", t.position, Quaternion.LookRotation(t.up));
		
		yield return new WaitForSeconds(FrameToTime(1));

		Singleton<SoundPlayer>.instance.playSE("se_rna_attack_land", 0.7f);
		
		yield return new WaitForSeconds(FrameToTime(22));
		
		IsPlaying = false;
	}
}
