/*
 * Runs in edit mode, draws five animated GUI buttons and reports the hovered one to a
 * ButtonTracer. Update eases mAnimDelta toward 0 or 1 at AnimSpeed according to State, GetDelta
 * turns that into an easing factor, and OnGUI scales button placement by it. Open and Close only
 * set State, and the animation follows on later frames.
 */
using UnityEngine;

[ExecuteInEditMode]
public class KemuriWindow : MonoBehaviour {

	public enum StateType {
		Close,
		Open,
	}
	public GUISkin Skin;
	public Texture EffectTexture;
	public Vector2 ScaledPos = new Vector2( 50f, 50f );
	public Vector2 ScaledButtonSize = new Vector2( 100f, 20f );
	public float ScaledOffsetY = 0.1f;
	public float AnimSpeed;
	public ButtonTracer Tracer;
	public StateType State;
	string mLastToolTip = string.Empty;
	float mAnimDelta;

	// Use this for initialization
	void Start () {
	
	}

	void Open() {
		State = StateType.Open;
	}
	void Close() {
		State = StateType.Close;
	}

	void Update() {
		switch(State) {
		case StateType.Close:
			if(mAnimDelta <= 0f) {
				return;
			} else {
				mAnimDelta = Mathf.Max( mAnimDelta - AnimSpeed * Time.deltaTime, 0f );
			}
			break;
		case StateType.Open:
			if(mAnimDelta >= 1f) {
				return;
			} else {
				mAnimDelta = Mathf.Min( mAnimDelta + AnimSpeed * Time.deltaTime, 1f );
			}
			break;
		}
	}

	/// <summary>
	/// Gives button iIndex's rect in scaled units, stepped down by button height plus
	/// ScaledOffsetY; the tracer gets this rect, not the pixel rect drawn.
	/// </summary>
	Rect GetButtonRect( int iIndex ) {
		var rect = new Rect( ScaledPos.x, ScaledPos.y, ScaledButtonSize.x, ScaledButtonSize.y );
		rect.y += ( iIndex * ( ScaledButtonSize.y + ScaledOffsetY ) );
		return rect;
	}

	float GetDelta() {
		var mul = 0f;
		switch(State) {
		case StateType.Open:
			// Opening uses an ease-out cubic and closing an ease-in cubic; mAnimDelta 0.5 gives
			// 0.875 when opening and 0.125 when closing.
			mul = 1f - ( 1f - mAnimDelta ) * ( 1f - mAnimDelta ) * ( 1f - mAnimDelta );
			break;
		case StateType.Close:
			mul = mAnimDelta * mAnimDelta * mAnimDelta;
			break;
		}
		return mul;
	}

	Vector2 GetWindowSize() {
		var mul = GetDelta();
		var v = new Vector2( Screen.width, Screen.height );
		if(mul < 0.5) {
			v.x *= Mathf.Min( 1f, 2f * mul );
			v.y *= 0.01f;
		} else {
			v.y *= Mathf.Min( 1f, 2f * ( mul - 0.5f ) );
		}
		return new Vector2( mul * Screen.width, mul * Screen.height );
	}

	Vector2 GetScaleCenter() {
		var mul = ( 1f - GetDelta() );
		var p = new Vector2( mul * ScaledPos.x * Screen.width, mul * ScaledPos.y * Screen.height );
		return p;
	}

	void OnGUI() {
		if(Skin == null) {
			return;
		}
		var windowSize = GetWindowSize();
		var scaleCenter = GetScaleCenter();
		var pos = scaleCenter + new Vector2( ScaledPos.x * windowSize.x, ScaledPos.y * windowSize.y );
		var buttonSize = new Vector2( ScaledButtonSize.x * windowSize.x, ScaledButtonSize.y * windowSize.y );
		var offsetY = ScaledOffsetY * windowSize.y;
		var rect = new Rect( pos.x, pos.y, buttonSize.x, buttonSize.y );
		for(var i = 0 ; i < 5 ; i++) {
			// Button 1 is drawn disabled, and each tooltip holds the button's index so the hovered
			// button can be found again below.
			GUI.enabled = ( i != 1 );
			var name = string.Format( "Command {0}", i );
			if(GUI.Button( rect, new GUIContent( name, i.ToString() ), Skin.button )) {
			}
			rect.y += rect.height + offsetY;
		}
		if(Tracer == null) {
			return;
		}
		// The tooltip is compared only during Repaint, so the tracer switches once per change and
		// not on every GUI event.
		if(Event.current.type == EventType.Repaint && GUI.tooltip != mLastToolTip) {
			mLastToolTip = GUI.tooltip;
			if(mLastToolTip.Length == 0) {
				Tracer.Off();
			} else {
				Tracer.On();
				Tracer.SetScaledRect( GetButtonRect( int.Parse( mLastToolTip ) ) );
			}
		}
		rect.Set( 0f, 0f, Screen.width, Screen.height );
		GUI.DrawTexture( rect, EffectTexture );
	}
}
