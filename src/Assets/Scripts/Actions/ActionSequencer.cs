/*
 * Runs a character through a set of action components. At Start it clones each ActionData entry
 * under this object and keys the clones 0, 1, 2 and so on in array order. Callers switch actions
 * by name through ChangeAction, which ends the running action before beginning the chosen one.
 * They follow its progress through IsPlaying and InterpolateValue, and Init must have filled the
 * table before any name can match.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionSequencer : MonoBehaviour {
    public IActionBase[] ActionData;
    protected Dictionary<int, IActionBase> mDicActions = new Dictionary<int, IActionBase>();
	public Dictionary<int, IActionBase> Actions{
		get{ return mDicActions; }
	}
    private IActionBase mCurrentAction = null;  public IActionBase CurrentAction { get { return mCurrentAction; } }

    /// <summary>
    /// Unity appends this suffix to the name of each clone, so ChangeAction adds it to plain names
    /// before comparing.
    /// </summary>
    public static string Suffix = "(Clone)";

    public float InterpolateValue {
        get {
            if (mCurrentAction == null)
                return 0.0f;

            return mCurrentAction.GetInterpolateValue();
        }
    }

    public bool IsPlaying {
        get {
            if (mCurrentAction == null)
                return false;

            return mCurrentAction.IsPlaying;
        }
    }

    private float m_changeAction = 0.0f;    

    private void Start() {
        Init();        
    }

    public void Init() {
		// A second call returns here, so calling Init early and then again from Start never adds
		// duplicate keys, which Add would throw on.
		if( mDicActions.Count > 0 ) return;

		int key = 0;
		foreach (var act in ActionData) {
			var instance = (IActionBase)Instantiate(act);

			instance.transform.parent = transform;
			instance.transform.localScale = Vector3.one;
			instance.transform.localRotation = Quaternion.identity;
			instance.transform.localPosition = Vector3.zero;

			mDicActions.Add(key,instance );
			++key;
		}
    }

    private void ChangeAction(int iType, float iDistance, List<Transform> iTargets) {
        // Because the running action is ended first, choosing the action that is already running
        // ends it and starts it again rather than continuing it.
        if (mCurrentAction != null) {
            mCurrentAction.End();           
        }

		mCurrentAction = mDicActions[iType];
        mCurrentAction.Begin(gameObject, iDistance, iTargets);        
    }

    public bool ChangeAction(string iAction) {
        return ChangeAction(iAction, 1.0f, null);
    }

    public bool ChangeAction(string iAction, float iDistance, List<Transform> iTargets) {        
        if (iAction.Contains(Suffix) == false) {
            iAction = iAction + Suffix;
        }

        // The key is the position in the enumeration of Values, so the third clone checked gives
        // key 2. With no match, the current action keeps running and false comes back.
        int key = 0;
		foreach (var act in mDicActions.Values) {
            if (act.name != iAction) {
                key += 1;
                continue;
            }
            
            ChangeAction(key, iDistance, iTargets);
            return true;
        }
        return false;
    }

	public void ForceAnimationDone(){
		if (mCurrentAction != null) {
			mCurrentAction.Skip();           
		}
	}

	void OnDestroy(){
		foreach (var act in mDicActions.Values) {
			Destroy (act);
		}
	}
}
