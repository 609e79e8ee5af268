/*
 * Starts Ritsu's charge. It plays the clip, attaches a large aura to the hips and spawns a box
 * around the character. After 16 frames it places a heal-charge light midway between both arm
 * controls and clears IsPlaying. All three effects stay alive after that and are destroyed only by
 * End.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// リツのチャージ
/// </summary>
public class ActionRitsuReadyCharge : IActionBase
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
		Transform tArmL = base.transform.parent.Find("Armature/base/ctr_Arm_L");
		Transform tHips = base.transform.parent.Find("Armature/base/hips");

		// 足元からのオーラ
		m_effectAura = EffectManager.Create("Effect/Ritsu/RitsuAuraL", tHips.position, Quaternion.identity);
		m_effectAura.transform.parent = tHips;
		// 箱
		m_effectAround = EffectManager.Create("Effect/Ritsu/RitsuAroundLittle", t.position, Quaternion.identity);
		
		// SE再生
		SoundPlayer.instance.playSE("se_rtu_heal_ready");
		
		// チャージパーティクル
		yield return new WaitForSeconds(FrameToTime(16));
		
		// Midpoint of both arm controls raised by 0.1; for example, arms at (1,1,0) and (-1,1,0)
		// give (0,1.1,0).
		Vector3 pos = (tArmR.position + tArmL.position)/2 + 0.1f*Vector3.up;
		// 手からの回復光

		m_effectCharge = EffectManager.Create("Effect/Ritsu/RitsuHealCharge", pos, Quaternion.identity);
		// The light is parented to the right arm only, so it follows that arm and moves away from
		// the midpoint if the hands separate.
		m_effectCharge.transform.parent = tArmR;

		IsPlaying = false;
	}

	/// <summary>
	/// End may run before frame 16, while m_effectCharge has not been assigned yet.
	/// </summary>
	public override void End()
	{
		// オーラ・増幅元破壊
		Object.Destroy(m_effectAura);
		Object.Destroy(m_effectCharge);
		Object.Destroy(m_effectAround);

		base.End();
	}
}
