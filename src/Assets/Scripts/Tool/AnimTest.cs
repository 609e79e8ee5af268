/*
 * Editor and play-mode tool that shows every animation state on Target's Animation as a button
 * with the clip name and current time. Clicking a button cross-fades to that clip over 0.2
 * seconds, stopping the others.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimTest : MonoBehaviour
{
	public Transform Target = null;
	public Rect ButtonRect = new Rect(16, 16, 200, 20);
	public float ButtonOffsetY = 20f;
	
	private Animation mAnim;

	void Start()
	{
		if (Target == null)
		{
			return;
		}

		// The Animation is read only in Start, so changing Target later has no effect.
		mAnim = Target.animation;
	}
	
	void Update()
	{
	}

	void OnGUI()
	{
		if (mAnim == null)
		{
			return;
		}

		Rect r = ButtonRect;
		foreach (AnimationState state in mAnim)
		{
			if (GUI.Button(r, string.Format("{0} / {1}", state.clip.name, state.time)))
			{
				mAnim.CrossFade(state.clip.name, 0.2f, PlayMode.StopAll);
			}

			r.y += ButtonOffsetY;
		}
	}
}
