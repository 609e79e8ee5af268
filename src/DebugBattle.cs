/*
 * A Unity component that exposes a shared instance and, when Visible is set, draws an IMGUI panel
 * of toggles that write straight back to its public bool fields. Start stores the instance, so
 * Inst stays null until then. Two of the toggles also list live enemy data from BattleSequencer
 * and event strings from BattlerEventSequencer beneath themselves.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugBattle : MonoBehaviour
{
	/// <summary>
	/// Set only in Start, so Start on a later instance replaces it.
	/// </summary>
	static DebugBattle s_Inst;
	public static DebugBattle Inst { get { return s_Inst; } }

	// Debug vars
	public bool Visible;
	/// <summary>
	/// Fractions of the screen, not pixels; OnGUI multiplies each by the current screen size.
	/// </summary>
	public Rect Area;
	public GUIStyle Style;
	public bool 高速;
	public bool サウンド表示;
	public bool 敵の情報;
	public bool 戦闘イベント;
	public bool 自動プレイ;
	public bool 一撃で撃破;
	public bool 一撃でやられ;
	public bool 凛全力;
	public bool 律全力;
	public bool 凛狙い;
	public bool 律狙い;
	public bool 味方死なない;
	public bool 律死なない;
	public bool かばう無し;
	public bool ボス全力;
	
	// Life cycle
	void Start()
	{
		s_Inst = this;
	}
	
	// Debug
	void OnGUI()
	{
		if (!this.Visible) return;
		
		// Position And Size
		int width = Screen.width;
		int height = Screen.height;
		// For example, Area.x 0.1 on a 1920-wide screen puts the panel 192 pixels from the left.
		Rect absArea = new Rect(this.Area.x * width, this.Area.y * height, this.Area.width * width, this.Area.height * height);
		GUILayout.BeginArea(absArea, "Test", this.Style);
		
		// 各種モード
		高速 = GUILayout.Toggle(高速, "高速");
		サウンド表示 = GUILayout.Toggle(サウンド表示, "サウンド表示");
		敵の情報 = GUILayout.Toggle(敵の情報, "敵の情報");
		if (敵の情報)
		{
			GUILayout.BeginVertical();
			foreach (var e in BattleSequencer.Inst.Enemies)
			{
				string targetName = string.Empty;
				// Only the first target is shown, and with none the name stays empty.
				if (e.Targets != null && e.Targets.Count > 0)
				{
					targetName = e.Targets[0].InstanceName;
				}
				string info = string.Format("{0}, {1}/{2} > {3}", e.InstanceName, e.HP, e.MHP, targetName);
				GUILayout.Label(info);
			}
			GUILayout.EndVertical();
		}
		戦闘イベント = GUILayout.Toggle(戦闘イベント, "戦闘イベント");
		if (戦闘イベント)
		{
			GUILayout.BeginVertical();
			List<BattlerEvent> evs = BattlerEventSequencer.Instance.Events;
			foreach (var ev in evs)
			{
				string str = ev.ToDebugString();
				GUILayout.Label(str);
			}
			GUILayout.EndVertical();
		}
		自動プレイ = GUILayout.Toggle(自動プレイ, "自動プレイ");
		一撃で撃破 = GUILayout.Toggle(一撃で撃破, "一撃で撃破");
		一撃でやられ = GUILayout.Toggle(一撃でやられ, "一撃でやられ");
		凛全力 = GUILayout.Toggle(凛全力, "凛全力");
		律全力 = GUILayout.Toggle(律全力, "律全力");
		凛狙い = GUILayout.Toggle(凛狙い, "凛狙い");
		律狙い = GUILayout.Toggle(律狙い, "律狙い");
		味方死なない = GUILayout.Toggle(味方死なない, "味方死なない");
		律死なない = GUILayout.Toggle(律死なない, "律死なない");
		かばう無し = GUILayout.Toggle(かばう無し, "かばう無し");
		ボス全力 = GUILayout.Toggle(ボス全力, "ボス全力");
		
		GUILayout.EndArea();
	}
}
