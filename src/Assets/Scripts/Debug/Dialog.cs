/*
 * Animated popup box. Create instantiates a named Resources prefab under a parent and wires up its
 * panel, label and sprite. Open sets the text and sizes the box to fit it. Each Update then grows
 * the sprite along Curve and fades the content in once the box is full size; after Close it
 * shrinks the sprite and destroys the GameObject. Update does nothing until Open or Close sets a
 * state.
 */
using UnityEngine;

public class Dialog : MonoBehaviour {

	public AnimationCurve Curve;
	public float OpenTime;
	public float CloseTime;
	public float TextFadeInTime;
	public UISprite    TheSprite;
	public UIPanel     TheContentPanel;
	public UILabel     TheLabel;
	public Vector2     Margin;


	enum State {
		None,
		Open,
		Close,
	}
	State mState;
	float mElapsed;
	Vector2 mTargetSize;

	public void SetSize(Vector2 iSize) {
		mTargetSize = iSize;
	}

	void Update()
	{
		if ( mState == State.None ) { return; }
		float t = 0.0f;

		switch (mState)
		{
		case State.None:
			return;
		case State.Open:
			// Once t passes 1 the box is full size and the text fades in. For example, OpenTime
			// 0.2, TextFadeInTime 0.5 and elapsed 0.45 give alpha 0.5.
			t = mElapsed/OpenTime;
			if ( t > 1.0f )
			{
				float alpha = (mElapsed - OpenTime)/TextFadeInTime;
				TheContentPanel.alpha = alpha;
			}
			break;
		case State.Close:
			// t runs from 1 down to 0, and the object is destroyed as soon as elapsed exceeds
			// CloseTime.
			t = 1.0f-mElapsed/CloseTime;
			if ( mElapsed > CloseTime )
			{
				Destroy( gameObject );
				return;
			}
			break;
		}

		Vector2 size = Vector2.Lerp(Vector2.zero, mTargetSize, Curve.Evaluate(t));
		TheSprite.SetDimensions((int)size.x, (int)size.y);

		mElapsed += Time.deltaTime;
	}
	
	public static Dialog Create(string iName, GameObject iHRoot)
	{
		GameObject prefab = Resources.Load<GameObject>(iName);
		// Returns null when the prefab is missing, so callers must check before calling Open.
		if ( prefab == null )
		{
			Debug.LogError(string.Format("{0} not found.", iName));
			return null;
		}

		GameObject instance = (GameObject)GameObject.Instantiate(prefab);
		instance.name = "Dialog";
		instance.transform.parent = iHRoot.transform;
		instance.transform.localPosition = prefab.transform.localPosition;
		instance.transform.localScale = prefab.transform.localScale;
		instance.transform.localRotation = prefab.transform.localRotation;

		Dialog dialog = instance.GetComponent<Dialog>();
		// The first direct child carrying a UIPanel becomes the content panel that fades in.
		for ( int i = 0 ; i < instance.transform.childCount ; i++ )
		{
			UIPanel p =instance.transform.GetChild(i).GetComponent<UIPanel>();
			if ( p )
			{
				dialog.TheContentPanel = p;
				break;
			}
		}

		dialog.TheLabel = instance.GetComponentInChildren<UILabel>();
		dialog.TheSprite= instance.GetComponentInChildren<UISprite>();
		return dialog;
	}
	public void Open(string iText)
	{
		mState = State.Open;
		mElapsed = 0.0f;
		TheContentPanel.alpha = 0.0f;
		TheLabel.text = iText;
		TheLabel.UpdateNGUIText();


		//サイズ検索.
		string[] lines = iText.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.None);
		int max = 0;
		int hei = 0;
		foreach ( var line in lines )
		{
			Vector2 size = NGUIText.CalculatePrintedSize(line);
			size.x *= TheLabel.transform.localScale.x;
			size.y *= TheLabel.transform.localScale.y;
			if ( size.x > max )
			{
				max = (int)size.x;
			}
			hei += (int)size.y;
		}
		mTargetSize.Set(max + 2*(int)Margin.x, hei + 2*(int)Margin.y);
		// The sprite starts collapsed so that Update can grow it from nothing.
		TheSprite.SetDimensions(0, 0);
	}
	public void Close() {
		mState = State.Close;
		TheContentPanel.alpha = 0.0f;
		mElapsed = 0.0f;
	}
}
