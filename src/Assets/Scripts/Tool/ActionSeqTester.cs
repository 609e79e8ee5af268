/*
 * Lets a tester fire actions of an ActionSequencer from on-screen buttons. setup finds the
 * sequencer on TestTarget and records its start position. Update docks the button rect to a screen
 * corner and moves TestTarget between that start and the first attack target by the sequencer's
 * InterpolateValue. OnGUI draws one button per registered action, and a click passes the action
 * name, the ground distance to the first target and all attack targets to ChangeAction.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アクションシーケンス用テストスクリプト
/// </summary>
public class ActionSeqTester : MonoBehaviour
{
	/// <summary>
	/// GUI表示位置
	/// </summary>
	public enum DockType
	{
		TopLeft,
		BottomLeft,
		TopRight,
		BottomRight,
	}

	public bool TestMode = false;
	public bool TestRandom = false;
	public bool LookTargetInReady = false;
	/// <summary> ボタン表示位置 </summary>
	public DockType Dock = DockType.TopLeft;
	/// <summary> ボタン表示位置 </summary>
	public Rect TestRect = new Rect(480, 16, 320, 20);
	public float TestSpeed = 3f;
	/// <summary> 演出対象 </summary>
	public Transform TestTarget = null;
	/// <summary> 演出対象敵 </summary>
	public Transform[] TestAttackTarget = null;

	private Vector3 m_BasePos;
	private ActionSequencer mScript;
	private float m_changeAction;

	void Start()
	{
		setup();
	}

	private void setup()
	{
		// Without TestTarget the sequencer stays null, so Update and OnGUI do nothing.
		if (null == TestTarget)
		{
			return;
		}

		mScript = TestTarget.GetComponent<ActionSequencer>();
		m_changeAction = TestSpeed;
		// The start position is captured once, so every later Lerp starts from it.
		m_BasePos = TestTarget.transform.position;
	}

	void Update()
	{
		if (!TestMode)
		{
			return;
		}
		
		if (null == mScript)
		{
			return;
		}

		switch (Dock)
		{
			case DockType.TopRight:
				// Placing the rect at a corner here sets where OnGUI starts stacking buttons.
				TestRect.x = Screen.width - TestRect.width;
				TestRect.y = 0;
				break;
			case DockType.TopLeft:
				TestRect.x = 0;
				TestRect.y = 0;
				break;
			case DockType.BottomRight:
				TestRect.x = Screen.width - TestRect.width;
				TestRect.y = Screen.height - TestRect.height;
				break;
			case DockType.BottomLeft:
				TestRect.x = 0;
				TestRect.y = Screen.height - TestRect.height;
				break;
		}

		float time = mScript.InterpolateValue;

		if (null != TestTarget && null != TestAttackTarget && TestAttackTarget.Length > 0)
		{
			// リニア補間.
			if (LookTargetInReady)
			{
				// In the ready pose the target faces the first enemy; otherwise it keeps its
				// heading while LookAt re-levels its up axis.
				TestTarget.transform.LookAt(TestAttackTarget[0].transform.position);
			}
			else
			{
				TestTarget.transform.LookAt(TestTarget.transform.position + TestTarget.transform.forward);
			}

			// An InterpolateValue of 0 leaves it at the start, 1 puts it on the first target, and
			// 0.5 puts it halfway.
			Vector3 pos = Vector3.Lerp(m_BasePos, TestAttackTarget[0].transform.position, time);
			TestTarget.transform.position = pos;
		}

		if (mScript.Actions.Count == 0)
		{
			return;
		}

		if (!TestRandom)
		{
			return;
		}

		// Counts down and wraps by TestSpeed: at -0.1 with TestSpeed 3 it becomes 2.9.
		m_changeAction -= Time.deltaTime;
		if (m_changeAction < 0)
		{
			m_changeAction += TestSpeed;
		}
	}

	void OnGUI()
	{
		Rect r = TestRect;

		if (null == mScript)
		{
			return;
		}
		
		foreach (var k in mScript.Actions)
		{
			// Strips ActionSequencer.Suffix from the object name, so ChangeAction gets the plain
			// action name.
			string aname = k.Value.name.Replace(ActionSequencer.Suffix, string.Empty);
			if (GUI.Button(r, string.Format("{0} / {1}", k.Key, aname)))
			{
				// 座標
				Vector3 pos = TestTarget.position;
				// A click uses TestAttackTarget[0], so the array needs at least one entry.
				Vector3 pos2 = TestAttackTarget[0].position;
				// Height is dropped, so distance is measured on the ground plane: (3, 5, 4)
				// against (0, 0, 0) gives 5.
				pos.y = 0;
				pos2.y = 0;

				Vector3 diff = pos - pos2;
				float dist = diff.magnitude;

				// 敵リストの作成
				List<Transform> targets = new List<Transform>();
				foreach (var transform in TestAttackTarget)
				{
					targets.Add(transform);
				}
				
				mScript.ChangeAction(aname, dist, targets);
			}

			// Top docks stack buttons downward and bottom docks stack them upward, each by one
			// rect height.
			switch (Dock)
			{
				case DockType.TopLeft:
				case DockType.TopRight:
					r.y += r.height;
					break;

				case DockType.BottomLeft:
				case DockType.BottomRight:
					r.y -= r.height;
					break;
			}
		}
	}
}
