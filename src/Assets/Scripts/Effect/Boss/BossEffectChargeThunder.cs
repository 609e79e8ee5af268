/*
 * Moves this object and its trail step by step down a chain of transforms from Target to a named
 * descendant, so the trail draws a jagged path along that hierarchy. Start snaps to Target, resets
 * the trail and builds the chain. Update then glides toward one randomly offset chain point every
 * NextTime seconds and may throw sparks at each point it reaches. Target and EndName must be set
 * before Start runs; with no Target or no match, the chain stays empty and Update does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossEffectChargeThunder : MonoBehaviour
{
    public Transform Target = null;
    public string EndName;
    public float NextTime = 0.25f;
	public Vector2 LengthRange;
    public Vector2 NormalizeRange;
    public float SparkRate = 0.15f;
    public GameObject EffectSparkFlash = null;
    public Vector2 SparkChipNumRange = new Vector2(3,5);
    public TimeTrailRandererUV Trail = null;

    List<Transform> maTrans = null;
    int mIndex;
    Vector3 mOldPos;
    Vector3 mNextPos;
    float mElapsed;

    /// <summary>
    /// Depth-first search below t that returns the first descendant named iName in child order; t
    /// itself is not tested, and null means no match.
    /// </summary>
    Transform GetTransform(Transform t, string iName)
    {
        for(int i = 0;i<t.childCount;++i)
        {
            Transform child = t.GetChild(i);
            if(child.name.Equals(iName))
            {
                return child;
            }
            Transform found = GetTransform(child, iName);
            if(found != null)
            {
                return found;
            }
        }
        return null;
    }
	// Use this for initialization
	void Start ()
    {
        maTrans = new List<Transform>();
        if(Target == null)
        {
            return;
        }
        Transform t = Target;
        transform.position = t.position;
        mOldPos = mNextPos = transform.position;
        Trail.Reset(transform.position);
        Transform end = GetTransform(t, EndName);
        // Walks from the found node up to, but not including, Target; the later Reverse makes
        // index 0 Target's direct child and the last entry the named node.
        while(end != null && end != t)
        {
            maTrans.Add(end);
            end = end.parent;
        }
        maTrans.Reverse();

        mIndex = 0;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(maTrans.Count == 0)
        {
            return;
        }

        // Once the last chain point is reached, the object stays where it is.
        if(mIndex == maTrans.Count)
        {
            return;
        }

        mElapsed += Time.deltaTime;
        float rate = mElapsed/NextTime;
        // Vector3.Lerp clamps rate to 1, so the position settles on mNextPos until the step ends;
        // on the first step both points equal Target's position, so it waits NextTime before
        // moving.
        transform.position = Vector3.Lerp(mOldPos, mNextPos, rate);
        if(mElapsed < NextTime)
        {
            return;
        }
        mElapsed = 0;
        mOldPos = transform.position;
        Transform t = maTrans[mIndex];
        // A chain transform destroyed since Start ends the whole effect.
        if(t == null)
        {
            Destroy(gameObject);
            return;
        }
        if(mIndex > 0 && Random.value < SparkRate)
        {
            Instantiate(EffectSparkFlash, mOldPos, Random.rotation);
            // Truncates the float range: (3,5) gives 3 or 4, and 5 only at the exact maximum.
            int num = (int)Random.Range(SparkChipNumRange.x, SparkChipNumRange.y);
            for(int i = 0;i<num;++i)
            {
                EffectManager.Create("Effect/Boss/SparkGroundPurple", mOldPos, Random.rotation);
            }
        }
        mNextPos = t.position + Random.onUnitSphere * Random.Range(LengthRange.x,LengthRange.y);
        ++mIndex;

	}
}
