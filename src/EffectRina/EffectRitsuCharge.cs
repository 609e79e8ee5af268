/*
 * A charge particle that pops PopEffect on the ground and then runs through timed phases. It rises
 * to a random height over FlowTime with a quadratic ease-out, holds for StopTime, then speeds up
 * toward mTargetPos over MoveTime with a cubic ease-in. After that it stops emitting and waits
 * Particle.startLifetime before destroying itself. Particle size lerps from EffectStartSize to a
 * random mFlowSize during the rise. SetTarget is private, so the target can only be set by
 * message. If it is never set, the target is the world origin.
 */
using UnityEngine;

public class EffectRitsuCharge : MonoBehaviour {
	public float FlowTime;
	public float StopTime;
	public float MoveTime;
	
	public float EffectStartSize;
	public Vector2 TargetSizeRange = new Vector2(1f, 1.5f);
	
	public GameObject PopEffect;
	public Vector2 TargetYRange = new Vector2(1f, 1.5f);
	
	public float GroundY = 0.001f;
	
	public ParticleSystem Particle;
	
	
	
	private float mElapsedTime;
	
	private float mFlowSize;
	
	private Vector3 mStartPos;
	private Vector3 mFlowPos;
	private Vector3 mTargetPos;
	
	// Use this for initialization
	void Start () {
		mElapsedTime = 0;
		mFlowSize = Random.Range(TargetSizeRange.x, TargetSizeRange.y);
		
		mStartPos = transform.position;
		mFlowPos = mStartPos;
		mFlowPos.y += Random.Range(TargetYRange.x, TargetYRange.y);
	}
	
	void SetTarget(Vector3 iTarget) {
		mTargetPos = iTarget;
	}
	
	// Update is called once per frame
	void Update () {
		// Elapsed time is zero only before the first increment, so the pop happens once.
		if(mElapsedTime == 0) {
			// 最初にポップなエフェクト
			Vector3 pos = transform.position;
			pos.y = GroundY;
			Object.Instantiate(PopEffect, pos, Quaternion.identity);
		}
		
		mElapsedTime += Time.deltaTime;
		
		// Clamped, so the size stays at mFlowSize after the rise.
		float rate = Mathf.Min(mElapsedTime / FlowTime, 1f);
		
		// フローサイズの変化
		float size = Mathf.Lerp(EffectStartSize, mFlowSize, rate);
		Particle.startSize = size;
		
		if(mElapsedTime < FlowTime) {
			// 初期フロー
			rate = Mathf.Min(mElapsedTime / FlowTime, 1f);
			// Ease-out quadratic: rate 0.5 becomes 0.75.
			rate = 1f-(1f-rate)*(1f-rate);
			Vector3 pos = Vector3.Lerp(mStartPos, mFlowPos, rate);
			transform.position = pos;
		} else if(mElapsedTime < FlowTime + StopTime) {
			// 停止
		} else if(mElapsedTime < FlowTime + StopTime + MoveTime) {
			// 移動
			rate = Mathf.Min((mElapsedTime - (FlowTime + StopTime)) / MoveTime, 1f);
			// Ease-in cubic: rate 0.5 becomes 0.125, so the particle leaves slowly and arrives
			// fast.
			rate = rate*rate*rate;
			Vector3 pos = Vector3.Lerp(mFlowPos, mTargetPos, rate);
			transform.position = pos;
		} else if(mElapsedTime < FlowTime + StopTime + MoveTime + Particle.startLifetime) {
			// エフェクト寿命終了待ち
			// パーティクルのエミット禁止
			Particle.emissionRate = 0f;
		} else {
			Destroy(gameObject);
		}
	}
}
