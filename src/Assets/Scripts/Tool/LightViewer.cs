/*
 * Lets a mouse click pick a Target, keeps this object and its child camera on that target with a
 * set offset and viewport, and labels the target with its shader name. Update applies the public
 * camera fields to the camera. When SyncCameraParams is set, OnDrawGizmos copies the camera's own
 * values back into those fields, so edits made on the camera itself are kept.
 */
using UnityEngine;

public class LightViewer : MonoBehaviour
{
    public Transform Target;
    Camera mCamera;

    public bool EnableCamera = true;

    public bool SyncCameraParams = true;

    public bool VisibleShaderName = true;

    public Vector3 CameraOffset = new Vector3(0,1.6f,-1.5f);

    public Vector2 CameraViewXY = new Vector2(0.5f, 0.5f);
    public Vector2 CameraViewWH = new Vector2(0.5f, 0.5f);
    

	// Use this for initialization
	void Start () {

        mCamera = GetComponentInChildren<Camera>();
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(Input.GetMouseButtonDown(0))
        {
            Vector3 vPos = Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(vPos);
            RaycastHit hit;

            // Only hits within 100 units change Target; a miss keeps the previous one, which is
            // still handed to MouseOrbit below.
            if(Physics.Raycast(ray, out hit, 100.0f))
            {
                Target = hit.transform;
            }

            MouseOrbit mo = Camera.main.GetComponent<MouseOrbit>();
            if (mo != null)
            {
                mo.target = Target;
            }
        }

        if (mCamera != null)
        {
            mCamera.enabled = EnableCamera;
            mCamera.transform.localPosition = CameraOffset;
            mCamera.rect = new Rect(CameraViewXY.x, CameraViewXY.y, CameraViewWH.x, CameraViewWH.y);
        }

        if (Target != null)
        {
            // The target's world position goes into localPosition, which matches world placement
            // only when this object has no parent.
            transform.localPosition = Target.position;
        }


	}
    void OnDrawGizmos()
    {
        if(!SyncCameraParams)
        {
            return;
        }
        if (Target != null)
        {
            transform.localPosition = Target.position;
        }

        if (mCamera == null)
        {
            mCamera = GetComponentInChildren<Camera>();
        }
        // Works in the reverse direction from Update: the camera's current values overwrite the
        // fields.
        CameraOffset = mCamera.transform.localPosition;
        Rect rTemp = mCamera.rect;
        CameraViewXY.Set(rTemp.x, rTemp.y);
        CameraViewWH.Set(rTemp.width, rTemp.height);
        

    }

    void OnGUI()
    {
        if (!VisibleShaderName)
        {
            return;
        }
        if (Target == null)
        {
            return;
        }
        if(mCamera == null)
        {
            return;
        }

        string sShaderName = string.Empty;

        if(Target.renderer != null)
        {
            sShaderName = Target.renderer.material.shader.name;
        }

        // Subtracting down moves the point up, to 0.5 units above the target's origin.
        Vector3 vBasePos = Target.position - Vector3.down * 0.5f;

        Vector3 vScrPos = mCamera.WorldToScreenPoint(vBasePos);

        GUIStyle style = new GUIStyle();
        style.alignment = TextAnchor.MiddleCenter;
        style.fontSize = 20;
        style.fontStyle = FontStyle.Italic;
        style.normal.textColor = new Color(1, 1, 1);
        // A 300-pixel-wide box centred on the projected x.
        GUI.Label(new Rect(vScrPos.x -150, vScrPos.y, 300, 20), sShaderName,style);

    }
}
