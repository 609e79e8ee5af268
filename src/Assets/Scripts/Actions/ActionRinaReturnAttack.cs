/*
 * Plays one timed attack sequence on a character as a coroutine. It attaches a pipe effect to the
 * right index finger, starts the clip, then steps through fixed frame waits, spawning scratch,
 * bomb and smoke effects and sound cues at each step. The waits add up to 33 frames
 * (15+1+4+3+2+1+7), converted by FrameToTime, and IsPlaying is cleared only after the last one.
 */
using UnityEngine;
using System.Collections;

public class ActionRinaReturnAttack : IActionBase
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
		pTargetDistanceBase = 7.75f;
		
		Transform t = transform;
		Transform rt = GetTransform(pRootNodeName);
		// These fixed bone paths must match the rig's bone names exactly, or Find returns null for
		// the finger or spine.
		Transform tFinger = transform.parent.Find("Armature/base/hips/spine/ribs/shoulder_R/upper_arm_R/forearm_R/hand_R/palm_01_R/finger_index_01_R/finger_index_02_R");
		Transform tSpine = transform.parent.Find("Armature/base/hips/spine");

		GameObject go_pipe = EffectManager.Create("Effect/Rina/RinasPipe", tFinger.position, Quaternion.identity);
		// Parenting to the finger makes the pipe follow the hand; the local rotation is set after
		// parenting, so it is relative to the finger.
		go_pipe.transform.parent = tFinger;
		go_pipe.transform.localRotation = Quaternion.Euler (0f, 150f, 180f);
		var pipe = go_pipe.GetComponentInChildren<RinasPipe>();
		pipe.Setup ();
		pipe.Exec (false, true);
		
		mAnimation.Play(Anim.name);

		Singleton<SoundPlayer>.instance.playSE("se_rna_attack_ready", 0.5f);
		
		yield return new WaitForSeconds(FrameToTime(15));

		// First burst at frame 15: an upward scratch 2 units above the spine and a bomb half a
		// unit above the root.
		EffectManager.Create ("Effect/Common/Scratch/Scratch", tSpine.position + 2f * Vector3.up, Quaternion.LookRotation (Vector3.up));
		EffectManager.Create ("Effect/Rina/BombRina", rt.position + 0.5f * Vector3.up, Quaternion.Euler (-90f, 0, 0));
		
		yield return new WaitForSeconds(FrameToTime(1));

		// The pipe is removed one frame after the burst, because it is a child of the finger and
		// otherwise stays on the hand.
		Destroy (go_pipe);
		Singleton<SoundPlayer>.instance.playSE("se_rna_attack_return", 1.0f);
		
		yield return new WaitForSeconds(FrameToTime(4));
		Singleton<SoundPlayer>.instance.playSE("se_rin_shot_return");
		
		yield return new WaitForSeconds(FrameToTime(3));
		
		// At frame 23, a second scratch spawns 3 units below the spine, pointing down.
		EffectManager.Create ("Effect/Common/Scratch/Scratch", tSpine.position - 3f * Vector3.up, Quaternion.LookRotation (-Vector3.up));
		
		yield return new WaitForSeconds(FrameToTime(2));
		
		// Landing at frame 25: smoke around the action's own position, enlarged 1.5 times, with a
		// small bomb at the same spot.
		GameObject e_smoke = EffectManager.Create(EffectManager.EffectType.SmokeAround, t.position, Quaternion.LookRotation(t.up));
		e_smoke.particleSystem.startSize *= 1.0f;
		e_smoke.transform.localScale *= 1.5f;
		
		EffectManager.Create("Effect/Rina/BombRinaS", t.position, Quaternion.LookRotation(t.up));
		
		yield return new WaitForSeconds(FrameToTime(1));
		
		Singleton<SoundPlayer>.instance.playSE("se_rna_attack_land", 0.7f);
		
		yield return new WaitForSeconds(FrameToTime(7));
		
		IsPlaying = false;
	}
}
