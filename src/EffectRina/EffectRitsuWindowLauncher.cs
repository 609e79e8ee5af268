/*
 * On Start, turns TargetRect from screen fractions into pixels and spawns four copies of Object at
 * its own position. It gives each copy one corner of that rect, at depth Z, as its screen target,
 * along with Velocity, GoalTime and WaitTime, and then destroys itself. The gizmo uses the main
 * camera to draw the rect at depth Z and a sphere at the screen origin.
 */
using UnityEngine;

public class EffectRitsuWindowLauncher : MonoBehaviour {
	
	public float Z = 10f;
	
	public GameObject Object;
	
	public Rect TargetRect;
	
	public float Velocity;
	
	public float GoalTime;
	
	public float WaitTime;
	
	
	private Rect mRect;
	
	// Use this for initialization
	void Start () {
		// Example: on a 1920x1080 screen, TargetRect (0.25,0.25,0.5,0.5) becomes
		// (480,270,960,540).
		mRect = new Rect(Screen.width * TargetRect.x, Screen.height * TargetRect.y, Screen.width * TargetRect.width, Screen.height * TargetRect.height);
		
		Vector3 pos = transform.position;
		
		for(int i = 0; i < 4; ++i) {
			// The Vector2 becomes a Vector3 with z 0, and Set then overwrites every component.
			Vector3 scr_pos = new Vector2();
			switch(i) {
			case 0:
				scr_pos.Set(mRect.x, mRect.y, Z);
				break;
			case 1:
				scr_pos.Set(mRect.x + mRect.width, mRect.y, Z);
				break;
			case 2:
				scr_pos.Set(mRect.x, mRect.y + mRect.height	, Z);
				break;
			case 3:
				scr_pos.Set(mRect.x + mRect.width, mRect.y + mRect.height, Z);
				break;
			}
			
			// UnityEngine.Object is written out because the field named Object hides the type
			// inside this class.
			GameObject obj = (GameObject)UnityEngine.Object.Instantiate(Object, pos, Quaternion.identity);
			
			EffectRitsuWindowParticle p = obj.GetComponent<EffectRitsuWindowParticle>();
			p.SetTarget(scr_pos);
			p.SetVelocity(Velocity);
			p.SetGoalTime(GoalTime);
			p.SetWaitTime(WaitTime);
		}
		
		Destroy(gameObject);
	}
	
	void OnDrawGizmos() {
		Camera cam = Camera.main;
		Vector3 sp = cam.ScreenToWorldPoint(new Vector3(0, 0, Z));
		// mRect is only filled in Start, so before that the box collapses onto the screen origin.
		Vector3 tlp = cam.ScreenToWorldPoint(new Vector3(mRect.x, mRect.y, Z));
		Vector3 brp = cam.ScreenToWorldPoint(new Vector3(mRect.x + mRect.width, mRect.y + mRect.height, Z));
		
		Vector3 center = 0.5f*(tlp+brp);
		Vector3 size = tlp - brp;
		size.z = 1.0f;
		
		Gizmos.DrawWireCube(center, size);
		
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(sp, 0.5f);
	}
}
