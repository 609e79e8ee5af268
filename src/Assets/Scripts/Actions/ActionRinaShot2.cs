/*
 * Plays a second shot attack as a coroutine, built like ActionRinaShot but sending RinaHand
 * effects instead of shots. It attaches the pipe to the left index finger and flashes and spawns a
 * cross at frame 6. At frame 34 it fires 12 purple smokes around the root and launches 12 hands
 * split across the targets. The pipe stays until frame 64, hits land per target from frame 87, 2
 * frames apart, and End also destroys the pipe.
 */
using UnityEngine;
using System.Collections;

public class ActionRinaShot2 : IActionBase
{
	public AnimationClip Anim = null;
	private GameObject m_pipe;
	
	void Start()
	{
	}

	public override float GetEffectDelta()
	{
		// 85 frames, the same count at which Action spawns its landing smoke.
		return FrameToTime (85);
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
		Transform rt = GetTransform (pRootNodeName);
		
		Transform tFinger = transform.parent.Find("Armature/base/hips/spine/ribs/shoulder_L/upper_arm_L/forearm_L/hand_L/palm_01_L/finger_index_01_L/finger_index_02_L");
		Transform tSpine = transform.parent.Find("Armature/base/hips/spine");
		
		mAnimation.Play(Anim.name);

		m_pipe = EffectManager.Create("Effect/Rina/RinasPipe", tFinger.position, Quaternion.identity);
		var pipe = m_pipe.GetComponentInChildren<RinasPipe>();
		pipe.Setup ();
		m_pipe.transform.position = tFinger.position;
		m_pipe.transform.parent = tFinger;
		m_pipe.transform.localRotation = Quaternion.Euler (354f, 154f, 0f);
		
		yield return new WaitForSeconds(FrameToTime(6));
		Singleton<SoundPlayer>.instance.playSE("se_rna_shot_flush");
		EffectManager.Create("Effect/Common/NakanoFlash", tFinger.position, Quaternion.LookRotation (Vector3.up));
		EffectManager.Create("Effect/Rina/RinaCross", tFinger.position, iObject.transform.rotation);
		EffectManager.Create("Effect/Rin/KemuriSpreadLittle", tFinger.position, iObject.transform.rotation);
		
		yield return new WaitForSeconds(FrameToTime(4));
		
		yield return new WaitForSeconds(FrameToTime(16));

		Singleton<SoundPlayer>.instance.playSE("se_rna_shot2_exec");

		yield return new WaitForSeconds(FrameToTime(4));

		Singleton<SoundPlayer>.instance.playSE("se_rna_attack_swing");

		yield return new WaitForSeconds(FrameToTime(4));

		for (int i = 0; i < 12; ++i) {
			// Each smoke faces a random direction in the horizontal plane, taken from a point in
			// the unit circle mapped to x and z.
			Vector2 rot2 = Random.insideUnitCircle;
			Quaternion rot = Quaternion.LookRotation (new Vector3 (rot2.x, 0, rot2.y));
			EffectManager.Create("Effect/Common/SmokePurple", rt.position, rot);
		}

		if (pTargets != null)
		{
			foreach (var target in pTargets)
			{
				// This uses the same split as the shot attack, 12 / Count per target by integer
				// division. So 2 targets get 6 hands each, and 13 or more get none.
				for (int j = 0; j < 12 / pTargets.Count; ++j)
				{
					// Hands aim forward, tilted up about 18 degrees, because the up part is a
					// third of forward.
					Vector3 dir = t.forward + 0.333f * t.up;
					GameObject e_shot = EffectManager.Create("Effect/Rina/RinaHand", tSpine.parent.position, Quaternion.LookRotation(dir));
					RinaHand sc_shot = e_shot.GetComponent<RinaHand>();
					
					sc_shot.AttackTarget = target;
				}

				Singleton<SoundPlayer>.instance.playSE("se_rna_attack_swing", 0.25f);
			}
		}

		yield return new WaitForSeconds(FrameToTime(30));

		// The pipe stays through the hands' launch and is removed 30 frames later.
		Destroy (m_pipe);

		yield return new WaitForSeconds(FrameToTime(21));

		EffectManager.Create(EffectManager.EffectType.SmokeAround, t.position, Quaternion.LookRotation(t.up));

		yield return new WaitForSeconds(FrameToTime(2));
		
		// With null pTargets only the timing remains; otherwise there is one camera shake, then a
		// hit, a shock and 10 particles per target.
		if (pTargets != null)
		{
			CameraManager.Inst.Shake(CameraManager.ShakeTimeType.VeryShort, CameraManager.ShakeDir.Random, 1.0f);

			for (int i = 0; i < pTargets.Count; ++i)
			{
				var target = pTargets[i];
				Singleton<SoundPlayer>.instance.playSE("se_rin_shot_hit");
				
				Vector3 pos = target.position + 2.5f * Vector3.up + Random.insideUnitSphere;
				EffectManager.Create("Effect/Common/Hit/Hit+ShockC", pos, Random.rotation);
				EffectManager.Create("Effect/Common/Shock/ShockA_G", pos, Random.rotation);
				for (int j = 0; j < 10; ++j)
				{
					EffectManager.Create("Effect/Common/PolyParticle", pos, Random.rotation);
				}
				
				// The per-target wait makes the total length 107 frames plus 2 per target.
				yield return new WaitForSeconds(FrameToTime(2));
			}
		}
		
		yield return new WaitForSeconds(FrameToTime(3));

		yield return new WaitForSeconds(FrameToTime(17));
		
		IsPlaying = false;
	}

	public override void End()
	{
		// This is the same cleanup as ActionRinaShot.End: the pipe is removed before the base End
		// runs.
		Destroy (m_pipe);
		base.End();
	}
}
