/*
 * Plays the second shot charge with the same timeline as ActionRinaReadyShot. At frame 6 a pipe is
 * spawned above the left index finger and set up, at frame 21 it is snapped onto that bone, and at
 * frame 33 it is executed before IsPlaying is cleared. This version spawns a cross effect instead
 * of the circle, plays a different final sound and passes true to Exec. End destroys the pipe held
 * in m_pipe.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// リナの射撃のチャージ
/// </summary>
public class ActionRinaReadyShot2 : IActionBase
{
	public AnimationClip Anim;
	private	GameObject	m_pipe;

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
		pOverWriteAnimPosZ = true;

		pRootNodeName = "base";
		pTargetDistanceBase = 7.0f;

		Transform t = base.transform;
		Transform tFinger = base.transform.parent.Find("Armature/base/hips/spine/ribs/shoulder_L/upper_arm_L/forearm_L/hand_L/palm_01_L/finger_index_01_L/finger_index_02_L");
		
		mAnimation.Play(Anim.name);

		// SE再生
		SoundPlayer.instance.playSE("se_rna_shot_ready");

		yield return new WaitForSeconds(FrameToTime(6));

		Vector3 pipe_pos = tFinger.position + 0.75f*Vector3.up;
		// Stored so that End can destroy the pipe whether the coroutine finished or was stopped
		// early.
		m_pipe = EffectManager.Create("Effect/Rina/RinasPipe", pipe_pos, Quaternion.identity);
		RinasPipe pipe = m_pipe.GetComponentInChildren<RinasPipe>();
		pipe.Setup();
		
		EffectManager.Create("Effect/Rin/KemuriSpreadLittle", pipe_pos, iObject.transform.rotation);
		// This cross effect takes the place of the green circle that ActionRinaReadyShot spawns.
		EffectManager.Create("Effect/Rina/RinaCross", pipe_pos, iObject.transform.rotation);

		yield return new WaitForSeconds(FrameToTime(4));
		EffectManager.Create(EffectManager.EffectType.SmokeAround, t.position, Quaternion.LookRotation(t.up));
		
		// SE再生
		SoundPlayer.instance.playSE("se_rna_attack_land", 0.25f);
		
		yield return new WaitForSeconds(FrameToTime(11));

		// パイプをくっつけなおす
		m_pipe.transform.position = tFinger.position;
		m_pipe.transform.parent = tFinger;
		// Euler (354, 154, 0) relative to the finger bone, the same angles the other charge action
		// uses, so both hold the pipe the same way.
		m_pipe.transform.localRotation = Quaternion.Euler(354.0f, 154.0f, 0.0f);

		yield return new WaitForSeconds(FrameToTime(12));
		
		// SE再生
		SoundPlayer.instance.playSE("se_rna_shot2_ready2");
		
		// Passes true where ActionRinaReadyShot passes false; the call happens just before the
		// action reports it has finished.
		pipe.Exec(true);
		
		IsPlaying = false;
	}

	public override void End()
	{
		// パイプ破壊
		Object.Destroy(m_pipe);
		
		base.End();
	}
}
