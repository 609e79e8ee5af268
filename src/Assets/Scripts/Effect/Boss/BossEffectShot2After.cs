/*
 * Scales the particle system's emission rate by ScaleCurve over LifeTime, starting from the rate
 * it had at Start, then stops emission while leaving live particles in place.
 */
using UnityEngine;

public class BossEffectShot2After : MonoBehaviour
{
    public float LifeTime = 1.0f;

    public AnimationCurve ScaleCurve;

    float mElapsed;
    ParticleSystem mPs = null;
    float mPsRate;

    // Use this for initialization
    void Start()
    {
        mPs = GetComponent<ParticleSystem>();
        mPsRate = mPs.emissionRate;
        if(LifeTime <= 0)
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        mElapsed += Time.deltaTime;
        // The curve is read on 0–1: a base rate of 100 and a curve value of 0.25 give 25 per
        // second.
        float rate = mPsRate * ScaleCurve.Evaluate(mElapsed/LifeTime);
        mPs.emissionRate = rate;
        if(mElapsed < LifeTime)
        {
            return;
        }
        mPs.loop = false;
        mPs.enableEmission = false;

    }
}
