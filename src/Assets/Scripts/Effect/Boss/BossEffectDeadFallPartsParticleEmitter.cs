/*
 * On Start, spawns COLS×COLS copies of Effect (144 by default) on a sphere of Radius around this
 * object, each facing away from the centre; the first Update removes the emitter.
 */
using UnityEngine;

public class BossEffectDeadFallPartsParticleEmitter : MonoBehaviour
{
    public GameObject Effect;
    public int COLS = 12;
    public float Radius = 2.0f;
	// Use this for initialization
	void Start ()
    {
        Vector3 vPos = transform.position;
        for (int i = 0; i < COLS * COLS; ++i)
        {
            Vector3 vRand = Random.onUnitSphere;
            Quaternion qRot = Quaternion.LookRotation(vRand);
            Vector3 vEmit = vPos + Radius * vRand;
            Instantiate(Effect, vEmit, qRot);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        Destroy(gameObject);
	}
}
