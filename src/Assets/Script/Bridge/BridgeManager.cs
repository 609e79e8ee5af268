/*
 * Swaps a bridge from intact to broken when Break is called by deactivating the intact object,
 * hiding every intact mesh renderer and showing every broken one. Start publishes the instance as
 * Inst.
 */
using UnityEngine;

public class BridgeManager : MonoBehaviour
{
	/// <summary>
	/// 橋の崩壊処理を司る
	/// </summary>
	
	public GameObject NormalObject;
	public MeshRenderer[] NormalMeshes;
	public MeshRenderer[] BrokenMeshes;

	/// <summary>
	/// シングルトンパターン
	/// </summary>
	public static BridgeManager Inst { get; private set; }
	void Start()
	{
		Inst = this;
	}

	void Update()
	{
	}

	public void ForceEnd()
	{
	}

	public void Break()
	{
		NormalObject.SetActive( false );
		foreach ( MeshRenderer r in NormalMeshes ) {
			r.enabled = false;
		}
		foreach ( MeshRenderer r in BrokenMeshes ) {
			r.enabled = true;
		}
	}
}
