/*
 * Plays the breath-beam attack as a coroutine built around the head bone. For the first 50 frames
 * a smoke object follows the head, and then it is destroyed. Next the spark and beam are created
 * from assigned prefabs and parented to this object. Three hit bursts follow at 8-frame intervals
 * at points in front of the head. The beam and spark are destroyed at frame 84, and IsPlaying is
 * cleared at frame 96. End destroys whatever beam, spark or smoke is still alive.
 */
using UnityEngine;
using System.Collections;

public class ActionAttackShot : IActionBase
{
	public GameObject EffectKemuriMove;
	public GameObject EffectKemuriSpark;
	public GameObject EffectBeam;
	public GameObject EffectKemuriSpread;
	public GameObject EffectShock;
	public AnimationClip AnimReadyShot;

	// エフェクト用の変数
	GameObject m_effectBeam;
	/// <summary>
	/// Created at frame 50 and destroyed at frame 84, or in End.
	/// </summary>
	GameObject m_effectSpark;			// 起動時は竜気を出現させる処理を入れて起動、
	GameObject m_effectKemuriMove;

	void Start()
	{
	}

	override public float GetEffectDelta()
	{
		return FrameToTime( 60 );
	}	

	override public IEnumerator Action( GameObject iObject )
	{
		mAnimation = iObject.GetComponent<Animation>();
		mAnimation.Play( "AttackShot" );

		// 口を開ける瞬間にボカン。そして煙の放射(鋭く早く長く)。
		string bone_name = "Armature/base/hips/spine/ribs/neck/head";
		// The head bone is the origin of every mouth effect.
		Transform model = (iObject.transform).transform.FindChild(bone_name);
		// This is a world-space offset of 0.25 along +Z, added to the head position rather than
		// along the head's facing.
		Vector3 mouth_offset = 0.25f * Vector3.forward;		// ここは通常の個体だと0.2でもよいけど、成体だと0.25なのでこうした

		// 口を開ける瞬間のボカン
		EffectManager.Create( "Effect/Common/Shock/ShockA_G", model.transform.position + mouth_offset, Quaternion.LookRotation( Vector3.up ) );
		EffectManager.Create( "Effect/Common/NakanoFlash", model.transform.position + mouth_offset, Quaternion.LookRotation( Vector3.up ) );

		// モデルと追従する煙を起動。
		m_effectKemuriMove = (GameObject)Instantiate(EffectKemuriMove, model.transform.position + mouth_offset, Quaternion.identity);
		m_effectKemuriMove.transform.parent = model;
		// After parenting, the local position is -mouth_offset in the head's own space, which
		// replaces the spawn position given to Instantiate.
		m_effectKemuriMove.transform.localPosition = -mouth_offset;
		m_effectKemuriMove.transform.localRotation = Quaternion.identity;

		// 空気の軋み
		Singleton<SoundPlayer>.instance.playSE( "se_rin_shot_flush" );

		yield return new WaitForSeconds(FrameToTime(20));

		// 空気の軋み
		Singleton<SoundPlayer>.instance.playSE( "se_rin_attack_return2" );

		// かすれた感じ
		Vector3 pos = iObject.transform.position;
		Quaternion quat = iObject.transform.rotation;
		pos += Vector3.up * 0.5f;
		pos -= iObject.transform.forward * 1.0f;
		// The scratch starts from the object's rotation turned 180 degrees around the vertical
		// axis, so it faces backward; it sits half a unit up and one unit behind.
		quat *= Quaternion.AngleAxis(180.0f, Vector3.up);
		EffectManager.Create( "Effect/Common/Scratch/Scratch", pos, quat );

		// 足元に煙を出す
		Vector3 sc_pos = iObject.transform.position - iObject.transform.forward;
		EffectManager.Create( "Effect/Common/Smoke", sc_pos, quat );

		yield return new WaitForSeconds(FrameToTime(30));			// 口開けた場面終了

		// The head-following smoke is removed once the mouth-open phase ends at frame 50.
		Destroy(m_effectKemuriMove);

		// 口を開けたとき~い終わるまで竜気が出ていく。

		// 口から通常赤い竜気というか竜気を放出
		m_effectSpark = (GameObject)Instantiate(EffectKemuriSpark, model.transform.position + mouth_offset, iObject.transform.rotation);
		// Parenting to this object rather than the head keeps the spark and beam from turning with
		// the head bone.
		m_effectSpark.transform.parent = transform;

		// 口からビームを起動
		m_effectBeam = (GameObject)Instantiate(EffectBeam, model.transform.position + mouth_offset, iObject.transform.rotation);
		m_effectBeam.transform.parent = transform;

		// 煙の放射(鋭く長く)
		Instantiate(EffectKemuriSpread, model.transform.position, iObject.transform.rotation);

		// 衝撃波。3つ。
		for(int i=0; i<3; i++)
		{
			// The shocks sit at 0, 1.5 and 3 units along the facing, each turned 90 degrees about
			// X.
			Vector3 offset = i*1.5f * iObject.transform.forward;
			Instantiate(EffectShock, model.transform.position + offset, iObject.transform.rotation*Quaternion.AngleAxis(90.0f, Vector3.right));
		}

		// ロンが息止める音
		Singleton<SoundPlayer>.instance.playSE( "se_rin_shot_exec" );

		// 空気が軋み始めた辺りで煙出す
		GameObject e_smoke = EffectManager.Create( EffectManager.EffectType.SmokeAround, transform.position, Quaternion.LookRotation(transform.up));
		e_smoke.particleSystem.startSize *= 2.5f;
		e_smoke.transform.localScale *= 1.5f;

		// カメラを振動している
		EffectManager.Create( EffectManager.EffectType.ShakeMainCamera );



		// ロンが「ｲｪｰｲ」言ってる。合計３回
		for (int i = 0; i < 3; i++)
		{
			// The three hits fall at frames 58, 66 and 74.
			yield return new WaitForSeconds(FrameToTime(8));

			// This equals head + mouth_offset × (25 + i), which is 6.25, 6.5 and 6.75 units along
			// +Z for i = 0, 1, 2.
			Vector3 center = (model.transform.position + mouth_offset) + mouth_offset*(24+i);// 中心は顔前方にある

			// 敵に当たってる事にした
			EffectManager.Create( "Effect/Common/Hit/Hit+ShockC", center, UnityEngine.Random.rotation );

			// 気合の音
			Singleton<SoundPlayer>.instance.playSE( "se_rin_shot_hit" );

            // ポリパーティクル
			for( int p = 0; p < 10; ++p )
			{
				EffectManager.Create( "Effect/Common/PolyParticle", center, UnityEngine.Random.rotation );
			}
		}

		yield return new WaitForSeconds(FrameToTime(4));
		// 画面を覆う様に四角ポリゴン。
		EffectManager.Create( "Effect/Rin/AfterShot/AfterShot", model.transform.position + mouth_offset, iObject.transform.rotation );

		yield return new WaitForSeconds(FrameToTime(6));
		// ビーム消す　竜気を（中心当たりから浮かび出る感じに）出現
		GameObject e_spread = EffectManager.Create(  "Effect/Rin/KemuriSpreadLittle", model.transform.position + mouth_offset, iObject.transform.rotation );
		// The spread's emission rate is halved compared with its default.
		e_spread.particleSystem.emissionRate *= 0.5f;
		Destroy(m_effectBeam);	// 線のisLoopがtrueなので、削除

		// ここで終了
		Destroy(m_effectSpark);	// 特には変化なし

		yield return new WaitForSeconds(FrameToTime(12));
		
		IsPlaying = false;
	}

	override public void End()
	{
		// Stops the "Action" coroutine by name and clears IsPlaying, so the sequence can end
		// early.
		StopCoroutine( "Action" );
		IsPlaying = false;
		Destroy(m_effectBeam);	// 線のisLoopがtrueなので、削除
		Destroy(m_effectSpark);	// 特には変化なし
		// The smoke may already have been destroyed in Action at frame 50; Unity's object test is
		// false for destroyed objects.
		if(m_effectKemuriMove)
		{
			Destroy(m_effectKemuriMove);
		}
	}
}
