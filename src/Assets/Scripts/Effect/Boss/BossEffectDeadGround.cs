/*
 * Drives Scaling's start size and Range's uniform scale from Curve, evaluated at the seconds since
 * start; either system may be left unassigned.
 */
using UnityEngine;

public class BossEffectDeadGround : MonoBehaviour
{
    public AnimationCurve Curve;
    public ParticleSystem Scaling;
    public ParticleSystem Range;

    float mElapsed;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Curve is keyed in seconds, not a 0–1 rate, and this object never removes itself.
        mElapsed += Time.deltaTime;
        if(Scaling)
        {
            Scaling.startSize = Curve.Evaluate(mElapsed);
        }
        if (Range)
        {
            Range.transform.localScale = Vector3.one * Curve.Evaluate(mElapsed);
        }
	}
}
