/*
 * Sets the material render queue of this object and its direct children to rQueue (default 4000)
 * at start.
 */
using UnityEngine;
public class RenderFrontThanNGUI : MonoBehaviour {
	[SerializeField] private int rQueue=4000;

	void Start() {
		renderer.material.renderQueue = rQueue;
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i) {
			t.GetChild(i).gameObject.renderer.material.renderQueue = rQueue;
		}
	}   
}
