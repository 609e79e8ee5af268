/*
 * Keeps a queue of battle events and advances only the head on each Tick. When the head finishes
 * it is removed, and a finished Action or AfterAction moves its battler on to the next phase, if
 * that battler still has HP. Interrupts go to the front, so they run before anything already
 * queued. Instance is set in Awake for other scripts to reach.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 戦闘イベントを先頭から順に進める
/// </summary>
public class BattlerEventSequencer : MonoBehaviour
{
	public enum EventType {
		Entry,
		Wait,
		Command,
		Action,
		AfterAction,
	}

	public static BattlerEventSequencer Instance { get; private set; }

	List<BattlerEvent> mEvents = new List<BattlerEvent>();
	public List<BattlerEvent> Events { get { return mEvents; } }

	/// 庇うがあるので次のヒットまでの間を伸ばす
	public bool NeedCoverEvent { get; set; }

	/// <summary>
	/// Goes up with every event added, interrupts included, so IDs follow creation order.
	/// </summary>
	int mID;

	void Awake()
	{
		Instance = this;
	}

	public void AddEntry(Battler iBattler) { Add(EventType.Entry, iBattler, 0.0f); }
	public void AddAction(Battler iBattler) { Add(EventType.Action, iBattler, 0.0f); }
	public void AddAfterAction(Battler iBattler) { Add(EventType.AfterAction, iBattler, 0.0f); }
	public void AddWait(float iTime) { Add(EventType.Wait, null, iTime); }

	/// 割り込み（今のイベントより先に行う）
	public void AddActionInterrupt(Battler iBattler)
	{
		// Index 0 pushes the event in progress back one slot, and it is not advanced again until
		// this one has been removed.
		mEvents.Insert(0, new BattlerEvent(EventType.Action, iBattler, mID++, 0.0f));
	}

	void Add(EventType iType, Battler iBattler, float iValue)
	{
		mEvents.Add(new BattlerEvent(iType, iBattler, mID++, iValue));
	}

	/// <summary>
	/// 先頭のイベントを進める。イベントがあれば true
	/// </summary>
	public bool Tick(float iDelta)
	{
		if (mEvents.Count == 0) {
			return false;
		}

		BattlerEvent ev = mEvents[0];
		if (!ev.Progress(iDelta)) {
			return true;
		}
		// Removing by value rather than at index 0 keeps an interrupt that was put at the front
		// while this event progressed.
		mEvents.Remove(ev);

		// 行動が終わったら行動後へ、行動後が終わったら次の行動待ちへ
		switch (ev.Type) {
		case EventType.Action:
			// A battler downed during its own action gets no follow-up phase.
			if (ev.Battler.HP > 0) {
				ev.Battler.AfterAction();
			}
			break;
		case EventType.AfterAction:
			if (ev.Battler.HP > 0) {
				ev.Battler.AfterActionDone();
			}
			break;
		}
		return true;
	}
}
