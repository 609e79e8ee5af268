/*
 * Gives points on a spiral around a transform: as progress iT goes from 0 to 1 the point rises to
 * TopHeight, the radius lerps across RadiusRange and the angle wraps CycleNum times. GetLook
 * returns an offset of LookHeight along this object's up.
 */
using UnityEngine;

public class TornadoCalculator : MonoBehaviour {
	public float LookHeight;
	public Vector2 RandomRange;
	public Vector2 RadiusRange;				//	わたぼこりの半径。
	public float TopHeight;					//	わたぼこりのてっぺではこの高さ。
	public Vector2 HeightRange;				//	y=0~1での高さ変化。
	public float CycleNum;					//	足元から天辺まで動いた場合、何周するか。

	public Vector3 Get( Transform iTrans, float iT ) {
		var deltaT = iT * CycleNum;
		var timeOfCycle = deltaT - (int)deltaT;

		var p = iTrans.position;
		var r = Mathf.Lerp( RadiusRange.x, RadiusRange.y, iT );
		var sideOffset = r * Mathf.Sin( timeOfCycle * Mathf.PI * 2 );
		var height = iT * TopHeight;
		var forwardOffset = r * Mathf.Cos( timeOfCycle * Mathf.PI * 2 );
		var newPos = p
			+ height * iTrans.up
			+ forwardOffset * iTrans.forward
			+ sideOffset * iTrans.right;
		return newPos;
	}

	public Vector3 GetLook() {
		return LookHeight * transform.up;
	}
}
