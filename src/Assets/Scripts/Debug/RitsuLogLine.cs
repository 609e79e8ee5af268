/*
 * Types a string into its UILabel one character every Wait seconds, copying each "[...]" tag whole
 * so that tags never show half-written. IsDone turns true EndWaitTime after the last character.
 * RitsuLog calls Damage each frame it flickers. The next Update scrambles visible characters for
 * that frame only, because the label is rebuilt from mShow every frame.
 */
using UnityEngine;
using System.Text;

public class RitsuLogLine : MonoBehaviour
{
	public float Wait = 0.1f;

	float mElapsed;
	int   mCurrent;
	string mStr;
	string mShow;
	UILabel mLabel;

	public float EndWaitTime = 0.25f;
	bool  mIsTextDone;
	float mDamage;

	/// <summary>
	/// Read by RitsuLog to hold the erase timer until the row has finished and lingered.
	/// </summary>
	public bool IsDone {
		get { return mIsTextDone && EndWaitTime <= mElapsed; }
	}

	public void Setup(string iStr)
	{
		mElapsed = 0.0f;
		mCurrent = 0;
		mStr	 = iStr;
		mShow	 = string.Empty;
		mIsTextDone = false;
		mLabel		= GetComponent<UILabel>();
		gameObject.SetActive(true);
	}


	void Update()
	{
		if ( Wait <= 0.0f )
		{
			return;
		}

		mElapsed += Time.deltaTime;

		if ( !mIsTextDone && !string.IsNullOrEmpty(mStr) )
		{
			while ( mElapsed >= Wait )
			{
				if ( mCurrent >= mStr.Length )
				{
					Debug.LogError(string.Format("{0} err{1}", mStr, mCurrent));
					break;
				}

				// The whole tag is copied in one step, and then one more visible character is
				// added in the same step.
				if ( mStr[mCurrent] == '[' )
				{
					int end = mStr.IndexOf("]", mCurrent);
					for ( int i = mCurrent ; i <= end ; i++ )
					{
						mShow += mStr[i];
					}
					mCurrent = end + 1;
				}

				mElapsed -= Wait;
				if ( mCurrent < mStr.Length )
				{
					mShow += mStr[mCurrent];
				}
				mCurrent++;

				if ( mCurrent >= mStr.Length )
				{
					mIsTextDone = true;
					mElapsed = 0.0f;
					break;
				}
			}
		}
		mLabel.text = mShow;

		// Each character outside tags becomes '0' or '1' when mDamage × 0.5 < Random.value. That
		// is a chance of 1 − t/2, so t = 1 scrambles about half of them and smaller t scrambles
		// more.
		if ( mDamage > 0 )
		{
			bool inTag = false;
			StringBuilder sb = new StringBuilder();
			int leng = mLabel.text.Length;
			for ( int i = 0 ; i < leng ; i++ )
			{
				char c = mLabel.text[i];
				switch ( c )
				{
				case '[' :
					inTag = true;
					break;
				case ']' :
					inTag = false;
					break;
				default:
					if ( !inTag )
					{
						if ( mDamage * 0.5f < Random.value )
						{
							if ( Random.value < 0.5f )
							{
								c = '0';
							}
							else
							{
								c = '1';
							}
						}
					}
					break;
				}
				sb.Append(c);
			}
			mLabel.text = sb.ToString();

			mDamage = 0;
		}
	}


	//ダメージイベント.
	public void Damage(float t) {
		mDamage = t;
	}
}
