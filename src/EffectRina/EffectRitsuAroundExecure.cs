/*
 * An expanding, fading ring that spawns Effect copies around itself from Num emitters spaced
 * evenly by angle. Each emitter fires when its random wait runs out, at a distance that grows from
 * EmitRange.x to EmitRange.y over LifeTime, and passes TargetPos to the spawn with
 * SendMessage("SetTarget"). SetTarget therefore has to come before the first spawn for the spawns
 * to get the right target. Over the same time the tint fades to clear and the scale eases out
 * toward EndScale.
 */
using UnityEngine;

public class EffectRitsuAroundExecure : MonoBehaviour {

	public GameObject Effect;
	public Vector3 TargetPos;
	
	public float EndScale = 1.5f;
	public Vector2 EmitRange = new Vector2(0.5f, 1.5f);
	public Vector2 DegreeRate = new Vector2(90f, 180f);
	public Vector2 EmitRate = new Vector2(0.15f, 0.3f);
	
	public int Num = 2;
	
	public float LifeTime = 1.5f;
	
	
	private Material mMat;
	
	private Color mColorOrg;
	private Vector3 mScaleOrg;
	private Vector3 mEndScale;
	
	private float mElapsed;
	
	
	
	private Emitter[] maEmitters;
	class Emitter {
		public float degree;
		public float emit_wait;
		
		public Emitter() {
			degree = 0;
			emit_wait = 0;
		}
	}
	
	// Use this for initialization
	void Start () {
		mMat = GetComponentInChildren<Renderer>().material;
		mColorOrg = mMat.GetColor("_TintColor");
		mScaleOrg = transform.localScale;
		mEndScale = mScaleOrg*EndScale;
		
		maEmitters = new Emitter[Num];
		for(int i = 0; i < maEmitters.Length; ++i) {
			maEmitters[i] = new Emitter();
			// The angle goes straight into Cos and Sin, so it is in radians; Num 2 gives 0 and π.
			maEmitters[i].degree = (Mathf.PI*2f/Num) * i;
			maEmitters[i].emit_wait = Random.Range(EmitRate.x, EmitRate.y);
		}
	}
	
	public void SetTarget(Vector3 iTarget) {
		TargetPos = iTarget;
	}
	
	// Update is called once per frame
	void Update () {
		float dt = Time.deltaTime;

		// エフェクト更新
		mElapsed += dt;
		float t = Mathf.Min(mElapsed/LifeTime, 1f);
		
		foreach(Emitter e in maEmitters) {
			e.emit_wait -= dt;
			if(e.emit_wait < 0f) {
				Vector3 dir = new Vector3(Mathf.Cos(e.degree), 0f, Mathf.Sin(e.degree));
				
				float length = Mathf.Lerp(EmitRange.x, EmitRange.y, t);
				Vector3 pos = transform.position + dir * length;
				GameObject obj = (GameObject)Object.Instantiate(Effect, pos, Quaternion.identity);
				// SendMessage reaches any component on the spawn with a SetTarget method,
				// including a private one.
				obj.SendMessage("SetTarget", TargetPos);
				
				e.degree += Random.Range(DegreeRate.x, DegreeRate.y);
				// Adding to the wait keeps the overshoot, so timing doesn't drift, and each
				// emitter fires at most once per frame.
				e.emit_wait += Random.Range(EmitRate.x, EmitRate.y);
			}
		}
		
		Color dest_color = Color.Lerp(mColorOrg, Color.clear, t);
		mMat.SetColor("_TintColor", dest_color);
		
		// Ease-out cubic: t 0.5 gives 0.875, so most of the growth happens early.
		float s_t = 1f-(1f-t)*(1f-t)*(1f-t);
		transform.localScale = Vector3.Lerp(mScaleOrg, mEndScale, s_t);
		
		if(mElapsed >= LifeTime) {
			Destroy(gameObject);
		}
	}
}
