/*
 * On Start, spawns Effect and the boss beam shock resource at this object's position, then removes
 * itself once LifeTime seconds have passed.
 */
using UnityEngine;

public class BossEffectDeadFallParts : MonoBehaviour
{
    public GameObject Effect = null;
    float mElapsed;
    public float LifeTime = 3;
    BoxCollider mBox = null;
	// Use this for initialization
	void Start ()
    {
        mBox = GetComponent<BoxCollider>();
        Instantiate(Effect, transform.position, Quaternion.identity);
        EffectManager.Create("Effect/Boss/ShotExecBossBeamShock", transform.position, transform.rotation);
	}
	
	// Update is called once per frame
	void Update ()
    {
        mElapsed += Time.deltaTime;
        if(mElapsed < LifeTime)
        {
            return;
        }
        Destroy(gameObject);
	}
}
