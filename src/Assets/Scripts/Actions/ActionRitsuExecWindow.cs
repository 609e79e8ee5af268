/*
 * Plays Ritsu's window-launcher cast. After one frame it attaches an aura to the hips and a charge
 * light to the left arm control, puffs smoke and spawns a surrounding box. At frame 19 it spawns
 * the launcher above the left arm and removes the charge two frames later. It then holds for 81
 * more frames before clearing IsPlaying, and End destroys the aura, charge and box kept in fields.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// リツのウィンドウランチャー発動
/// </summary>
public class ActionRitsuExecWindow : IActionBase
{
	public AnimationClip AnimClipExec;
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
		mAnimation.Play(AnimClipExec.name);
		// This one-frame wait comes before the bone lookups, so the effects appear only once the
		// clip is running.
		yield return new WaitForSeconds(FrameToTime(1));
		
		// SE再生
		SoundPlayer.instance.playSE("se_rtu_heal_ready");

		Transform t = iObject.transform;
		Transform tArmL = base.transform.parent.Find("Armature/base/ctr_Arm_L");
		Transform tHips = base.transform.parent.Find("Armature/base/hips");

		// 足元からのオーラ
		m_effectAura = EffectManager.Create("Effect/Ritsu/RitsuAura", tHips.position, Quaternion.identity);
		m_effectAura.transform.parent = tHips;
		// 手からの回復光
		m_effectCharge = EffectManager.Create("Effect/Ritsu/RitsuHealCharge", tArmL.position + 0.25f*Vector3.up, Quaternion.identity);
		m_effectCharge.transform.parent = tArmL;
	
		// 手からのけむり
		EffectManager.Create("Effect/Rin/KemuriSpread", tArmL.position, Quaternion.identity);
		
		// 箱
		m_effectAround = EffectManager.Create("Effect/Ritsu/RitsuAroundLittle", t.position, Quaternion.identity);

		yield return new WaitForSeconds(FrameToTime(6));

		// SE再生
		SoundPlayer.instance.playSE("se_rin_attack_return", 0.25f);
		
		// This wait and the next one (2 and 10 frames) together leave a 12-frame gap after the
		// sound.
		yield return new WaitForSeconds(FrameToTime(2));
		
		yield return new WaitForSeconds(FrameToTime(10));

		// ウィンドウランチャー登場
		GameObject go_window = EffectManager.Create("Effect/Ritsu/RitsuWindowLauncher", tArmL.position + 0.5f*Vector3.up, Quaternion.identity);

		yield return new WaitForSeconds(FrameToTime(2));

		Object.Destroy(m_effectCharge);
		
		// The 81-frame hold keeps IsPlaying set while the launcher plays out.
		yield return new WaitForSeconds(FrameToTime(81));

		IsPlaying = false;
	}

	public override void End()
	{
		Object.Destroy(m_effectAura);
		Object.Destroy(m_effectCharge);
		Object.Destroy(m_effectAround);
		
		base.End();
	}
}
