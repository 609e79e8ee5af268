using UnityEngine;

public class BossEffectEntryShadow : MonoBehaviour
{
    public Projector Proj = null;
    public float ScaleRate = 1;

    float mElapsed;
	// Use this for initialization
	void Start () {
        mElapsed = 0;
	}
	
	// Update is called once per frame
	void Update () {

        if(Proj == null)
        {
            return;
        }
        mElapsed += Time.deltaTime;
        // FieldOfView grows without limit at ScaleRate degrees per second. Time does not advance
        // while Proj is null.
        Proj.fieldOfView = mElapsed * ScaleRate;
	
	}
}
