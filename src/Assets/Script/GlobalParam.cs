/*
 * Keeps one settings object alive across scene loads: the first instance to wake becomes Inst and
 * survives loads, and later copies destroy themselves. It picks English or Japanese from the
 * system language, restores the try count from PlayerPrefs, and Commit writes it back.
 */
using UnityEngine;

/// <summary>
/// ゲーム全体で使用するデータを保持するクラス
/// </summary>
public class GlobalParam : MonoBehaviour
{
	public bool dDebugResetTryCount;

	/// <summary>
	/// 言語指定
	/// </summary>
	public Message.LangType Lang;
	
	/// <summary>
	/// ゲーム結果
	/// </summary>
	public GameResult Result = new GameResult();
	public float Volume = 1.0f;
	
	/// <summary>
	/// 静的固定のインスタンス（シングルトンパターン）
	/// </summary>
	private static bool sCreated = false;
	public static GlobalParam Inst { get; private set; }
	
	void Awake()
	{
		if ( !sCreated ) {
			Inst = this;
			DontDestroyOnLoad( gameObject );
			sCreated = true;
			// 端末の言語で使用する言語を決定
			if ( Application.systemLanguage == SystemLanguage.English ) {
				Lang = Message.LangType.LANG_EN;
			}
			else {
				Lang = Message.LangType.LANG_JP;
			}
			
			// PlayerPrefs.GetInt returns 0 when the key has never been saved.
			Result.TryCount = PlayerPrefs.GetInt( "TryCount" );
			if ( dDebugResetTryCount ) {
				Result.TryCount = 0;
			}
		}
		else {
			Destroy( gameObject );
		}
	}
	
	public void Commit()
	{
		PlayerPrefs.SetInt( "TryCount", Result.TryCount );
	}

	public bool IsPerfect()
	{
		return (Result.Survivors == 9);
	}
}
