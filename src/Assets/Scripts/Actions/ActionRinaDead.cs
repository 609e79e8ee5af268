/*
 * Plays Rina's defeat. It starts the death clip, and one frame later spawns a burst one unit below
 * the armature base plus a colour-changer effect. The changer is attached to the character's
 * parent and given its lifetime, texture and three colours. The coroutine then waits 30 frames
 * before clearing IsPlaying.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// リナのKIA
/// </summary>
public class ActionRinaDead : IActionBase
{
#region アクション

	public AnimationClip AnimClip;
	public Texture Tex;
	public float EffectTime = 1.5f;
	
#endregion
	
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
		
		Transform t = iObject.transform;
		Transform tBase = base.transform.parent.Find("Armature/base");

		mAnimation.Play(AnimClip.name);
		
		yield return new WaitForSeconds(FrameToTime(1));
		
		Vector3 pos = tBase.position - 1.0f*Vector3.up;
		EffectManager.Create("Effect/Common/Futaba/FutabaDead", pos, Quaternion.LookRotation(Vector3.up));
		GameObject fader = EffectManager.Create(EffectManager.EffectType.EffectEnemyABColorChanger, base.transform.position);
		EffectEnemyABColorChanger changer = fader.GetComponent<EffectEnemyABColorChanger>();
		// Parenting the changer to the character root keeps the colour fade on the moving model.
		fader.transform.parent = base.transform.parent;
		// EffectTime (default 1.5) is separate from the 30-frame wait below, so the action can
		// finish before or after the fade does.
		changer.LifeTime = EffectTime;
		changer.Tex = Tex;
		changer.StartColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		changer.TopColor = new Color(1.0f, 2.0f, 2.0f, 1.0f);
		changer.EndColor = new Color(1.0f, 3.0f, 5.0f, 0.0f);
		
		yield return new WaitForSeconds(FrameToTime(30));
		
		IsPlaying = false;
	}
}
