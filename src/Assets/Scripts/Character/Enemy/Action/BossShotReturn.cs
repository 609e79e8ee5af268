/*
 * Plays the return animation and sound after the first shot. Smoke is added around the boss after
 * 4 frames and an after-shot effect one unit below the eye 2 frames later; IsPlaying clears 36
 * frames after that. No effect is kept, so there is nothing for an End override to destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossShotReturn : IActionBase
{
	public AnimationClip	AnimName;

	public override IEnumerator	Action( GameObject iObject )
	{
		mAnimation		= iObject.GetComponent<Animation>();
		pOverWriteAnimPosZ	= true;
		pRootNodeName	= "boss";
		pTargetDistanceBase	= 10.0f;

		Transform tEye = gameObject.transform.parent.Find("Armature/Bone_014");
		Transform tObj = gameObject.transform.parent;
		if (tObj != null)
			tObj.localPosition = Vector3.zero;

		mAnimation.Play(AnimName.name);
        Singleton<SoundPlayer>.instance.playSE("se_e3_shot_return");

		yield return new WaitForSeconds(FrameToTime(4));

		EffectManager.Create("Effect/Boss/SmokeAroundBoss", tObj.position, Quaternion.identity);

		yield return new WaitForSeconds(FrameToTime(2));

		Vector3 spin_pos = tEye.position - 1.0f * Vector3.up;
		// The after effect uses a fixed world rotation that does not depend on the boss's facing.
		EffectManager.Create("Effect/Boss/ShotAfterBoss",		spin_pos, Quaternion.Euler(10.0f, 13.0f, 353.0f));

		yield return new WaitForSeconds(FrameToTime(36));

        
		IsPlaying	= false;
	}
}
