/*
 * Copies Target's world position onto this object in LateUpdate, after Update-phase moves.
 */
using UnityEngine;

public class PositionTracer : MonoBehaviour
{
    public Transform Target;
	
	void LateUpdate () {

        if(Target == null)
        {
            return;
        }
        transform.position = Target.transform.position;
	}
}
