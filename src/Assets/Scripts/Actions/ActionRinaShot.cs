/*
 * Plays a shot attack as a coroutine that uses the action's target list. It attaches a pipe to the
 * left index finger and flashes at frame 6. At frame 30 it launches 12 shot effects split across
 * the targets, each given its target through EffectRinaShot1.AttackTarget. After the pipe is
 * removed and the spin cut and landing smoke play, it shakes the camera and spawns a hit burst on
 * each target in turn, 2 frames apart, so the sequence grows longer with more targets.
 */
using UnityEngine;
using System.Collections;

public class ActionRinaShot : IActionBase
{
	public AnimationClip Anim = null;
	/// <summary>
	/// Held in a field rather than a local so that End can destroy it too.
	/// </summary>
	private GameObject m_pipe;
	
	void Start()
	{
	}

	public override float GetEffectDelta()
	{
		// Fixed at 61 frames, independent of the number of targets.
		return FrameToTime(61);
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
		Transform tFinger = transform.parent.Find("Armature/base/hips/spine/ribs/shoulder_L/upper_arm_L/forearm_L/hand_L/palm_01_L/finger_index_01_L/finger_index_02_L");
		Transform tSpine = transform.parent.Find("Armature/base/hips/spine");
		
		mAnimation.Play(Anim.name);

		// The pipe is created at the finger, set up, repositioned and parented so it follows the
		// hand. Local rotation is set last, so it is relative to the finger.
		m_pipe = EffectManager.Create("Effect/Rina/RinasPipe", tFinger.position, Quaternion.identity);
		var pipe = m_pipe.GetComponentInChildren<RinasPipe>();
		pipe.Setup ();
		m_pipe.transform.position = tFinger.position;
		m_pipe.transform.parent = tFinger;
		m_pipe.transform.localRotation = Quaternion.Euler (354f, 154f, 0f);

		yield return new WaitForSeconds(FrameToTime(6));
		Singleton<SoundPlayer>.instance.playSE("se_rna_shot_flush");
		EffectManager.Create("Effect/Common/NakanoFlash", tFinger.position, Quaternion.LookRotation (Vector3.up));

		EffectManager.Create("Effect/Rin/KemuriSpreadLittle", tFinger.position, iObject.transform.rotation);
		
		EffectManager.Create("Effect/Rina/BombRinaS", t.position, Quaternion.LookRotation(t.up));
		
		yield return new WaitForSeconds(FrameToTime(12));
		Singleton<SoundPlayer>.instance.playSE("se_rna_shot_exec");
		yield return new WaitForSeconds(FrameToTime(8));
		Singleton<SoundPlayer>.instance.playSE("se_rna_attack_swing");
		yield return new WaitForSeconds(FrameToTime(4));
		
		// When pTargets is null, no shots or hits spawn, but every timing wait still runs.
		if (pTargets != null)
		{
			foreach (var target in pTargets)
			{
				// Integer division spreads 12 shots over the targets: 1 target gets 12, 2 get 6
				// each, and 5 get 2 each (10 total). More than 12 targets get none, though the
				// sound still plays per target. An empty list never reaches the division, because
				// the foreach body does not run.
				for (int j = 0; j < 12 / pTargets.Count; ++j)
				{
					// Every shot starts at the spine's parent, pointing along t.up.
					GameObject e_shot = EffectManager.Create("Effect/Rina/RinaShot1", tSpine.parent.position, Quaternion.LookRotation(t.up));
					EffectRinaShot1 sc_shot = e_shot.GetComponent<EffectRinaShot1>();
					
					sc_shot.AttackTarget = target;
				}

				Singleton<SoundPlayer>.instance.playSE("se_rna_attack_swing", 0.25f);
			}
		}

		yield return new WaitForSeconds(FrameToTime(3));

		// The pipe goes at frame 33, three frames after the shots.
		Destroy (m_pipe);

		EffectManager.Create ("Effect/Common/Cut/CutRinaSpin", tSpine.transform.position, Quaternion.LookRotation (t.forward));
		
		yield return new WaitForSeconds(FrameToTime(21));
		EffectManager.Create (EffectManager.EffectType.SmokeAround, t.position, Quaternion.LookRotation (t.up));
		Singleton<SoundPlayer>.instance.playSE("se_rna_attack_land", 0.25f);

		yield return new WaitForSeconds(FrameToTime(2));
		
		// Hits start at frame 56, and the camera shakes once for all targets.
		if (pTargets != null)
		{
			CameraManager.Inst.Shake(CameraManager.ShakeTimeType.VeryShort, CameraManager.ShakeDir.Random, 1.0f);

			for (int i = 0; i < pTargets.Count; ++i)
			{
				var target = pTargets[i];
				Singleton<SoundPlayer>.instance.playSE("se_rna_shot_hit");

				// Each hit is 2.5 units above the target plus a random offset within one unit,
				// with one hit flash and 10 particles.
				Vector3 pos = target.position + 2.5f * Vector3.up + Random.insideUnitSphere;
				EffectManager.Create("Effect/Common/Hit/Hit+ShockC", pos, Random.rotation);
				for (int j = 0; j < 10; ++j)
				{
					EffectManager.Create("Effect/Common/PolyParticle", pos, Random.rotation);
				}

				// Waiting inside the loop staggers hits 2 frames apart, so 3 targets add 6 frames
				// before the final 30.
				yield return new WaitForSeconds(FrameToTime(2));
			}
		}
		
		yield return new WaitForSeconds(FrameToTime(3));
		
		yield return new WaitForSeconds(FrameToTime(27));
		
		IsPlaying = false;
	}
	
	/// <summary>
	/// Destroys the pipe before base.End, so it is removed even if the coroutine has not reached
	/// its own Destroy.
	/// </summary>
	public override void End()
	{
		Destroy (m_pipe);
		base.End();
	}
}
