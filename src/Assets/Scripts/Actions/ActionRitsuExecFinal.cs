/*
 * Plays a final heal that spans many targets. It starts with around and circle effects, then adds
 * a burst with a color fader at 54 frames. From 154 frames on, heal lines stream toward the first
 * two targets, followed by rectangles on those targets. A camera shake comes next, with per-target
 * hit or revive effects; index 2 is treated differently from the others. Effects parented under
 * m_effectAround are removed along with it in End.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionRitsuExecFinal: IActionBase
{
	public AnimationClip AnimClip;
	public Texture Tex;
	
	GameObject m_effectAround = null;
	
	void Start()
	{}
	
	/// <summary>
	/// Returns 311 frames, converted through FrameToTime.
	/// </summary>
	public override float GetEffectDelta()
	{
		return FrameToTime(311);
	}
	
	public override IEnumerator Action(GameObject iObject)
	{
		if(pTargets == null)
		{
			IsPlaying = false;
			yield return new WaitForSeconds(FrameToTime(1));
		}
		
		mAnimation = iObject.GetComponent<Animation>();
		mAnimation.Play(AnimClip.name);
		
		SoundPlayer.instance.playSE("se_rtu_final_exec");
		
		Transform t = iObject.transform;
		Transform tHips = transform.parent.Find("Armature/base/hips");
		
		m_effectAround = EffectManager.Create("Effect/Ritsu/RitsuLastHealAround",t.position);
		
		yield return new WaitForSeconds(FrameToTime(4));
		
		EffectManager.Create("Effect/Ritsu/RitsuLastHealCircle",t.position);
		
		yield return new WaitForSeconds(FrameToTime(50));
		
		SoundPlayer.instance.playSE("se_rtu_final_burst");
		
		GameObject futabaD = EffectManager.Create("Effect/Common/Futaba/FutabaDStay",t.position,Quaternion.LookRotation(Vector3.up));
		// Parented under m_effectAround, so End's single Destroy call also removes it.
		futabaD.transform.parent = m_effectAround.transform;
		
		GameObject fader = EffectManager.Create(EffectManager.EffectType.EffectEnemyABColorChanger,transform.position);
		EffectEnemyABColorChanger changer = fader.GetComponent<EffectEnemyABColorChanger>();
		fader.transform.parent = transform.parent;
		changer.LifeTime = 5.0f;
		changer.Tex = Tex;
		changer.StartColor = new Color(0.5f,0.5f,0.5f,1);
		changer.TopColor = new Color(1,2,2,1);
		changer.EndColor = new Color(1,3,5,0);
		
		yield return new WaitForSeconds(FrameToTime(100));
		
		// Only indices 0 and 1 get an aura and heal lines. Each of them gets 50 lines, with a
		// one-frame wait after every even j. That makes 25 frames per target, or 50 frames for two
		// targets.
		for(int i = 0; i < pTargets.Count; i++)
		{
			if(i >= 2) continue;
			GameObject aura = EffectManager.Create("Effect/Ritsu/RitsuAuraL",pTargets[i].position);
			// The aura is emitted five times more densely than the charge version, and it is
			// parented to m_effectAround so it is destroyed together with it.
			aura.particleSystem.emissionRate *= 5;
			aura.transform.parent = m_effectAround.transform;
			
			Transform target = pTargets[i];
			
			for(int j = 0; j < 50; j++)
			{
				GameObject go = EffectManager.Create("Effect/Ritsu/RitsuHealLineLast",target.position);
				EffectHealLine line = go.GetComponent<EffectHealLine>();
				line.SetTarget(target);
		
				if(j%2 == 0)
				{
					yield return new WaitForSeconds(FrameToTime(1));
				}
			}
		}
		
		yield return new WaitForSeconds(FrameToTime(0));
		
		// The same two-target limit applies here, so a rectangle appears only on targets that also
		// received heal lines.
		for(int i = 0; i < pTargets.Count; i++)
		{
			if(i >= 2) continue;
			EffectManager.Create("Effect/Ritsu/RitsuHealRectLast",pTargets[i].position);
		}
		

		yield return new WaitForSeconds(FrameToTime(45));
		
		SoundPlayer.instance.playSE("se_rtu_final_finish");
		
		
		yield return new WaitForSeconds(FrameToTime(5));
		
		CameraManager.Inst.Shake(CameraManager.ShakeTimeType.VeryShort,CameraManager.ShakeDir.Random,1);
		
		// The target at index 2 gets a damage burst, and this character gets hip flashes and a
		// revive effect at its feet. Every other index gets hit, revive and shock effects at the
		// target, with the shock raised one unit.
		for(int i = 0; i < pTargets.Count; i++)
		{
			if(i == 2)
			{
				EffectManager.Create("Effect/Common/Damage/DamageL",pTargets[i].position);
				EffectManager.Create("Effect/Common/NakanoFlash",tHips.position);
				EffectManager.Create("Effect/Common/NakanoFlash",tHips.position,Quaternion.LookRotation(Vector3.up));
				EffectManager.Create("Effect/Ritsu/RitsuLastReviveP",t.position,Quaternion.LookRotation(Vector3.up));
			}
			else
			{
				EffectManager.Create("Effect/Common/Hit/Hit+ShockC",pTargets[i].position);
				EffectManager.Create("Effect/Ritsu/RitsuLastReviveG",pTargets[i].position,Quaternion.LookRotation(Vector3.up));
				Vector3 pos = pTargets[i].position + 1.0f*Vector3.up;
				EffectManager.Create("Effect/Ritsu/RitsuLastReviveShock",pos);
			}
		}
		
		
		yield return new WaitForSeconds(FrameToTime(20));
		
		EffectManager.Create("Effect/Common/Spread",tHips.position);
		
		yield return new WaitForSeconds(FrameToTime(30));
		
		IsPlaying = false;
	}
	
	/// <summary>
	/// Only the around effect is kept in a field. Destroying it also removes the burst and the
	/// auras parented beneath it.
	/// </summary>
	public override void End()
	{
		Destroy(m_effectAround);
		
		base.End();
	}
}
