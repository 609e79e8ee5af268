/*
 * Slides forward from its start point by ForwardRange times ForwardCurve over LifeTime, randomly
 * dropping upward-facing Effect copies along the way, then removes itself.
 */
using UnityEngine;

public class BossEffectFragmentUpperEmitter : MonoBehaviour
{
    public GameObject Effect = null;
    public AnimationCurve ForwardCurve;
    public float ForwardRange;
    public float EmitRate;
    public float LifeTime;

    Vector3 mStartPos;
    float mElapsed;
	// Use this for initialization
	void Start () {

        mStartPos = transform.position;
        // A non-positive lifetime would make the curve time in Update divide by zero or run
        // negative.
        if(LifeTime <= 0)
        {
            Destroy(gameObject);
        }
	}
	
	// Update is called once per frame
	void Update () {

        mElapsed += Time.deltaTime;

        if(Random.value < EmitRate)
        {
            Instantiate(Effect, transform.position, Quaternion.LookRotation(Vector3.up));
        }

        // Position is rebuilt from the start point each frame, so the curve gives the total
        // offset: 0.5 at mid-life with ForwardRange 10 puts the object 5 units ahead.
        Vector3 vPos = mStartPos;
        Vector3 vForwardVel = transform.forward * ForwardRange * ForwardCurve.Evaluate(mElapsed / LifeTime);
        vPos += vForwardVel;
        transform.position = vPos;

        if(mElapsed < LifeTime)
        {
            return;
        }

        Destroy(gameObject);
	}
}
