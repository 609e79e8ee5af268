/*
 * Plays the shot wind-up clip and sounds. After 30 frames it attaches a model to the right middle
 * finger, puts a smoke prefab under it, hides the model's Cylinder child and clears IsPlaying. The
 * attached objects stay until End destroys them.
 */
using UnityEngine;
using System.Collections;

public class ActionReadyShot : IActionBase
{
	public GameObject EffectKemuriWhiffle;	// ぱふぱふ煙
	public GameObject ModelKemurikusa;		// 指にまく猛毒
	public AnimationClip AnimReadyShot;

	GameObject m_kemurikusa;
	GameObject m_effectKemuri;
		
	void Start()
	{	
	}

	public override IEnumerator Action(GameObject iObject)
	{
		// 初期化
		mAnimation = iObject.GetComponent<Animation>();
		
		//========================================
		// 準備動作
		//========================================
		mAnimation.Play( AnimReadyShot.name );

		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack_return2", 0.25f );

		yield return new WaitForSeconds( FrameToTime(2) );
		Singleton<SoundPlayer>.instance.playSE( "se_rin_shot_ready" );

		yield return new WaitForSeconds( FrameToTime(28) );

		string bone_name = "Armature/base/hips/spine/ribs/shoulder_R/upper_arm_R/forearm_R/hand_R/palm_02_R/finger_middle_01_R";
		Transform yubiModel = iObject.transform.FindChild( bone_name );
		m_kemurikusa = (GameObject)Instantiate( ModelKemurikusa, Vector3.zero, Quaternion.identity );
		m_kemurikusa.transform.parent = yubiModel;

		// 毒煙
		m_effectKemuri = (GameObject)Instantiate( EffectKemuriWhiffle, Vector3.zero, Quaternion.identity );
		m_effectKemuri.transform.parent = m_kemurikusa.transform;

		// The model and smoke were both created at the world origin, so the smoke sits at zero
		// offset from the model and moves with it when the model snaps onto the finger.
		m_kemurikusa.transform.localPosition = Vector3.zero;
		m_kemurikusa.transform.localRotation = Quaternion.identity;

		// The prefab must have a child named Cylinder; Find returns null otherwise and the next
		// line throws.
		Transform child = m_kemurikusa.transform.Find( "Cylinder" );
		child.renderer.enabled = false;

		IsPlaying = false;
	}

	public override void End()
	{
		Destroy( m_kemurikusa );
		Destroy( m_effectKemuri );

		base.End();
	}
}
