/*
 * Plays a defeat animation. After one frame it spawns a burst effect at the object's feet and a
 * color-changer effect. The changer is given a lifetime of EffectTime, the texture Tex and three
 * colors. The coroutine then waits 30 frames and clears IsPlaying.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionRitsuDead : IActionBase
{
	public AnimationClip AnimClip;
	public Texture Tex;
	
	public float EffectTime = 2;
	
	void Start ()
	{}
	
	public override IEnumerator Action(GameObject iObject)
	{
		mAnimation = iObject.GetComponent<Animation>();
		mAnimation.Play(AnimClip.name);
		
		Transform t = iObject.transform;
		
		yield return new WaitForSeconds(FrameToTime(1));
		
		EffectManager.Create("Effect/Common/Futaba/FutabaDead",t.position,Quaternion.LookRotation(Vector3.up));
		
		// The changer is parented to this action's parent, so it moves with the character. Its
		// colors go from grey at full alpha to values above 1, ending with zero alpha.
		GameObject fader = EffectManager.Create(EffectManager.EffectType.EffectEnemyABColorChanger,transform.position);
		EffectEnemyABColorChanger changer = fader.GetComponent<EffectEnemyABColorChanger>();
		fader.transform.parent = transform.parent;
		changer.LifeTime = EffectTime;
		changer.Tex = Tex;
		changer.StartColor = new Color(0.5f,0.5f,0.5f,1);
		changer.TopColor = new Color(1,2,2,1);
		changer.EndColor = new Color(1,3,5,0);
		
		yield return new WaitForSeconds(FrameToTime(30));
	
		IsPlaying = false;
	}
}
