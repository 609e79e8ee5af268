/*
 * Keeps the latest log lines, each stamped with Time.time, and draws them as labels while Visible
 * is on. Instance is set in Awake so that other scripts can call AddLog.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 戦闘ログ（デバッグ表示）
/// </summary>
public class LogViewer : MonoBehaviour
{
	public static LogViewer Instance { get; private set; }

	public bool Visible;
	/// <summary>
	/// Fractions of the screen, scaled to pixels in OnGUI: by default the right 40% of the width
	/// and the top 60% of the height.
	/// </summary>
	public Rect Area = new Rect( 0.6f, 0.0f, 0.4f, 0.6f );
	public int LineMax = 20;

	private List<string> mLines = new List<string>();

	void Awake()
	{
		Instance = this;
	}

	public void AddLog( string iLog )
	{
		// Right-aligns the time in seven characters with two decimals, so 3.5 s prints as "
		// 3.50".
		mLines.Add( string.Format( "{0,7:F2} {1}", Time.time, iLog ) );
		if ( mLines.Count > LineMax ) {
			mLines.RemoveAt( 0 );
		}
	}

	void OnGUI()
	{
		if ( !Visible ) return;

		Rect absArea = new Rect( Area.x * Screen.width, Area.y * Screen.height, Area.width * Screen.width, Area.height * Screen.height );
		GUILayout.BeginArea( absArea, "Log", new GUIStyle() );
		foreach ( string line in mLines ) {
			GUILayout.Label( line );
		}
		GUILayout.EndArea();
	}
}
