/*
 * Plays the death clip, then one frame later spawns a burst below the hips and a colour-changing
 * fader that sits under the character's parent object; IsPlaying clears 30 frames after that.
 */
using UnityEngine;
using System.Collections;

public class ActionDead : IActionBase
{
	public AnimationClip AnimClip;
	public Texture	Tex;				//マテリアルに使用しているテクスチャ
	public float	EffectTime = 1.5f;	//エフェクトの持続時間

	void Start()
	{
	}

	//--- アクション開始 ---//
	public override IEnumerator Action(GameObject iObject)
	{
		//========================================
		// 初期化
		//========================================
		mAnimation = iObject.GetComponent<Animation>();
		pOverWriteAnimPosZ = true;
		pRootNodeName = "base";

		pTargetDistanceBase = 7.0f;

		//========================================
		// 動作
		//========================================

		Transform t = iObject.transform;

		// The hips are found under this component's parent, so the action object must be parented
		// to the object that owns the Armature hierarchy.
		Transform tHips = transform.parent.Find( "Armature/base/hips" );

		//アニメーション
		mAnimation.Play( AnimClip.name );

		// 次のフレームまで待機
		yield return new WaitForSeconds( FrameToTime(1) );

		//フタバエフェクト
		Vector3 pos = tHips.position - 1.0f * t.up - 1.0f * t.forward;
		// The burst is placed one unit down and one unit back from the hips, along the character's
		// own axes.
		EffectManager.Create( "Effect/Common/Futaba/FutabaDead", pos, Quaternion.LookRotation(Vector3.up) );

		//点滅エフェクト
		GameObject fader = EffectManager.Create( EffectManager.EffectType.EffectEnemyABColorChanger,
		                                         transform.position );
		EffectEnemyABColorChanger changer = fader.GetComponent<EffectEnemyABColorChanger>();

		//親を設定
		fader.transform.parent = transform.parent;

		//持続時間を渡す
		changer.LifeTime = EffectTime;

		//障害物に使っているマテリアルにテクスチャを貼る
		changer.Tex = Tex;

		//色を渡す
		changer.StartColor = new Color( 0.5f, 0.5f, 0.5f, 1.0f );

		changer.TopColor = new Color( 1.0f, 2.0f, 2.0f, 1.0f );
		// TopColor and EndColor pass channel values above 1.0, and EndColor has alpha 0.
		changer.EndColor = new Color( 1.0f, 3.0f, 5.0f, 0 );

		// イベント終了待機
		yield return new WaitForSeconds( FrameToTime(30) );

		IsPlaying = false;
	}
}
