/*
 * Plays Ritsu's heal warning. It starts the clip, attaches an aura to the hips and a heal light to
 * the right arm control, and spawns a box around her. After three frames it plays a sound and
 * clears IsPlaying. The three effects outlive the coroutine and are removed only by End.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// リツの回復予告
/// </summary>
public class ActionRitsuReadyHeal : IActionBase
{
	public AnimationClip AnimClip;
	GameObject	m_effectAround;
	GameObject	m_effectAura;
	GameObject	m_effectCharge;
	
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
		
		Transform t = iObject.transform;
		Transform tArmR = base.transform.parent.Find("Armature/base/ctl_Arm_R");
		Transform tHips = base.transform.parent.Find("Armature/base/hips");

		// 足元からのオーラ
		m_effectAura = EffectManager.Create("Effect/Ritsu/RitsuAura", tHips.position, Quaternion.identity);
		m_effectAura.transform.parent = tHips;
		// 手からの回復光
		m_effectCharge = EffectManager.Create("Effect/Ritsu/RitsuHealCharge", tArmR.position + 0.25f*Vector3.up, Quaternion.identity);
		// Parenting to the arm control makes the light track the hand through the clip.
		m_effectCharge.transform.parent = tArmR;
		// 箱
		m_effectAround = EffectManager.Create("Effect/Ritsu/RitsuAroundLittle", t.position, Quaternion.identity);
		
		// A short 3-frame wait; if the Animation has no default clip, FrameToTime gives 0 and the
		// sound plays at once.
		yield return new WaitForSeconds(FrameToTime(3));
		
		// SE再生
		SoundPlayer.instance.playSE("se_rtu_heal_ready");

		IsPlaying = false;
	}

	public override void End()
	{
		// オーラ・増幅元破壊
		Object.Destroy(m_effectAura);
		Object.Destroy(m_effectCharge);
		Object.Destroy(m_effectAround);

		base.End();
	}
}
