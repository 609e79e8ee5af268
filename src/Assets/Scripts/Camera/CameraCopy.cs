using UnityEngine;

/// <summary>
/// ターゲットカメラの情報をコピー
/// </summary>
public class CameraCopy : MonoBehaviour {
	/// <summary>
	/// ターゲット
	/// </summary>
	public Camera Target;

	// Update is called once per frame
	void Update () {
		if(Target == null) {
			return;
		}

		Camera myCamera = GetComponent<Camera>();

		// カメラ情報をコピー
		myCamera.orthographic = Target.orthographic;

		myCamera.projectionMatrix = Target.projectionMatrix;
		myCamera.fieldOfView = Target.fieldOfView;
		// Local values are copied, so the cameras line up only when both share the same parent.
		myCamera.transform.localPosition = Target.transform.localPosition;
		myCamera.transform.localRotation = Target.transform.localRotation;
		myCamera.transform.localScale = Target.transform.localScale;
	}
}
