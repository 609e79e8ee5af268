/*
 * Keeps a stack of force settings and, each frame, eases the current force toward the top entry.
 * It writes that force, with the entry's frequency and animation rate, to the ForceSender2 on each
 * object tagged ForceSender. Push adds an entry on top and Pop removes it, so the latest push wins
 * and a pop returns to the entry below. Inst is set in Start, and a debug GUI offers push and pop
 * buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForceManager : MonoBehaviour
{
    public class CForceParam
    {
        public float Force = 0;
        public float Freq = 0;
        public float AnimRate;

        public CForceParam(float iForce, float iFreq, float iAnimRate)
        {
            Force = iForce;
            Freq = iFreq;
            AnimRate = iAnimRate;
        }
    }

    /// <summary>
    /// Null until a manager's Start has run.
    /// </summary>
    public static ForceManager Inst
    {
        get;
        private set;
    }

    public float ChangeTime = 0.5f;
    
    public readonly float FORCE_NORMAL = 1500;
    public readonly float FORCE_SCROLL = 4000;
    public readonly float FORCE_SHOT = 48000.0f;

    float mForce = 0;
    float mElapsed = 0;
    List<CForceParam> mList = new List<CForceParam>();

    void Start()
    {
        mList.Clear();
        // Seeds the stack with one entry so that Update has a target from the first frame.
        Push(1000, 0.15f, 0.1f);
        Inst = this;
    }

    void Update()
    {
        if(mList.Count == 0)
        {
            return;
        }
        CForceParam cfp = mList[mList.Count-1];
        // mElapsed is never reset, so t passes 1 after ChangeTime seconds; Lerp clamps it, and
        // from then on mForce reaches the top entry's Force within one frame.
        mElapsed += Time.deltaTime;
        float t = mElapsed / ChangeTime;
        // Lerping from the current value eases the change: with ChangeTime 0.5, at 0.1 s t is 0.2
        // and a move from 0 to 1000 reaches 200.
        mForce = Mathf.Lerp(mForce, cfp.Force, t);
        GameObject[] gos = GameObject.FindGameObjectsWithTag("ForceSender");
        foreach(GameObject go in gos)
        {
            ForceSender2 fs = go.GetComponent<ForceSender2>();
            if(fs == null)
            {
                continue;
            }
            fs.Force = mForce;
            fs.TimeBase = cfp.Freq;
            fs.FreqTimeBase = cfp.Freq;

            LateUpdater[] lus = fs.GetComponentsInChildren<LateUpdater>();
            foreach(LateUpdater lu in lus)
            {
                // Averaging each frame halves the gap to AnimRate: 1.0 moving toward 0.1 becomes
                // 0.55, then 0.325.
                lu.AnimationRate = (lu.AnimationRate + cfp.AnimRate) * 0.5f;
            }

        }
    }


    public void Push(float iForce, float iFreq, float iAnimRate)
    {
        mList.Add(new CForceParam(iForce, iFreq, iAnimRate));
    }

    public void Pop()
    {
        // Popping an empty stack only logs.
        if(mList.Count == 0)
        {
            Debug.Log("Pop");
            return;
        }
        mList.RemoveAt(mList.Count - 1);
    }

    void OnGUI()
    {
        Rect rPush = new Rect(400, 0, 100, 20);
        Rect rLog = new Rect(500, 0, 100, 20);

        if (GUI.Button(rPush, "Push Normal"))
        {
            Push(FORCE_NORMAL, 0.5f, 0.1f);
        }
        rPush.y += rPush.height;
        if (GUI.Button(rPush, "Push Scroll"))
        {
            Push(FORCE_SCROLL, 0.15f, 0.25f);
        }
        rPush.y += rPush.height;
        if (GUI.Button(rPush, "Push Shot"))
        {
            Push(FORCE_SHOT, 0.15f, 0.25f);
        }
        rPush.y += rPush.height;
        if (GUI.Button(rPush, "Pop"))
        {
            Pop();
        }
        rPush.y += rPush.height;
        // Lists the stacked forces from bottom to top down the second column.
        foreach (CForceParam cfp in mList)
        {
            GUI.Label(rLog, cfp.Force.ToString());
            rLog.y += rLog.height;
        }
    }
}
