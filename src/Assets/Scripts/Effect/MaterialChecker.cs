using UnityEngine;

public class MaterialChecker : MonoBehaviour {

    public float RotateSpeed = 20.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Spins around its own up axis at RotateSpeed degrees per second.
        transform.Rotate(Vector3.up, Time.deltaTime * RotateSpeed);
	
	}
}
