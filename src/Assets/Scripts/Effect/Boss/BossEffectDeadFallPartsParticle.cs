/*
 * Fades the material's _TintColor alpha along the Alpha curve over a 1.5 second life while sliding
 * forward at a speed that shrinks each frame, then removes itself.
 */
using UnityEngine;

public class BossEffectDeadFallPartsParticle : MonoBehaviour
{
    public AnimationCurve Alpha;
    public float Speed;
    public float FractionRate;

    /// <summary>
    /// Private and not serialized, so the life is always 1.5 s and Alpha is read over a 0–1 rate.
    /// </summary>
    float LifeTime = 1.5f;

    float mElapsed;
    Transform mTrans = null;
    Material mMaterial = null;
    float mSpeed;
	// Use this for initialization
	void Start () {
        mSpeed = Speed;
        mTrans = transform;
        mMaterial = renderer.material;
	}
	
	// Update is called once per frame
	void Update ()
    {
        mElapsed += Time.deltaTime;
        float rate = mElapsed / LifeTime;
        float alpha = Alpha.Evaluate(rate);
        Color col = mMaterial.GetColor("_TintColor");
        col.a = alpha;
        mMaterial.SetColor("_TintColor", col);

        // 摩擦計算
        mSpeed *= FractionRate;
        // Speed shrinks by FractionRate once per frame, so the decay depends on frame rate: 0.9
        // leaves about 35% of the speed after ten frames.
        Vector3 vPos = mTrans.position;
        vPos += Time.deltaTime * mSpeed * mTrans.forward;
        mTrans.position = vPos;

        if(mElapsed < LifeTime)
        {
            return;
        }
        Destroy(gameObject);
	}
}
