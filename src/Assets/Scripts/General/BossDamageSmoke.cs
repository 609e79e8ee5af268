/*
 * Turns on damage smoke on a boss as its HP falls. Each Data entry gets a smoke instance under its
 * Target with emission off, and Update enables any entry whose Threshold is at or above the
 * current HP. When HP reaches 0, Stop zeroes emission, and this object is destroyed DeleteTime
 * seconds later.
 */
using UnityEngine;

[System.Serializable]
public class BossDamageSmoke : MonoBehaviour
{
	public bool dDebug = false;

	public GameObject SmokePrefab = null;
	public Data[] DataList = null;

	private Battler mBattler;

	private int mHp;
	private bool mStop;
	private float mElapsed;
	public float DeleteTime = 3f;

	[System.Serializable]
	public class Data
	{
		public Transform Target = null;
		public int Threshold = 0;
		internal ParticleSystem ps;
	}

	void Start()
	{
		if (BattleSequencer.Inst != null)
		{
			mBattler = BattleSequencer.Inst.Enemies[0];
		}

		// HP starts at 100 so that no threshold below 100 fires before Update reads the battler's
		// HP. Without a battler it stays at 100 unless edited in the debug field.
		mHp = 100;
		mStop = false;

		foreach (Data d in DataList)
		{
			GameObject go = (GameObject)Instantiate(SmokePrefab, d.Target.position, Random.rotation);
			go.transform.parent = d.Target;
			d.ps = go.GetComponent<ParticleSystem>();
			d.ps.enableEmission = false;
		}
	}

	public void Stop()
	{
		mStop = true;
		// mElapsed restarts here, so DeleteTime is counted from the stop.
		mElapsed = 0;

		foreach (Data d in DataList)
		{
			d.ps.emissionRate = 0;
		}
	}

	void Update()
	{
		if (mStop)
		{
			if (mElapsed >= DeleteTime)
			{
				Destroy(gameObject);
				return;
			}
		}
		else
		{
			if (mBattler != null)
			{
				// While a battler exists, this overwrites mHp every frame, so debug edits only
				// last without one.
				mHp = mBattler.HP;
			}

			if (mHp == 0)
			{
				Stop();
				return;
			}

			foreach (Data d in DataList)
			{
				// Example: at HP 40, with entries at 50 and 30, only the 50 entry starts smoking.
				// Emission is never turned back off here.
				if (mHp <= d.Threshold)
				{
					d.ps.enableEmission = true;
				}
			}
		}

		mElapsed += Time.deltaTime;
	}
	
	void OnGUI()
	{
		if (!dDebug)
		{
			return;
		}

		Rect r = new Rect(0, 0, 100, 100);
		mHp = int.Parse(GUI.TextField(r, mHp.ToString()));
	}
}
