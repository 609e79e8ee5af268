/*
 * Runs the charge action as a coroutine that plays an animation and layers smoke, shock and flash
 * effects around the limb and root bones over about 82 frames. Two smoke trails are parented to
 * the arms and a burst of 20 smoke objects is kept in fields. Both stay alive after Action ends,
 * and End destroys them. At frame 61, which matches GetEffectDelta, a fill effect is created at
 * the root. Twenty-one frames later it is moved onto the spine, where a later charge finds it and
 * does not create another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionAttackCharge : IActionBase
{
	public AnimationClip Anim;

	// エフェクト用の変数    爆散する影の追従処理に使ってる
	GameObject m_effectKemuriMoveL;
	/// <summary>
	/// Held so the loop can be switched off mid-sequence and so End can destroy the object.
	/// </summary>
	GameObject m_effectKemuriMoveR;
	/// <summary>
	/// Filled by Action; End destroys every entry, so End assumes Action has already run.
	/// </summary>
	List<GameObject> m_effectBursts;

	void Start()
	{
	}

	override public float GetEffectDelta()
	{
		// Frame 61 is the sum of the waits (1 + 10 + 50) before the flash and fill effects appear.
		return FrameToTime( 61 );
	}	

	override public IEnumerator Action(GameObject iObject)
	{
		m_effectBursts = new List<GameObject>();

		mAnimation = iObject.GetComponent<Animation>();
		// Inherited settings read by IActionBase; this action uses root node "base" and a base
		// distance of 7.
		pOverWriteAnimPosZ = true;
		pRootNodeName = "base";
		pTargetDistanceBase = 7.0f;

		Transform t = transform;
		Transform rt = GetTransform( pRootNodeName );
		Transform tLegR = transform.parent.Find( "Armature/base/ctl_Leg_R" );
		Transform tLegL = transform.parent.Find( "Armature/base/Ctr_Leg_L" );
		Transform tArmR = transform.parent.Find( "Armature/base/ctl_Arm_R" );
		Transform tArmL = transform.parent.Find( "Armature/base/ctr_Arm_L" );
		// The spine is where the fill effect ends up and where a previous one is looked for.
		Transform tAppendTarget = transform.parent.Find( "Armature/base/hips/spine" );

		mAnimation.Play( Anim.name );

		// 空気の軋み
		Singleton<SoundPlayer>.instance.playSE( "se_rin_charge_flush" );

		yield return new WaitForSeconds( FrameToTime( 1 ) );

		// 脚の辺りから煙
		GameObject e_smoke = EffectManager.Create( EffectManager.EffectType.SmokeAround, 0.5f * (tLegL.position + tLegR.position), Quaternion.LookRotation( t.up ) );
		e_smoke.particleSystem.startSize = e_smoke.particleSystem.startSize * 1.5f;
		e_smoke.transform.localScale = e_smoke.transform.localScale * 1.5f;

		// 影 追従用
		m_effectKemuriMoveL = EffectManager.Create( "Effect/Rin/KemuriMove", tArmL.position, Quaternion.identity );
		// Parenting to the arm makes the smoke follow the arm as the animation moves it.
		m_effectKemuriMoveL.transform.parent = tArmL;
		m_effectKemuriMoveR = EffectManager.Create( "Effect/Rin/KemuriMove", tArmR.position, Quaternion.identity );
		m_effectKemuriMoveR.transform.parent = tArmR;

		// 竜の気配
		EffectManager.Create( "Effect/Rin/KemuriSpread", 0.5f * ( tArmR.position + tArmL.position ), Quaternion.identity );

		// 衝撃波
		EffectManager.Create( "Effect/Rin/ShockCharge", 0.5f * (tLegL.position + tLegR.position), Quaternion.LookRotation( Vector3.up ) );
		// 設置型
		EffectManager.Create( "Effect/Common/Shock/ShockC", 0.5f * (tLegL.position + tLegR.position), Quaternion.LookRotation( Vector3.up ) );

		// カメラ揺らす
		CameraManager.Inst.Shake( CameraManager.ShakeTimeType.Short, CameraManager.ShakeDir.Random, 1.0f );

		// 爆散する影
		for( int i = 0; i < 20; ++i )
		{
			// The average of the four limb positions, used as the origin of each randomly oriented
			// burst.
			Vector3 center = 0.25f * ( tArmL.position + tArmR.position + tLegL.position + tLegR.position );
			m_effectBursts.Add( EffectManager.Create( "Effect/Rin/KemuriBurstCharge/KemuriBurstCharge", center, UnityEngine.Random.rotation ) );
		}

		yield return new WaitForSeconds( FrameToTime( 10 ) );

		// 衝撃波２
		EffectManager.Create( "Effect/Rin/ShockCharge2", 0.25f * ( tArmL.position + tArmR.position + tLegL.position + tLegR.position ), Quaternion.LookRotation( Vector3.up ) );

		// 空気の軋み終了
		Singleton<SoundPlayer>.instance.playSE( "se_rin_charge_finish" );

		// 追従用の影をピタって止める
		m_effectKemuriMoveL.particleSystem.loop = false;
		// Turning looping off lets the trails finish their current cycle and stop emitting, while
		// the objects stay parented until End.
		m_effectKemuriMoveR.particleSystem.loop = false;

		yield return new WaitForSeconds( FrameToTime( 50 ) );

		// 中ノ光
		EffectManager.Create( "Effect/Common/NakanoFlash", 0.5f * ( tArmR.position + tArmL.position ), Quaternion.LookRotation( Vector3.up ) );
		EffectManager.Create( "Effect/Rin/NakanoFlashCharge", 0.5f * ( tArmR.position + tArmL.position ), Quaternion.LookRotation( Vector3.up ) );

		// 煙の放射
		EffectManager.Create( "Effect/Rin/KemuriSpread2", 0.5f * ( tArmR.position + tArmL.position ), Quaternion.identity );

		// 竜気を体に込める
		EffectManager.Create( "Effect/Common/Shock/ShockA_G", 0.5f * ( tArmR.position + tArmL.position ), Quaternion.LookRotation( Vector3.up ) );

		string effect_name = "ChargeFill";
		// A check for BattleSequencer being null keeps the default "ChargeFill" when no battle
		// sequencer exists; SP equal to 2 selects the alternate effect.
		if( BattleSequencer.Inst != null && BattleSequencer.Inst.GetRin.SP == 2 )
		{
			effect_name = "ChargeFill2";
		}

		// Matches the name Unity gives an instantiated copy, which is how an earlier charge's fill
		// shows up under the spine.
		string check_name = string.Format( "{0}(Clone)", effect_name );
		GameObject effect_fill = null;
		// Only one fill is kept on the spine; if one is already there, effect_fill stays null and
		// the later reparenting is skipped.
		if( tAppendTarget.Find( check_name ) == false )
		{
			effect_fill = EffectManager.Create( "Effect/Rin/" + effect_name, rt.position, Quaternion.identity );
			// Kept on the root bone for the 21-frame wait, then moved.
			effect_fill.transform.parent = rt;
		}
		Singleton<SoundPlayer>.instance.playSE( "se_rin_charge_after" );

		yield return new WaitForSeconds( FrameToTime( 21 ) );

		if( effect_fill != null )
		{
			effect_fill.transform.parent = tAppendTarget;
			// Fixed local pose relative to the spine bone.
			effect_fill.transform.localPosition = new Vector3( 0.901062f, 0.0199113f, -0.02936801f );
			effect_fill.transform.localRotation = Quaternion.Euler( 71.88242f, 16.97841f, 104.3344f );
		}

		IsPlaying = false;
	}

	override public void End()
	{
		// Destroys the arm trails and every burst created by Action before running the base
		// class's end handling.
		Destroy( m_effectKemuriMoveL );
		Destroy( m_effectKemuriMoveR );
		foreach( GameObject o in m_effectBursts )
		{
			Destroy( o );
		}
		base.End();
	}
}
