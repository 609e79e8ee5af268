/*
 * Plays Rina's normal attack as a timed coroutine. It starts the attack clip, then at set frame
 * offsets spawns scratch, dust and smoke effects and plays sounds. It then places hit effects at
 * the midpoint of the two arm controls and shakes the camera. Last, it clears IsPlaying so the
 * caller can tell the action is over. It turns on the base class's root-height correction,
 * measured against a base distance of 7.75.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// リナの通常攻撃
/// </summary>
public class ActionRinaAttack : IActionBase
{
	public AnimationClip Anim;

//-----------------------------------------------------------------------------
// 初期化
//-----------------------------------------------------------------------------
	void Start()
	{
	}

	// アニメーションによるエフェクトの遅延時間
	public override float GetEffectDelta()
	{
		// 27 frames are converted with the default clip's frame rate, so at 30 fps the effect
		// delay is 0.9 seconds.
		return FrameToTime(27);	// 平手打ちの手に乗ってるエフェクトが終わったあたり
	}

	// 行動動き
	public override IEnumerator Action(GameObject iObject)
	{
		// This must be assigned before any FrameToTime call, because FrameToTime returns 0 while
		// mAnimation is null and every wait below would then end at once.
		mAnimation = iObject.GetComponent<Animation>();
		pOverWriteAnimPosZ = true;

		pRootNodeName = "base";
		pTargetDistanceBase = 7.75f;
		
		Transform t = base.transform;
		// The lookup matches pRootNodeName, so the name must be set on the line above first; the
		// result is the landing point for the ground effects at the hit.
		Transform rt = GetTransform(pRootNodeName);
		

		mAnimation.Play(Anim.name);

		// Captured once, so the first wave of effects appears where the character stood when the
		// action began.
		Vector3 pos = t.position;
		
		// SE再生
		SoundPlayer.instance.playSE("se_rin_shot_return", 0.25f);
		
		yield return new WaitForSeconds(FrameToTime(10));
		
		EffectManager.Create("Effect/Common/Scratch/Scratch",
				pos + Vector3.up, Quaternion.LookRotation(t.up+0.1f*t.forward));
		EffectManager.Create(EffectManager.EffectType.DashGround,
				pos-t.forward, Quaternion.LookRotation(-t.forward));
		GameObject e_smoke = EffectManager.Create(EffectManager.EffectType.SmokeAround,
				pos, Quaternion.LookRotation(t.up));
		e_smoke.particleSystem.startSize *= 2.5f;
		e_smoke.transform.localScale *= 1.5f;
		
		// SE再生
		SoundPlayer.instance.playSE("se_rna_attack_jump");
		
		yield return new WaitForSeconds(FrameToTime(8));

		Transform armR = base.transform.parent.Find("Armature/base/ctl_Arm_R");
		Transform armL = base.transform.parent.Find("Armature/base/ctr_Arm_L");
		
		// SE再生
		SoundPlayer.instance.playSE("se_rna_attack_swing");

		// Midpoint of both arm controls; it is computed again after the next wait because the arms
		// move during the swing.
		Vector3 hit_pos = (armR.position + armL.position)*0.5f;
		EffectManager.Create("Effect/Common/Scratch/Scratch", hit_pos + 2.0f*t.forward,
				Quaternion.LookRotation(-t.up+1.0f*t.forward));

		yield return new WaitForSeconds(FrameToTime(9));
		
		hit_pos = (armR.position + armL.position)*0.5f;
		EffectManager.Create("Effect/Common/Hit/Hit", hit_pos, Quaternion.identity);
		EffectManager.Create("Effect/Common/Hit/Hit+ShockC", hit_pos, Quaternion.identity);
		EffectManager.Create(EffectManager.EffectType.EnemyCLanding, rt.position, Quaternion.identity);
		EffectManager.Create(EffectManager.EffectType.SmokeAround, rt.position, Quaternion.identity);
		// Ten debris particles, each with its own random rotation, burst from the same hit point.
		for (int i=0; i<10; ++i)
		{
			EffectManager.Create("Effect/Common/PolyParticle",
					hit_pos, Random.rotation);
		}
		
		// SE再生
		SoundPlayer.instance.playSE("se_rna_attack_hit", 0.75f);
		
		// シェード出して欲しい」
		CameraManager.Inst.Shake(CameraManager.ShakeTimeType.VeryShort, CameraManager.ShakeDir.Random);

		yield return new WaitForSeconds(FrameToTime(15));

		// Once this is cleared, the base LateUpdate stops scaling the root height and holds it at
		// its last corrected position.
		IsPlaying = false;
	}
}
