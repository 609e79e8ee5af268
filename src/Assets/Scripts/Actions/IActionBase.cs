/*
 * Base for timed character actions. Begin stores the targets and distance and starts the Action
 * coroutine, which subclasses override to play a clip and effects and then clear IsPlaying; End or
 * Skip stops it. While pOverWriteAnimPosZ is set, LateUpdate rewrites the root node's local
 * position after animation runs, scaling its height during play and freezing it afterwards.
 * FrameToTime converts clip frames to seconds for the waits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// IActionのベースクラス
/// </summary>
public class IActionBase : MonoBehaviour
{
	protected Animation	mAnimation;		// アニメーション
	
	public virtual bool	IsPlaying
	{
		get
		{
			return mIsPlaying;
		}
		set
		{
			mIsPlaying = value;
		}
	}
	
	// アニメーション挙動の遅延時間
	public virtual float GetInterpolateValue()
	{
		return 0.0f;
	}

	// エフェクトの遅延時間
	public virtual float GetEffectDelta()
	{
		return 1.0f;
	}

	/// <summary>
	/// 指定した名前を持つTransformを返す
	/// </summary>
	protected Transform GetTransform(string iName)
	{
		// Searches everything under the parent, the parent included, and returns the first
		// transform whose name equals pRootNodeName, or null if none does.
		Transform[] trans = transform.parent.GetComponentsInChildren<Transform>();
		
		foreach (Transform t in trans)
		{
			if (t.name != pRootNodeName)
				continue;
                
            return t;
        }
		
		return null;
	}
	
//-----------------------------------------------------------------------------
// ポジション調整
//-----------------------------------------------------------------------------
	void LateUpdate()
	{
		if (!pOverWriteAnimPosZ)
		{
			return;
		}

		Transform t = GetTransform(pRootNodeName);
		if (t == null)
		{
			return;
		}

		Vector3 pos = t.localPosition;
		
		// Worked example: a pTargetDistance of 7 against a pTargetDistanceBase of 7.75 scales an
		// animated height of 1.0 to about 0.90.
		if (IsPlaying == false)
		{
			// プレイ中じゃなければ止めたままにして上げる。
			pos = pLastPos;
		}
		else
		{
			// プレイ中なら足を浮かないように・突き抜けないように補正してあげる。
			pos.y *= pTargetDistance/pTargetDistanceBase;
		}

		// 設定
		t.localPosition = pos;

		// 速度の更新
		pVelocity = pLastPos - pos;
		
		// 前フレームは保存しておく
		pLastPos = pos;
	}

//-----------------------------------------------------------------------------
// 初期化
//-----------------------------------------------------------------------------
	void Start()
	{
	}

//-----------------------------------------------------------------------------
// 開始
//-----------------------------------------------------------------------------
	public void Begin(GameObject iObject, float iDistance, List<Transform> iTargets)
	{
		pTargets = iTargets;
		pLastPos = Vector3.zero;
		// Dividing by the parent's z scale brings the distance into local units; for example, 14
		// with scale 2 gives 7.
		pTargetDistance = iDistance/transform.parent.localScale.z;
		IsPlaying = true;
		// Started by name so that StopCoroutine("Action") in End can stop it, since Unity stops
		// only string-started coroutines that way.
		StartCoroutine("Action", iObject);
	}
	
	// 行動動き
	public virtual IEnumerator Action(GameObject iObject)
	{
		yield return new WaitForSeconds(1.0f);
	}

	// 終了
	public virtual void End()
	{
		StopCoroutine("Action");
		
		// With this cleared, LateUpdate returns at once and no longer rewrites the root position.
		pOverWriteAnimPosZ = false;
		IsPlaying = false;
	}
	
	// スキップ
	public virtual void Skip()
	{
		// Skip has no separate path; it stops the action exactly as End does, including subclass
		// cleanup.
		End();
	}

	// アニメーションクリップの関連の機能強化
	public float Length
	{
		get
		{
			if (mAnimation == null)
			{
				return 0.0f;
			}
			if (mAnimation.clip == null)
			{
				return 0.0f;
			}
			return mAnimation.clip.length;
		}
	}
	
	public float FrameToTime(int iFrame)
	{
		if (mAnimation == null)
		{
			return 0.0f;
		}
		if (mAnimation.clip == null)
		{
			return 0.0f;
		}
		// Integer frames divided by the default clip's frame rate, so 27 frames at 30 fps give 0.9
		// s; this uses mAnimation.clip, which need not be the clip a subclass played.
		return iFrame/mAnimation.clip.frameRate;
	}
	
	protected string		pRootNodeName = "base";

	private bool			mIsPlaying;
	protected List<Transform>		pTargets;
	/// <summary>
	/// Reference distance that pTargetDistance is compared against; the actions shown set it to 7.0
	/// or 7.75.
	/// </summary>
	protected float			pTargetDistanceBase = 4.0f;
	protected float			pTargetDistance = 1.0f;
	protected bool			pOverWriteAnimPosZ;
	/// <summary>
	/// Last root local position written by LateUpdate; Begin resets it to zero.
	/// </summary>
	protected Vector3		pLastPos;
	/// <summary>
	/// The previous position minus the current one, updated each LateUpdate while the overwrite is
	/// on.
	/// </summary>
	protected Vector3		pVelocity;
}
