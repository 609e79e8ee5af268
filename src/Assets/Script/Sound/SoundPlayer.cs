/*
 * Plays sound effects and looping background music through two AudioSources on one object that
 * survives scene loads, made on the first call to any public method. Clips load from Resources
 * once per name and are cached. BGM fades are state that playBGM and stopBGM set and that only
 * update advances, so update must run every frame: without it a fading-in BGM stays silent and a
 * fade-out never stops.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// サウンド再生（効果音とBGM）
/// 音は Resources の "Sound/名前" から読み込み、音量は GlobalParam.Volume に従う
/// </summary>
public class SoundPlayer : Singleton<SoundPlayer>
{
	private static readonly string ResPath = "Sound/";

	private GameObject mObject;
	private AudioSource mSE;
	private AudioSource mBGM;
	private Dictionary<string, AudioClip> mClips = new Dictionary<string, AudioClip>();

	private float mFadeTime;
	private float mFadeElapsed;
	private bool mFadeIn;
	private bool mFading;

	/// 全体の音量
	private float Volume
	{
		get { return ( GlobalParam.Inst != null ) ? GlobalParam.Inst.Volume : 1.0f; }
	}

	/// シーンをまたいで鳴らすオブジェクト
	private void Prepare()
	{
		if ( mObject != null ) return;
		mObject = new GameObject( "SoundPlayer" );
		Object.DontDestroyOnLoad( mObject );
		mSE = mObject.AddComponent<AudioSource>();
		mBGM = mObject.AddComponent<AudioSource>();
		mBGM.loop = true;
	}

	private AudioClip GetClip( string iName )
	{
		AudioClip clip;
		if ( !mClips.TryGetValue( iName, out clip ) ) {
			clip = Resources.Load<AudioClip>( ResPath + iName );
			if ( clip == null ) {
				Debug.LogWarning( "sound not found : " + iName );
			}
			// A failed load is cached as null too, so a missing sound is looked up and warned
			// about only once.
			mClips[ iName ] = clip;
		}
		return clip;
	}

	public void playSE( string iName )
	{
		playSE( iName, 1.0f );
	}

	public void playSE( string iName, float iVolume )
	{
		if ( string.IsNullOrEmpty( iName ) ) return;
		Prepare();
		AudioClip clip = GetClip( iName );
		if ( clip == null ) return;
		// The source takes the global volume and iVolume scales this one shot on top of it, so 0.5
		// at a global 0.8 plays at about 0.4.
		mSE.volume = Volume;
		mSE.PlayOneShot( clip, iVolume );
	}

	/// BGMを再生（iFadeTime秒でフェードイン）
	public void playBGM( string iName, float iFadeTime )
	{
		Prepare();
		AudioClip clip = GetClip( iName );
		if ( clip == null ) return;
		mBGM.Stop();
		mBGM.clip = clip;
		// A fade time of zero or less starts at full volume, with no fade.
		mFading = iFadeTime > 0;
		mFadeIn = true;
		mFadeTime = iFadeTime;
		mFadeElapsed = 0;
		mBGM.volume = mFading ? 0 : Volume;
		mBGM.Play();
	}

	/// BGMを停止（iFadeTime秒でフェードアウト）
	public void stopBGM( float iFadeTime )
	{
		Prepare();
		// Calling this while nothing plays does nothing, so a stopped BGM is not faded again.
		if ( !mBGM.isPlaying ) return;
		if ( iFadeTime <= 0 ) {
			mBGM.Stop();
			mFading = false;
			return;
		}
		mFading = true;
		mFadeIn = false;
		mFadeTime = iFadeTime;
		mFadeElapsed = 0;
	}

	/// フェードと音量の更新（毎フレーム）
	public void update()
	{
		Prepare();
		if ( !mFading ) {
			// Outside a fade the volume follows GlobalParam every frame, so a change to the volume
			// setting applies at once.
			mBGM.volume = Volume;
			return;
		}
		mFadeElapsed += Time.deltaTime;
		// With a fade time of 2 s and 0.5 s elapsed, rate is 0.25: a fade-in plays at a quarter of
		// Volume, a fade-out at three quarters.
		float rate = Mathf.Clamp01( mFadeElapsed / mFadeTime );
		mBGM.volume = Volume * ( mFadeIn ? rate : 1.0f - rate );
		if ( rate >= 1.0f ) {
			mFading = false;
			if ( !mFadeIn ) {
				mBGM.Stop();
			}
		}
	}
}
