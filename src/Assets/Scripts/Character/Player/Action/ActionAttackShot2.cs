/*
 * Plays a long breath attack as a coroutine. It starts an animation, then layers charging smoke,
 * light and tornado effects around the head bone and the root node on a fixed frame schedule. It
 * then fires a beam from in front of the mouth toward the first target and scatters hit bursts
 * along it. Most effects are created and left alone; only the glowing smoke, the spark and the
 * beam body are kept in fields, because Action destroys them itself and End destroys them when the
 * sequence is cut short.
 */
using UnityEngine;
using System.Collections;

public class ActionAttackShot2 : IActionBase
{
	/// <summary>
	/// Prefabs created directly with Instantiate: EffectKemuriMove rides on the head,
	/// EffectKemuriSpark marks the beam origin, and EffectKemuriSpread is spawned at the head when
	/// the beam fires.
	/// </summary>
	public GameObject EffectKemuriMove;
	public GameObject EffectKemuriSpark;
	public GameObject EffectBeam;
	public GameObject EffectKemuriSpread;
	public GameObject EffectShock;
	
	public AnimationClip AnimName;
	public AnimationClip AfterAnimName;

	//--- ヘルパーエフェクト ---//
	GameObject m_effectBeam;
	GameObject m_effectSpark;
	GameObject m_effectKemuriMove;

	void Start()
	{
	}
	
	/// <summary>
	/// The frame counts waited on in Action add up to 249, so this 260-frame value reaches past the
	/// last wait of the sequence.
	/// </summary>
	public override float GetEffectDelta()
	{
		return FrameToTime( 260 );
	}

