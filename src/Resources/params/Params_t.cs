/*
 * Serializable data holder pairing a float speed with a 2D offset.
 */
using System;
using UnityEngine;

[Serializable]
public class Params_t {
	
	public float			Speed;

	public Vector2			Offset;
}
