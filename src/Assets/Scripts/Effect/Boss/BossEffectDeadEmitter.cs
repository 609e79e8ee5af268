/*
 * Each frame, with chance SparkRate, spawns SparkEffect at a random point around this object with
 * a random rotation.
 */
using UnityEngine;

public class BossEffectDeadEmitter : MonoBehaviour
{
    public Vector2 SparkRadiusRange;
    public float SparkRate;
    public GameObject SparkEffect = null;
	// Use this for initialization
	void Start ()
    {
	
	}
    public void EmitOne()
    {
        Vector3 vCenter = transform.position;
        // A point inside the unit sphere is scaled by a length from SparkRadiusRange, so the
        // distance can fall below SparkRadiusRange.x.
        Vector3 vRand = Random.insideUnitSphere * Random.Range(SparkRadiusRange.x, SparkRadiusRange.y);

        Instantiate(SparkEffect, vCenter + vRand, Random.rotation);
    }
	// Update is called once per frame
	void Update () {

        // The chance is per frame: 0.1 at 60 fps gives about six sparks per second.
        if(Random.value <= SparkRate)
        {
            EmitOne();
        }
	
	}
}
