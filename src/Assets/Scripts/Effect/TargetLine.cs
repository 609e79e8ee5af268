/*
 * Aims and stretches this mesh from its own position toward a target point, and hides or shows it
 * by toggling the renderer; hiding also resets the UV scroller.
 */
using UnityEngine;

public class TargetLine : MonoBehaviour
{
    private MeshRenderer m_renderer = null;
    private GameObject m_effect = null;

    private EffectUVScroller m_Scroller = null;

	// Use this for initialization
	void Start () {

        m_renderer = GetComponent<MeshRenderer>();
        m_Scroller = GetComponent<EffectUVScroller>();

        Hide();
	}

    public void Hide()
    {
        if(m_renderer == null)
        {
            return;
        }
        m_Scroller.Reset();
        m_renderer.enabled = false;
    }
    public void Show()
    {
        if(m_renderer == null)
        {
            return;
        }
        m_renderer.enabled = true;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    public void SetTarget(Vector3 iTargetPos)
    {
        Vector3 vDirec = iTargetPos - transform.position;
        
        transform.LookAt(iTargetPos);

        // Keeps the yaw and roll from LookAt but forces the x angle to 90 degrees.
        Vector3 vRotEuler = transform.localRotation.eulerAngles;
        vRotEuler.x = 90;
        transform.localRotation = Quaternion.Euler(vRotEuler);

        Vector3 vScale = transform.localScale;
        // Half the distance: a target 10 units away sets the y scale to 5.
        vScale.y = vDirec.magnitude * 0.5f;

        transform.localScale = vScale;
    }
}
