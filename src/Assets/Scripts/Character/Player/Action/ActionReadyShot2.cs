/*
 * Plays a stronger shot wind-up with sounds and a short motion blur. It spawns flash, spread and
 * shock effects at the right middle finger, smoke at the root and a glowing smoke that circles the
 * character. After 25 more frames it attaches the model, its smoke and a sparkle aura to the
 * finger, then clears IsPlaying. End later destroys the model, the smoke and the circling effect.
 */
using UnityEngine;
using System.Collections;

public class ActionReadyShot2 : IActionBase
{
	public GameObject ModelKemurikusa;		// 指にまく猛毒
	public AnimationClip AnimReadyShot;

	GameObject m_kemurikusa;
	GameObject m_effectKemuri;
	GameObject m_effect_around;

	void Start()
	{	
	}

	public override IEnumerator Action(GameObject iObject)
	{
		// 初期化
		mAnimation = iObject.GetComponent<Animation>();
		mAnimation.Play( AnimReadyShot.name );
		pRootNodeName = "base";
		pTargetDistanceBase = 7.0f;
		// pRootNodeName is set first because GetTransform is called with it; rt anchors the
		// ground-level effects.
		Transform rt = GetTransform( pRootNodeName );

		string bone_name = "Armature/base/hips/spine/ribs/shoulder_R/upper_arm_R/forearm_R/hand_R/palm_02_R/finger_middle_01_R";
		Transform yubiModel = iObject.transform.FindChild( bone_name );

		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack_return2", 0.25f );
		yield return new WaitForSeconds( FrameToTime(2) );
		Singleton<SoundPlayer>.instance.playSE( "se_rin_shot2_ready" );

		// 次のフレームまで待機
		yield return new WaitForSeconds( FrameToTime(1) );

		CameraManager.Inst.CreateMotionBlur( 0.05f );

		// 手の直前後の赤いエフェクト
		EffectManager.Create( "Effect/Rin/Shot2/ReadyFlash", yubiModel.position, Quaternion.identity );

		// 周囲に広がる煙
		EffectManager.Create( "Effect/Rin/Shot2/ReadySmokeAround", rt.position, Quaternion.identity );

		// 次のフレームまで待機
		yield return new WaitForSeconds( FrameToTime(2) );

		// 一気に広がる
		EffectManager.Create( "Effect/Rin/Shot2/Spread", yubiModel.position, Quaternion.identity );

		// 指から出てくるフラッシュ的な奴
		EffectManager.Create( "Effect/Rin/Shot2/ReadyShockI", yubiModel.position, Quaternion.LookRotation(Vector3.up) );
		EffectManager.Create( "Effect/Rin/Shot2/ReadyShockO", yubiModel.position, Quaternion.LookRotation(Vector3.up) );


		// キャラの周囲を光る煙がまわる
		m_effect_around = EffectManager.Create( "Effect/Rin/Shot2/ReadyAround", rt.position, Quaternion.identity );

		// 待機
		yield return new WaitForSeconds( FrameToTime(25) );

		// 毒霧
		m_kemurikusa = (GameObject)Instantiate( ModelKemurikusa, Vector3.zero, Quaternion.identity );
		m_kemurikusa.transform.parent = yubiModel;

		// 毒煙
		m_effectKemuri = EffectManager.Create( "Effect/Rin/Shot2/KemuriWhiffle", Vector3.zero, Quaternion.identity );
		m_effectKemuri.transform.parent = m_kemurikusa.transform;

		// The model and smoke both started at the world origin, so snapping the model onto the
		// finger carries the smoke along at zero offset.
		m_kemurikusa.transform.localPosition = Vector3.zero;
		m_kemurikusa.transform.localRotation = Quaternion.identity;

		// 円柱を非表示
		Transform child = m_kemurikusa.transform.Find( "Cylinder" );
		child.renderer.enabled = false;

		// 毒霧キラキラ用
		GameObject effectKemuriPower = EffectManager.Create( "Effect/Rin/Shot2/StayAura", m_kemurikusa.transform.position, Quaternion.identity );
		// The aura is parented after the model is on the finger. Destroying the model in End takes
		// the aura with it, even though no field holds the aura.
		effectKemuriPower.transform.parent = m_kemurikusa.transform;

		IsPlaying = false;
	}

	public override void End()
	{
		Destroy( m_kemurikusa );
		Destroy( m_effectKemuri );
		Destroy( m_effect_around );

		base.End();
	}
}
