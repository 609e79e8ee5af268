/*
 * A heal circle that blinks CircleMesh for the first 2 seconds and shifts its particle start color
 * toward EndColor over LifeTime. From EmitTime it spawns EmitBurst once, then spawns EmitObject
 * copies at a random yaw after each random EmitRate wait. Each copy gets a color from the
 * particle's current color. EmitDead spawns once at DeadCallTime, and the object is destroyed at
 * LifeTime.
 */
using UnityEngine;

public class EffectRitsuLastHealCircle : MonoBehaviour {

	public GameObject EmitObject;
	public GameObject EmitDead;
	public GameObject EmitBurst;
	
	public Vector2 EmitRate = new Vector2(0.025f, 0.05f);
	
	public Color EndColor;
	
	public float EmitTime = 2f;
	public float DeadCallTime = 4f;
	
	public float LifeTime = 5f;
	
	
	public MeshRenderer CircleMesh;
	
	private Color mColorOrg;
	
	
	private float mElapsed;
	private float mEmitWait;
	
	private bool mEmitDeadEmitted = false;
	private bool mEmitBurstEmitted = false;
	private ParticleSystem mParticle;
	
	// Use this for initialization
	void Start () {
		mParticle = GetComponentInChildren<ParticleSystem>();
		mColorOrg = mParticle.startColor;
		mEmitWait = 0f;
		mEmitDeadEmitted = false;
		mEmitBurstEmitted = false;
	}
	
	// Update is called once per frame
	void Update () {
		float dt = Time.deltaTime;
		
		// エフェクト更新
		mElapsed += dt;
		float t = Mathf.Min(mElapsed/LifeTime, 1f);
		
		Color dest_color = Color.Lerp(mColorOrg, EndColor, t);
		mParticle.startColor = dest_color;
		
		if(mElapsed < 2f) {
			// Toggles every frame, so the blink rate follows the frame rate.
			CircleMesh.enabled = !CircleMesh.enabled;
		} else {
			CircleMesh.enabled = false;
		}
		
		if(mElapsed >= EmitTime) {
			if(!mEmitBurstEmitted) {
				Object.Instantiate(EmitBurst, CircleMesh.transform.position, EmitBurst.transform.rotation);
				mEmitBurstEmitted = true;
			}
			
			mEmitWait -= dt;
			if(mEmitWait < 0f) {
				// mEmitWait starts at 0, so the first shot comes on the first frame past EmitTime,
				// and each frame spawns at most one.
				mEmitWait += Random.Range(EmitRate.x, EmitRate.y);
				Quaternion rot = Quaternion.Euler(0, Random.Range(0f, 360f), 0);
				GameObject obj = (GameObject)Object.Instantiate(EmitObject, transform.position, rot);
				// The spawned prefab must carry EffectHealShot. SetColor runs before that shot's
				// Start, which then applies the color.
				EffectHealShot s = obj.GetComponent<EffectHealShot>();
				Color c = mParticle.startColor;
				// The alpha is raised by 25 percent before SetColor blends it again with the
				// shot's own color.
				c.a *= 1.25f;
				s.SetColor(c);
			}
		}
		
		if(mElapsed >= DeadCallTime && !mEmitDeadEmitted) {
			Object.Instantiate(EmitDead, transform.position, EmitDead.transform.rotation);
			mEmitDeadEmitted = true;
		}
		
		if(mElapsed >= LifeTime) {
			Destroy(gameObject);
		}
	}
}
