/*
 * Thins the fog from density 1 to 0 over ClearTime seconds once Clear is called, then hides every
 * fog object; Inst is the instance that last ran Start.
 */
using UnityEngine;

/// <summary>
/// 霧（エンディングで晴れる）
/// </summary>
public class FogManager : MonoBehaviour {
	public static FogManager Inst { get; private set; }

	public GameObject[]			Fogs;
	public float				ClearTime = 2f;

	/// 霧の濃さ 1:全体 0:晴れ
	public float Density { get; private set; }

	private bool				mClearing;

	void Start()
	{
		Inst = this;
		Density = 1f;
	}

	public void Clear()
	{
		mClearing = true;
	}

	void Update()
	{
		if( !mClearing || Density <= 0 ) return;

		// With a ClearTime of 2, the density falls by 0.5 each second.
		Density = Mathf.Max( Density - Time.deltaTime / ClearTime, 0 );
		if( Density <= 0 ){
			foreach( GameObject fog in Fogs ){
				fog.SetActive( false );
			}
		}
	}
}
