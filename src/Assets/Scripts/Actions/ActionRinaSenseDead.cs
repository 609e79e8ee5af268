/*
 * Plays a defeat sequence as a coroutine. One frame after the clip starts, it spawns a dead effect
 * at the base bone and a color changer parented to the character's parent. It then sets the
 * changer's lifetime, texture and colors, waits 30 frames and clears IsPlaying.
 */
using UnityEngine;
using System.Collections;

public class ActionRinaSenseDead : IActionBase
{
	public AnimationClip AnimClip = null;
	public Texture Tex = null;
	
	public float EffectTime = 1.5f;
	
	void Start()
	{
	}
	
	public override IEnumerator Action(GameObject iObject)
	{
		mAnimation = iObject.GetComponent<Animation>();
		
		// 移動挙動
		pOverWriteAnimPosZ = true;
		pRootNodeName = "base";
		
		// キャラクターごとの移動限界距離
		pTargetDistanceBase = 7.0f;
		
		Transform t = iObject.transform;
		Transform tBase = transform.parent.Find("Armature/base");
		
		mAnimation.Play(AnimClip.name);

		yield return new WaitForSeconds(FrameToTime(1));

		Vector3 pos = tBase.position - 0 * Vector3.up;
		EffectManager.Create("Effect/Common/Futaba/FutabaDead", pos, Quaternion.LookRotation(Vector3.up));
		
		GameObject fader = EffectManager.Create(EffectManager.EffectType.EffectEnemyABColorChanger, transform.position);
		
		EffectEnemyABColorChanger changer = fader.GetComponent<EffectEnemyABColorChanger>();
		// Parenting keeps the changer attached to the character's hierarchy so it moves with it.
		fader.transform.parent = transform.parent;
		
		// EffectTime is assigned in seconds, while the action's own length is counted in frames.
		changer.LifeTime = EffectTime;
		changer.Tex = Tex;
		changer.StartColor = new Color(0.5f, 0.5f, 0.5f, 1);
		changer.TopColor   = new Color(1.0f, 2.0f, 2.0f, 1);
		// End alpha is 0 against 1 for start and top; green and blue are set above 1.
		changer.EndColor   = new Color(1.0f, 3.0f, 5.0f, 0);

		yield return new WaitForSeconds(FrameToTime(30));

		IsPlaying = false;
	}
}
