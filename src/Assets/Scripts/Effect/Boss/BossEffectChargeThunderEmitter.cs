/*
 * Every random interval drawn from EmitCycleRange, spawns EmitNum copies of Effect at the origin
 * and points the thunder component inside each one at Target, ending at the descendant named
 * EyeMove.
 */
using UnityEngine;

public class BossEffectChargeThunderEmitter : MonoBehaviour {
    public int EmitNum = 2;
    public GameObject Effect = null;
    public Transform Target = null;
    public Vector2 EmitCycleRange;
    float mNextCycle;
    float mElapsed;

	// Use this for initialization
	void Start () {
        mNextCycle = Random.Range(EmitCycleRange.x, EmitCycleRange.y);
	}
	
	// Update is called once per frame
	void Update () {

        mElapsed += Time.deltaTime;
        if (mElapsed < mNextCycle)
        {
            return;
        }
        mElapsed = 0;
        mNextCycle = Random.Range(EmitCycleRange.x, EmitCycleRange.y);
        for (int i = 0; i < EmitNum; ++i)
        {
            GameObject go = (GameObject)Instantiate(Effect, Vector3.zero, Quaternion.identity);
            // The new copy's Start has not run yet, so Target and EndName set here are in place
            // when it builds its chain.
            BossEffectChargeThunder thunder = go.GetComponentInChildren<BossEffectChargeThunder>();
            thunder.Target = Target;
            thunder.EndName = "EyeMove";
        }
	}
}
