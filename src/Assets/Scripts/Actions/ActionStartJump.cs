/*
 * Plays a start jump. It looks up the root node and the head bone, then fires flash, shock and
 * smoke effects at a fixed offset from the head along with a sound. Two more shock bursts follow
 * at different angles a couple of frames apart. A converge effect appears at the root, and after
 * 45 more frames a jump effect spawns above the root. A 180-frame tail follows before IsPlaying is
 * cleared. End stops the coroutine by name instead of calling the base End.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionStartJump : IActionBase
{
	public AnimationClip AnimName;
	
	GameObject m_effectBeam;
	GameObject m_effectSpark;
	GameObject m_effectKemuriMove;
	
	void Start ()
	{
	}
	
	public override IEnumerator Action(GameObject iObject)
	{
		mAnimation = iObject.GetComponent<Animation>();
		mAnimation.Play(AnimName.name);
		
		pRootNodeName = "base";
		pTargetDistanceBase = 7;
		
		Transform rt = GetTransform(pRootNodeName);
		string bone_name = "Armature/base/hips/spine/ribs/neck/head";
		// The head is found by its bone path under the acting object. mouth_offset is a quarter
		// unit along world forward, not along the direction the head faces.
		Transform head = iObject.transform.transform.FindChild(bone_name);
		Vector3 mouth_offset = 0.25f*Vector3.forward;
		EffectManager.Create("Effect/Common/NakanoFlash",head.transform.position+mouth_offset,Quaternion.LookRotation(Vector3.up));
		EffectManager.Create("Effect/Rin/Shot2/ReadyShockI",head.transform.position+mouth_offset,Quaternion.LookRotation(Vector3.up+Vector3.right));
		EffectManager.Create("Effect/Rin/Shot2/ReadyShockO",head.transform.position+mouth_offset,Quaternion.LookRotation(Vector3.up));
		EffectManager.Create("Effect/Rin/Shot2/ReadySmokeAround",rt.position);
		EffectManager.Create("Effect/Rin/Shot2/KemuriSpread",head.transform.position+mouth_offset);
		EffectManager.Create("Effect/Rin/Shot2/ExecShock",head.transform.position+mouth_offset,Quaternion.LookRotation(Vector3.up+Vector3.right));
		SoundPlayer.instance.playSE("se_sys_title_jump");
		
		yield return new WaitForSeconds(FrameToTime(2));
		
		EffectManager.Create("Effect/Rin/Shot2/ExecShock",head.transform.position+mouth_offset,Quaternion.LookRotation(Vector3.up-Vector3.right));
		
		yield return new WaitForSeconds(FrameToTime(2));
		
		// The third shock points along the horizontal diagonal (-10,0,-10), unlike the tilted
		// up-and-sideways angles of the first two.
		EffectManager.Create("Effect/Rin/Shot2/ExecShock",head.transform.position+mouth_offset,Quaternion.LookRotation(new Vector3(-10,0,-10)));
		
		yield return new WaitForSeconds(FrameToTime(10));
		
		EffectManager.Create("Effect/Rin/Shot2/Converge2",rt.position);
		
		// Together with the next wait, this gives 45 frames between the converge effect and the
		// jump effect.
		yield return new WaitForSeconds(FrameToTime(20));
		
		yield return new WaitForSeconds(FrameToTime(25));
		
		EffectManager.Create("Effect/StartJump",rt.position+0.5f*Vector3.up);
		
		yield return new WaitForSeconds(FrameToTime(180));
		
		IsPlaying = false;
	}
	
	/// <summary>
	/// Stops the coroutine by name and clears IsPlaying directly. Unlike the other actions shown,
	/// it does not call base.End.
	/// </summary>
	public override void End()
	{
		StopCoroutine("Action");
		IsPlaying = false;
	}
}
