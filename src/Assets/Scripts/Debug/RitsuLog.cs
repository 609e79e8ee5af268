/*
 * Scrolling battle message log, reachable through Inst once Start has run. The Add overloads
 * format a Message template and expand "$" colour codes into NGUI hex tags, then queue the result.
 * Update shows at most one queued line per frame as a RitsuLogLine from LinePrefab, up to
 * ShowRowMax rows. It waits for the newest row to finish typing, then counts down before erasing
 * the top row. UpdateLayout stacks the rows and resizes the window. Damage and Close(true) drive a
 * flicker and fade through mDamageRestTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class RitsuLog : MonoBehaviour
{
	public static RitsuLog Inst { get; private set; }
	public bool dDebug;

	public Color ColorBase;
	public Color ColorPlayer;
	public Color ColorEnemy;
	public Color ColorCommand;
	public Color ColorWarning;

	Dictionary<char, Color> mDicColor = new Dictionary<char, Color>();

	static readonly char CMD_BEGIN		= '$';
	static readonly char CMD_COLOR		= 'c';

	static readonly char COLOR_BASE     = 'b';
	static readonly char COLOR_PLAYER   = 'p';
	static readonly char COLOR_ENEMY    = 'e';
	static readonly char COLOR_COMMAND  = 'c';
	static readonly char COLOR_WARNING  = 'w';
	public GameObject LinePrefab;
	public Transform WindowTrans;
	public Vector2 LineBaseOffset;
	public float LineIntervalY;
	public int ShowRowMax = 3;
	public float EraseWaitTime		= 1.5f;
	public float EraseWaitTimeFast	= 0.5f;
	public float PanelAlpha			= 0.9f;
	public float DamageTime			= 0.3f;
	public float DeadTime			= 0.5f;

	/// <summary>
	/// Alpha is dropped and each channel is truncated. For example, Color(1, 0.5, 0) gives
	/// "[FF7F00]", because 255 × 0.5 = 127.5 becomes 127, which is 7F.
	/// </summary>
	public static string ToNStr(Color c) {
		StringBuilder sb = new StringBuilder();
		sb.Append('[');
		int r = (int)(255 * c.r);
		int g = (int)(255 * c.g);
		int b = (int)(255 * c.b);
		sb.AppendFormat("{0:X2}{1:X2}{2:X2}", r, g, b);
		sb.Append(']');
		return sb.ToString();
	}

	public class Line
	{
		public enum EventType
		{
			EVENT_NONE,
			EVENT_LEVELUP,
		}
		public string    Str;
		public EventType Evt;

		public Line(string iStr, EventType iEvt)
		{
			Str = iStr;
			Evt = iEvt;
		}
		public Line(string iStr)
		{
			Str = iStr;
			Evt = EventType.EVENT_NONE;
		}
	}

	Queue<Line> mLineQueue;
	/// <summary>
	/// Shown rows in top-to-bottom order; mShowRows is kept equal to its count.
	/// </summary>
	List<RitsuLogLine> maLines;

	int mShowRows;
	public float RowShowTime;
	public float RowShowTimeFast;
	/// <summary>
	/// Holds the time left before the top row is erased. It counts down in Update and is refilled
	/// after each erase.
	/// </summary>
	float mEraseWaitTimeElapsed;

	/// <summary>
	/// False after Close(true), which makes Add drop every new line.
	/// </summary>
	bool mIsAlive;

	readonly string ColorText = "$c";

	UIPanel mPanel;

	float mDamageRestTime;


	Line.EventType GetEventType(Message.Type iType)
	{
		if ( iType == Message.Type.LevelUp )
		{
			return Line.EventType.EVENT_LEVELUP;
		}
		return Line.EventType.EVENT_NONE;
	}

	void Start()
	{
		Clear();
		Inst = this;
	}

	/// <summary>
	/// Destroys any existing row objects and rebuilds the colour table from the inspector colours,
	/// so colour changes take effect only through Clear.
	/// </summary>
	public void Clear()
	{
		//子要素の消去.
		RitsuLogLine[] lines = GetComponentsInChildren<RitsuLogLine>();
		foreach ( RitsuLogLine line in lines )
		{
			Destroy(line.gameObject);
		}

		mLineQueue = new Queue<Line>();
		maLines    = new List<RitsuLogLine>();
		mPanel = GetComponent<UIPanel>();

		mIsAlive = true;
		mShowRows = 0;
		mEraseWaitTimeElapsed = 0.0f;

		mDicColor = new Dictionary<char, Color>();
		mDicColor.Add(COLOR_BASE,	 ColorBase);
		mDicColor.Add(COLOR_PLAYER,  ColorPlayer);
		mDicColor.Add(COLOR_ENEMY,   ColorEnemy);
		mDicColor.Add(COLOR_COMMAND, ColorCommand);
		mDicColor.Add(COLOR_WARNING, ColorWarning);
	}

	/// <summary>
	/// Each '$' and the two characters after it become one colour tag, and only the second of those
	/// characters picks the colour. For example, "$cpHi" becomes the player colour tag followed by
	/// "Hi".
	/// </summary>
	string ReplaceColor(string iStr)
	{
		StringBuilder sb = new StringBuilder();
		int leng = iStr.Length;
		for ( int i = 0 ; i < leng ; i++ )
		{
			char c = iStr[i];
			switch (c)
			{
			case '$' :
				{
					var cmd = iStr[i+1];
					var opt = iStr[i+2];
					sb.Append( ToNStr(mDicColor[opt]) );
					i += 2;
				}
				break;
			default:
				sb.Append(c);
				break;
			}
		}
		return sb.ToString();
	}

	string GetMessage(Message.Type iType, string arg0, string arg1, string arg2)
	{
		return string.Format(Message.Get(iType), arg0, arg1, arg2);
	}
	string GetMessage(Message.Type iType, string arg0, string arg1)
	{
		return string.Format(Message.Get(iType), arg0, arg1);
	}

	/// <summary>
	/// The debug echo happens before any filtering. A line is dropped when the log is dead, when
	/// there is no Ritsu battler, or when its HP is zero or less.
	/// </summary>
	void Add(Line.EventType iType, string iStr)
	{
		if ( dDebug )
		{
			Debug.Log(iStr);
		}
		if ( !mIsAlive ) { return; }

		string tex = ReplaceColor(iStr);
		Battler ritsu = BattleSequencer.Inst.GetRitsu;
		if ( ritsu == null ) { return; }
		if ( ritsu.HP <= 0 ) { return; }

		// Length is measured after colour tags are expanded, so "$cpHi" counts as 10 characters
		// and never gets the suffix. Random.Range(0, 100) makes this a 1-in-100 chance.
		if ( tex.Length <= 8 && Random.Range(0, 100) == 0 )
		{
			tex += "ニャ";
		}

		Line line = new Line(tex, iType);
		mLineQueue.Enqueue(line);
	}
	public void Add(Message.Type iType, string arg0, string arg1, string arg2)
	{
		Add( GetEventType(iType), GetMessage(iType, arg0, arg1, arg2) );
	}
	public void Add(Message.Type iType, string arg0, string arg1 ) {
		Add( GetEventType(iType), GetMessage(iType, arg0, arg1) );
	}
	/// <summary>
	/// The shorter overloads pad the missing arguments with empty strings down to the two-argument
	/// form.
	/// </summary>
	public void Add(Message.Type iType, string arg0) {
		Add( iType, arg0, string.Empty );
	}
	public void Add(Message.Type iType) {
		Add( iType, string.Empty );
	}

	void DeleteTopRow()
	{
		if ( maLines.Count == 0 || maLines[0] == null ) {
			Debug.LogError("Line is NULL");
		}

		Destroy(maLines[0].gameObject);
		maLines.RemoveAt(0);
		mShowRows--;
	}

	/// <summary>
	/// Rows stack downward from LineBaseOffset by LineIntervalY. During the last 0.1 s of the erase
	/// countdown the top row's y-scale shrinks to t = remaining / 0.1, and the rows below rise with
	/// it. For example, 0.05 s left gives t = 0.5: the top row is at half height and the next row
	/// sits half an interval lower. While lines are still queued, each row adds a full interval to
	/// the window height, so the window does not shrink between rows. With no rows the window's
	/// y-scale is zeroed.
	/// </summary>
	void UpdateLayout()
	{
		Vector3 offset = new Vector3(LineBaseOffset.x, LineBaseOffset.y, 0);
		Vector3 scale  = LinePrefab.transform.localScale;

		Vector3 pos    = offset;

		float height = 0.0f;
		if ( maLines.Count > 0 ) {
			height += 16.0f;
		}

		for ( int i = 0 ; i < maLines.Count ; i++ ) {
			Transform trans = maLines[i].transform;

			Vector3 target = scale;
			float t = 1.0f;
			if ( i == 0 && mEraseWaitTimeElapsed < 0.1f )
			{
				t = mEraseWaitTimeElapsed/0.1f;
			}
			target.y *= t;
			trans.localPosition = pos;
			trans.localScale = target;

			pos.y -= t * LineIntervalY;
			if ( mLineQueue.Count > 0 ) {
				height += LineIntervalY;
			}
			else {
				height += t * LineIntervalY;
			}
		}

		Vector3 scaleW = WindowTrans.transform.localScale;
		scaleW.y = 1.0f;
		UIWidget w = WindowTrans.GetComponent<UIWidget>();
		w.SetDimensions(w.width, (int)height);
		if ( height == 0 ) {
			scaleW.y = 0.0f;
		}

		WindowTrans.transform.localScale = scaleW;
	}

	/// <summary>
	/// While a damage flicker runs, each row is scrambled and the panel dims, to half of PanelAlpha
	/// at the start. While alive, the rest of Update is skipped until the timer runs out, which
	/// freezes scrolling. After death the alpha instead fades from PanelAlpha to zero over
	/// DeadTime, and scrolling continues.
	/// </summary>
	void Update()
	{
		if ( mDamageRestTime > 0 )
		{
			float t = mDamageRestTime/DamageTime;
			foreach ( RitsuLogLine line in maLines )
			{
				line.Damage(t);
			}
			mPanel.alpha = PanelAlpha * (1.0f - t * 0.5f);
			mDamageRestTime -= Time.deltaTime;
			if ( !mIsAlive )
			{
				mPanel.alpha = Mathf.Lerp(0.0f, PanelAlpha, mDamageRestTime/DeadTime);
			}
			else if ( mDamageRestTime < 0.0f )
			{
				mPanel.alpha = PanelAlpha;
			}
			else
			{
				return;
			}
		}

		// While the newest row is still typing, the erase timer is held full so nothing scrolls
		// away.
		if ( maLines.Count > 0 && maLines[mShowRows-1].IsDone == false )
		{
			mEraseWaitTimeElapsed = EraseWaitTime;
			UpdateLayout();
			return;
		}

		// When the countdown reaches zero the top row is erased and the timer restarts for the
		// next row.
		if ( mShowRows > 0 && mEraseWaitTimeElapsed > 0.0f )
		{
			mEraseWaitTimeElapsed = Mathf.Max(0.0f, mEraseWaitTimeElapsed - Time.deltaTime);
			if ( mEraseWaitTimeElapsed <= 0.0f )
			{
				DeleteTopRow();
				mEraseWaitTimeElapsed = EraseWaitTime;
			}
		}

		if ( mLineQueue.Count > 0 )
		{
			// With all rows full and lines waiting, a longer or expired countdown is cut to
			// EraseWaitTimeFast. For example, with 1.2 s left and a fast time of 0.5, the
			// countdown becomes 0.5 s so the backlog scrolls faster.
			if ( ShowRowMax == mShowRows ) {
				if ( mEraseWaitTimeElapsed <= 0.0f || EraseWaitTimeFast < mEraseWaitTimeElapsed )
				{
					mEraseWaitTimeElapsed = EraseWaitTimeFast;
				}
				UpdateLayout();
				return;
			}

			mShowRows++;
			Line line = mLineQueue.Dequeue();

			//効果音.
			if ( line.Evt == Line.EventType.EVENT_LEVELUP )
			{
				// The sound plays when the line appears, not when it is queued.
				Singleton<SoundPlayer>.instance.playSE("se_me_levelup", 0.5f);
			}
			

			//インスタンスを作成し、メッセージ表示開始.
			GameObject obj = (GameObject)Instantiate(LinePrefab, Vector3.zero, transform.rotation);
			// Only scale is set here; UpdateLayout places the row on the same frame.
			obj.transform.parent = transform;
			obj.transform.localScale = LinePrefab.transform.localScale;
			RitsuLogLine ritsuLine = obj.GetComponent<RitsuLogLine>();
			ritsuLine.Setup( line.Str );
			maLines.Add(ritsuLine);
		}

		UpdateLayout();
	}


	public void Damage() {
		mDamageRestTime = DamageTime;
	}
	/// <summary>
	/// The opening message still passes through Add, so it is dropped if Ritsu is missing or has no
	/// HP.
	/// </summary>
	public void Open() {
		gameObject.SetActive(true);
		mIsAlive = true;
		animation.Play("Open");
		Add(Message.Type.BeginMoniter);
	}
	/// <summary>
	/// Only a death close stops new lines and starts the fade to zero alpha.
	/// </summary>
	public void Close(bool iIsDead) {
		animation.Play("Close");
		if ( iIsDead ) {
			mIsAlive = false;
			mDamageRestTime = DeadTime;
			Debug.Log("Log is Dead!");
		}
	}


	public void OnGUI()
	{
		// Buttons A, B and C call Open, Close(true) and Close(false) when dDebug is set.
		if ( !dDebug ) { return; }

		Rect rect = new Rect(16.0f, 16.0f, 80.0f, 80.0f);
		if ( GUI.Button(rect, "A") ) { Open(); }
		rect.y += rect.height;
		if ( GUI.Button(rect, "B") ) { Close(true); }
		rect.y += rect.height;
		if ( GUI.Button(rect, "C") ) { Close(false); }
	}
}
