/*
 * Status panel that shows HP and KP as rows of up to eight icons. SetHP and SetKP store target
 * values and lay out the visible icons. Update then moves the displayed values toward those
 * targets each frame and redraws through UpdateHP and UpdateKP, so the bars fill or drain
 * smoothly. KP is counted in eighths of an icon, and icons exist only after Start has created
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatusManager : MonoBehaviour {
	private const int NUM = 8;

	public bool dDebug = false;

	public GameObject PrefabHP;
	public GameObject PrefabKP;
	public GameObject[] WindowObjects;

	public Transform TransHP;
	public Transform TransKP;
	public float OffsetHP;
	public float MaxWHP;
	public float OffsetKP;
	public float MaxWKP;
	public float AnimSpeed = 0.1f;
	public float LightTime = 0.1f;

	private float mShowHP;
	private int mRealHP;

	private float mShowKP;
	private int mRealKP;

	private int mLightKP;
	public Color LightColorActive;
	public Color LightColorDeactive;

	private float mLightT;

	private List<HPIcon> maHPs = new List<HPIcon>();
	private List<KPIcon> maKPs = new List<KPIcon>();

	/// <summary>
	/// Packs whole KP icons and eighths into one count: 3 icons and 5 eighths give 29.
	/// </summary>
	private int ToKP(int iKP, int iDivNum) {
		return iKP * 8 + iDivNum;
	}


	private struct KP_t {
		public int Value;
		public int DivNum;

		public KP_t( int iValue, int iDivNum ) {
			Value = iValue;
			DivNum = iDivNum;
		}
	}
	/// <summary>
	/// Splits the displayed count back into icons and eighths: 29 gives Value 3 and DivNum 5.
	/// </summary>
	private KP_t ShowKP {
		get {
			int value = (int)mShowKP;
			return new KP_t( value / 8, value % 8 );
		}
	}

	public void SetLevel(int iLevel) {
		Transform tLV = transform.Find("LV num");
		tLV.GetComponent<UILabel>().text = iLevel.ToString();
	}

	public void SetHP(int iMax, int iNow) {
		Vector3 origin = Vector3.zero;
		float offset = OffsetHP;

		// Spacing shrinks when the row would be too wide. With OffsetHP 30, MaxWHP 150 and 8
		// icons, 7 × 30 = 210 > 150, so the spacing becomes 150 / 8 = 18.75.
		if( (iMax-1) * OffsetHP > MaxWHP ) {
			offset = MaxWHP / iMax;
		}

		for (int i=0;i<maHPs.Count;i++) {
			if( i >= iMax ) {
				maHPs[i].gameObject.SetActive(false);
			}
			else {
				maHPs[i].gameObject.SetActive(true);
				maHPs[i].transform.localPosition = origin;
				origin.x += offset;
			}
		}

		mRealHP = iNow;
		UpdateHP();
	}



	public void SetKP( int iMax, int iNow, int iDiv, int iLight ) {
		Vector3 origin = Vector3.zero;
		float offset = OffsetKP;

		if( (iMax-1) * OffsetKP > MaxWKP ) {
			offset = MaxWKP / iMax;
		}

		for (int i=0;i<maKPs.Count;i++) {
			if( i >= iMax ) {
				maKPs[i].gameObject.SetActive(false);
			}
			else {
				maKPs[i].gameObject.SetActive(true);
				maKPs[i].transform.localPosition = origin;
				origin.x += offset;
			}
		}

		mRealKP = ToKP(iNow, iDiv);

		// A negative iLight keeps the current lit count.
		if( iLight >= 0 )   mLightKP = iLight;

		UpdateKP();
	}

	public void SetKpLight( int iLight ) {
		mLightKP= iLight;

		UpdateKP();
	}


	void Start () {
		// Each window object is switched off and then on, so it always ends up active.
		foreach (var o in WindowObjects) {
			o.SetActive(false);
			o.SetActive(true);
		}

		GameObject viewHp = null;
		GameObject viewKp = null;
		for (int i=0;i<NUM;i++) {
			viewHp = (GameObject)Instantiate(PrefabHP);
			viewHp.transform.parent = TransHP;
			viewHp.transform.localScale = PrefabHP.transform.localScale;
			maHPs.Add(viewHp.GetComponent<HPIcon>());

			viewKp = (GameObject)Instantiate(PrefabKP);
			viewKp.transform.parent = TransKP;
			viewKp.transform.localScale = PrefabKP.transform.localScale;
			maKPs.Add(viewKp.GetComponent<KPIcon>());
		}

		mLightT = 1.0f;
	}

	private void UpdateHP() {
		// A displayed HP of 2.4 shows icons 0 and 1 full, icon 2 at 0.4 and the rest off.
		int num = (int)mShowHP;
		float last = mShowHP - num;

		for( int i=0;i<maHPs.Count;++i ) {
			if( i < num ) {
				maHPs[i].Setup(true,1.0f );
			}
			else if( i == num && last > 0 ) {
				maHPs[i].Setup(true,last );
			}
			else {
				maHPs[i].Setup(false,0.0f );
			}
		}
	}


	private void UpdateKP() {
		for( int i=0;i<maHPs.Count;++i ) {
			// The first mLightKP icons are lit whatever their fill.
			bool bLight = (i < mLightKP);
			if( i < ShowKP.Value ) {
				maKPs[i].Setup(true,bLight,8);
			}
			else if( i == ShowKP.Value ) {
				maKPs[i].Setup(true,bLight,ShowKP.DivNum);
			}
			else {
				maKPs[i].Setup(false,bLight,0);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// LightTime is a rate per second, so 0.1 takes ten seconds to fade fully. The panel dims
		// only while the displayed HP is exactly zero.
		if( mShowHP == 0 ) {
			mLightT = Mathf.Max(0.0f, mLightT - Time.deltaTime * LightTime);
		}
		else {
			mLightT = Mathf.Min(1.0f, mLightT + Time.deltaTime * LightTime);
		}
		Color color = Color.Lerp(LightColorDeactive, LightColorActive, mLightT);

		foreach( var sprite in GetComponentsInChildren<UISprite>() ) {
			// Only the colour channels are replaced; each element keeps its own alpha.
			sprite.color = new Color(color.r,color.g,color.b,sprite.color.a);
		}
		foreach( var label in GetComponentsInChildren<UILabel>() ) {
			label.color = new Color(color.r,color.g,color.b,label.color.a);
		}

		if( mShowHP != mRealHP || mShowKP != mRealKP ) {
			if( mShowHP != mRealHP ) {
				float sign = Mathf.Sign(mRealHP-mShowHP);
				mShowHP += sign * AnimSpeed * Time.deltaTime;
				// A sign change means the step overshot the target, so the value snaps to it
				// instead of oscillating.
				if( sign != Mathf.Sign(mRealHP-mShowHP) ) {
					mShowHP = mRealHP;
				}
				UpdateHP();
			}

			if( mShowKP != mRealKP ) {
				float sign = Mathf.Sign(mRealKP-mShowKP);
				// KP counts eighths, so stepping four times AnimSpeed still moves half as many
				// icons per second as HP: with AnimSpeed 0.1, that is 0.4 eighths per second.
				mShowKP += sign * AnimSpeed * Time.deltaTime *4;
				if( sign != Mathf.Sign(mRealKP-mShowKP) ) {
					mShowKP = mRealKP;
				}
				UpdateKP();
			}
		}
	}

	void OnGUI() {
		if( !dDebug ) return;

		Rect rect = new Rect(400,30,80,20);
		if( GUI.Button(rect,"Set HP") ) {

			// Picks a random max between 2 and 8, with the current HP somewhere below it.
			int _num = (int)(2 + Random.value * 6);

			SetHP( _num, (int)(Random.value * _num) );
		}

		rect.y += rect.height;

		if( GUI.Button(rect,"Set KP") ) {
			int num = (int)(2 + Random.value * 6);
			int sum = (int)(Random.value * 8);
			SetKP( num,sum,(int)(Random.value * 8), (int)(Random.value * sum) );
		}
		rect.y += rect.height;
	}
}
