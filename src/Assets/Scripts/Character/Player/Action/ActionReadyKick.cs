/*
 * Plays the kick wind-up clip and sound. After 5 frames it spawns a scratch and a smoke prefab
 * behind the character, both facing backward, and clears IsPlaying 115 frames later.
 */
using UnityEngine;
using System.Collections;

public class ActionReadyKick : IActionBase
{
	public GameObject EffectScratch;
	public GameObject EffectSmoke;
	public AnimationClip AnimReadyKick;

	void Start()
	{	
	}

	// キック準備開始
	public override IEnumerator Action(GameObject iObject)
	{
		Animation animation = iObject.GetComponent<Animation>();
		animation.Play( AnimReadyKick.name );

		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack_ready" );

		yield return new WaitForSeconds( FrameToTime(5) );

		Vector3 pos = iObject.transform.position;
		Quaternion quat = iObject.transform.rotation;
		pos += Vector3.up*0.5f;
		pos -= iObject.transform.forward*1.0f;
		// Turning 180 degrees about up makes both effects face away from the character's forward
		// direction.
		quat *= Quaternion.AngleAxis( 180.0f, Vector3.up );
		Instantiate( EffectScratch, pos, quat );

		Vector3 sc_pos = iObject.transform.position - iObject.transform.forward;
		Instantiate( EffectSmoke, sc_pos, quat );

		yield return new WaitForSeconds( FrameToTime(115) );

		IsPlaying = false;
	}
}