    public override IEnumerator Action(GameObject iObject)
	{
		//========================================
		// 初期化
		//========================================
		mAnimation = iObject.GetComponent<Animation>();
		mAnimation.Play( AnimName.name );
		pRootNodeName = "base";
		pTargetDistanceBase = 7.0f;
		// pRootNodeName is assigned just above because GetTransform is called with it; rt is the
		// spot where the ground-level effects are placed.
		Transform rt = GetTransform( pRootNodeName );
	
		//========================================
		// 動作
		//========================================
		string bone_name = "Armature/base/hips/spine/ribs/neck/head";
		// FindChild returns null if the armature path doesn't match, and every mouth-placed effect
		// below would then throw.
		Transform model = iObject.transform.FindChild( bone_name );

		// The offset is in world space: it always points 0.25 units along world +Z, whichever way
		// the head faces.
		Vector3 mouth_offset = 0.25f * Vector3.forward;

		// 口の前にある黒いエフェクト
		EffectManager.Create( "Effect/Common/NakanoFlash", model.transform.position + mouth_offset,
		                      Quaternion.LookRotation(Vector3.up) );
		EffectManager.Create( "Effect/Rin/Shot2/ReadyShockI", model.transform.position + mouth_offset,
		                      Quaternion.LookRotation(Vector3.up + Vector3.right) );
		EffectManager.Create( "Effect/Rin/Shot2/ReadyShockO", model.transform.position + mouth_offset,
		                      Quaternion.LookRotation(Vector3.up) );

		// 周囲に広がる煙
		EffectManager.Create( "Effect/Rin/Shot2/ReadySmokeAround", rt.position, Quaternion.identity );

		// 口の前の煙(広がっていく方)
		EffectManager.Create( "Effect/Rin/Shot2/KemuriSpread", model.transform.position + mouth_offset, Quaternion.identity );
		
		// 口の前に発生する光の膨張
		EffectManager.Create( "Effect/Rin/Shot2/ExecShock", model.transform.position + mouth_offset,
		                      Quaternion.LookRotation(Vector3.up + Vector3.right) );

		// 煙が光る
		m_effectKemuriMove =
			(GameObject)Instantiate( EffectKemuriMove, model.transform.position + mouth_offset, Quaternion.identity );
		// Parenting makes the smoke follow the head. localPosition then replaces the spawn point,
		// putting the effect at (0,0,-0.25) in the head's own axes.
		m_effectKemuriMove.transform.parent = model;
		m_effectKemuriMove.transform.localPosition = -mouth_offset;
		m_effectKemuriMove.transform.localRotation = Quaternion.identity;
		Singleton<SoundPlayer>.instance.playSE( "se_rin_shot2_flush" );

		// 待機
		yield return new WaitForSeconds( FrameToTime(2) );

		// 口の前に発生する光の膨張
		EffectManager.Create( "Effect/Rin/Shot2/ExecShock", model.transform.position + mouth_offset,
		                      Quaternion.LookRotation(Vector3.up - Vector3.right) );
		
		// 待機
		yield return new WaitForSeconds( FrameToTime(2) );

		// 口の前に発生する光の膨張
		EffectManager.Create( "Effect/Rin/Shot2/ExecShock", model.transform.position + mouth_offset,
		                      Quaternion.LookRotation(new Vector3(-10, 0, -10)) );
		
		// 待機
		yield return new WaitForSeconds( FrameToTime(10) );
		
		// キャラの周囲に出る光のクラウドが収束
		EffectManager.Create( "Effect/Rin/Shot2/Converge2", rt.position, Quaternion.identity );

		// 待機
		yield return new WaitForSeconds( FrameToTime(20) );
		
		// 竜巻の発生の前に黄色い光
		const float offsetHeight = 0.5f;
		// RisingBall sits 0.5 units above the root. The two tornadoes share the root position and
		// differ only by 180 degrees of yaw after the 270-degree pitch.
		EffectManager.Create( "Effect/Rin/Shot2/RisingBall", rt.position + offsetHeight * Vector3.up, Quaternion.identity );
		EffectManager.Create( "Effect/Rin/Shot2/ExecTornado", rt.position, Quaternion.Euler(270, 180, 0) );
		EffectManager.Create( "Effect/Rin/Shot2/ExecTornado", rt.position, Quaternion.Euler(270, 360, 0) );

		// 待機
		yield return new WaitForSeconds( FrameToTime(10) );
		
		// 待機
		yield return new WaitForSeconds( FrameToTime(10) );

		// 小さい竜巻が発生してだんだん大きくなる
		EffectManager.Create( "Effect/Rin/Shot2/Tornade", rt.position, Quaternion.identity );

		// 待機
		yield return new WaitForSeconds( FrameToTime(6) );

		// 口がくわっとなる音
		Singleton<SoundPlayer>.instance.playSE( "se_rin_shot2_swing" );
		
		// 待機
		yield return new WaitForSeconds( FrameToTime(10) );
		
		// Tornade and ReadySmokeAround are spawned in pairs with gaps of 8, 6 and 4 frames, so the
		// bursts come faster before the 40-frame hold.
		EffectManager.Create( "Effect/Rin/Shot2/Tornade", rt.position, Quaternion.identity );
		EffectManager.Create( "Effect/Rin/Shot2/ReadySmokeAround", rt.position, Quaternion.identity );

		// 待機
		yield return new WaitForSeconds( FrameToTime(8) );
		
		EffectManager.Create( "Effect/Rin/Shot2/Tornade", rt.position, Quaternion.identity );
		EffectManager.Create( "Effect/Rin/Shot2/ReadySmokeAround", rt.position, Quaternion.identity );

		// 待機
		yield return new WaitForSeconds( FrameToTime(6) );
		
		EffectManager.Create( "Effect/Rin/Shot2/Tornade", rt.position, Quaternion.identity );
		EffectManager.Create( "Effect/Rin/Shot2/ReadySmokeAround", rt.position, Quaternion.identity );

		// 待機
		yield return new WaitForSeconds( FrameToTime(4) );
		
		EffectManager.Create( "Effect/Rin/Shot2/Tornade", rt.position, Quaternion.identity );
		EffectManager.Create( "Effect/Rin/Shot2/ReadySmokeAround", rt.position, Quaternion.identity );

		// 待機
		yield return new WaitForSeconds( FrameToTime(40) );

		// 白く焼ける
		EffectManager.Create( "Effect/Rin/Shot2/Shot2ExecCloud", model.transform.position + mouth_offset, Quaternion.identity );
			
		// 待機
		yield return new WaitForSeconds( FrameToTime(20) );
		
		// 黄色い波が上に登っていく
		EffectManager.Create( "Effect/Rin/Shot2/Shot2ExecCircle", model.transform.position + mouth_offset, Quaternion.identity );

		// 待機
		yield return new WaitForSeconds( FrameToTime(2) );
		
		// もう一回
		EffectManager.Create( "Effect/Rin/Shot2/Shot2ExecCircle", model.transform.position + mouth_offset, Quaternion.identity );
		
		// 待機
		yield return new WaitForSeconds( FrameToTime(21) );
		
		// End still checks this reference, because it may already be destroyed here or not yet
		// created if the action stops early.
		Destroy( m_effectKemuriMove );

		// ビームの発射位置
		Vector3 mouth_pos = model.transform.position + mouth_offset;

		// ビームの発射方向
		Vector3 target_pos = pTargets[0].position + 4*Vector3.up;
		// The aim point is 4 units above the first target, so pTargets must hold at least one
		// entry by now; dir is the unit vector from the mouth toward it.
		Vector3 dir = (target_pos - mouth_pos ).normalized;
		float dir_len = 0.25f;
		// With dir = (0,0,1), the beam starts 0.75 units ahead of the head: the 0.25 mouth offset,
		// plus 0.25 along dir, plus another 0.25 along world +Z.
		Vector3 beam_pos = mouth_pos + dir_len*dir + 0.25f*Vector3.forward;

		// ビーム発射方向回転
		Quaternion rot = Quaternion.LookRotation( dir );

		//--- ビーム発射 ---//

		// カメラシェイク
		CameraManager.Inst.Shake( CameraManager.ShakeTimeType.Long, CameraManager.ShakeDir.UpDown, 0.5f );

		// ビーム発射火花(呪文詠唱終了の光)
		m_effectSpark = (GameObject)Instantiate( EffectKemuriSpark, beam_pos, iObject.transform.rotation );
		// The spark and beam are parented to this action object rather than the character, and
		// stay until the end of the sequence or End removes them.
		m_effectSpark.transform.parent = transform;

		// ビーム
		m_effectBeam = EffectManager.Create( "Effect/Rin/Shot2/Exec/Beam/BeamSet", beam_pos, rot );
		m_effectBeam.transform.parent = transform;

		// ビーム煙
		Instantiate( EffectKemuriSpread, model.transform.position, iObject.transform.rotation );

		// 衝撃
		EffectManager.Create( "Effect/Rin/Shot2/Exec/ShockRing", beam_pos, rot*Quaternion.AngleAxis(90,Vector3.right) );
		// ShockRing, ShockZig and NakanoCross use the beam rotation turned a further 90 degrees
		// about its own X axis, while ShockSpread uses the beam rotation as is.
		EffectManager.Create( "Effect/Rin/Shot2/Exec/ShockSpread", beam_pos, rot );
		EffectManager.Create( "Effect/Rin/Shot2/Exec/ShockZig", beam_pos, rot*Quaternion.AngleAxis(90,Vector3.right) );
		
		// 四方に飛び散っていく白い光
		for( int i=0; i<30; ++i ) {
			EffectManager.Create( "Effect/Common/PolyParticleG", beam_pos, Random.rotation );
		}

		// 十字に広がる白い光
		EffectManager.Create( "Effect/Rin/Shot2/Exec/NakanoCross", beam_pos, rot*Quaternion.AngleAxis(90,Vector3.right) );

		// ビームの波紋
		GameObject go_lines = EffectManager.Create( "Effect/Rin/Shot2/Exec/Lines", Vector3.zero, Quaternion.Euler(0, 180, 0) );

		Singleton<SoundPlayer>.instance.playSE( "se_rin_shot2_exec" );
		//------------------//

		// ビームが出る時の黒煙
		GameObject e_smoke = EffectManager.Create( EffectManager.EffectType.SmokeAround,
		                                           transform.position, Quaternion.LookRotation(transform.up) );
		e_smoke.particleSystem.startSize *= 2.5f;
		e_smoke.transform.localScale *= 1.5f;
		
		// ビームの欠片のような光が出る
		EffectManager.Create( "Effect/Rin/Shot2/Exec/Beam/BeamtFragmentUpperEmitter", transform.position, rot );

		// イベント終了待機
		yield return new WaitForSeconds( FrameToTime(10) );
		yield return new WaitForSeconds( FrameToTime(49) );
		
		// ビームの着弾
		EffectManager.Create( EffectManager.EffectType.ShakeMainCamera );
		// Four impacts, 4 frames apart, step outward along dir at 4, 6, 8 and 10 units from
		// beam_pos. Each Hit2 is moved one unit in a random direction, while its 16 particles
		// start exactly on the point.
		for( int i=0; i<4; ++i ) {
			yield return new WaitForSeconds( FrameToTime(4) );
			Vector3 hit_pos = beam_pos + dir*(4 + i*2);
			EffectManager.Create( "Effect/Common/Hit/Hit2",  hit_pos + Random.onUnitSphere, Random.rotation );
			Singleton<SoundPlayer>.instance.playSE( "se_rin_shot_hit" );
			for( int j=0; j<16; ++j ) {
				EffectManager.Create( "Effect/Common/PolyParticle", hit_pos , Random.rotation );
			}
		}

		// ビーム跡
		EffectManager.Create( "Effect/Rin/AfterShot/AfterShot", beam_pos, rot );

		// ビームのフィニッシュ
		EffectManager.Create( "Effect/Rin/Shot2/Exec/Beam/BeamFinishFlow", beam_pos, rot );

		// 待機
		yield return new WaitForSeconds( FrameToTime(3) );

		// ビーム消え
		EffectManager.Create( "Effect/Rin/Shot2/Exec/Beam/BeamFinishLight", beam_pos, rot );
		EffectManager.Create( "Effect/Rin/Shot2/Exec/Beam/BeamFinishLine", beam_pos, rot );

		// ビーム波紋消去
		Destroy( go_lines );

		// ビーム本体消去
		Destroy( m_effectBeam );

		// スパーク消去
		Destroy( m_effectSpark );

		IsPlaying = false;
	}

	/// <summary>
	/// Stops the coroutine by name, clears IsPlaying and destroys the beam and spark. The glowing
	/// smoke is checked first because Action may already have removed it.
	/// </summary>
	public override void End()
	{	
		StopCoroutine( "Action" );
		IsPlaying = false;
			
		Destroy( m_effectBeam );
		Destroy( m_effectSpark );
		if( m_effectKemuriMove )
			Destroy( m_effectKemuriMove );
	}
}
