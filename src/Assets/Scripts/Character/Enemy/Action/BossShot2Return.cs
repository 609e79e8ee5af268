/*
 * Plays the return animation and sound after the second shot. Side smoke is attached to the
 * EnemyBossL and EnemyBossR transforms under the parent; after 150 frames smoke is added around
 * the boss and IsPlaying is cleared. The side smoke is not destroyed here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossShot2Return : IActionBase
{
	public AnimationClip	AnimName;

	public override IEnumerator	Action( GameObject iObject )
	{
		mAnimation		= iObject.GetComponent<Animation>();
		pOverWriteAnimPosZ	= true;
		pRootNodeName	= "boss";
		pTargetDistanceBase	= 10.0f;

		Transform tEye = gameObject.transform.parent.Find("Armature/Bone_014");
        Transform tL = Tut.FindRecursive(gameObject.transform.parent, "EnemyBossL");
        Transform tR = Tut.FindRecursive(gameObject.transform.parent, "EnemyBossR");
		Transform tObj = gameObject.transform.parent;
		if (tObj != null)
			tObj.localPosition = Vector3.zero;

		mAnimation.Play(AnimName.name);
        Singleton<SoundPlayer>.instance.playSE("se_e3_shot2_return");

		// Each smoke takes its side's pose and is parented to it so it moves with that side.
		GameObject go_L = EffectManager.Create("Effect/Boss/SmokeSideShot2After", tL.position, tL.transform.rotation);
		go_L.transform.parent = tL;

		GameObject go_R = EffectManager.Create("Effect/Boss/SmokeSideShot2After", tR.position, tR.transform.rotation);
		go_R.transform.parent = tR;

		yield return new WaitForSeconds(FrameToTime(150));

		EffectManager.Create("Effect/Boss/SmokeAroundBoss", tObj.position, Quaternion.identity);

		IsPlaying	= false;
	}
}
