/*
 * Spawns each prefab Rate times per second, LaunchSet copies each time, at this object's pose with
 * optional random or prefab-based rotation and position. It can also send SetTarget to each copy,
 * passing either the Target Transform or its position.
 */
using Mathf = UnityEngine.Mathf;
using UnityEngine;
using System;

public class EffectTester : MonoBehaviour {

	public float	Rate = 1;

	public int		LaunchSet = 5;

	public GameObject[]		Prefabs = null;

	public float	PositionRange = 5;

	public bool		RotationRandom = false;

	public bool		PositionRandom = false;

	public bool		UsePrefabRot = false;

	public bool		AddPrefabPos = false;

	public Transform		Target;
	public bool				EnableTarget = false;
	public bool				TargetIsTransform = false;

	float		mTime = 0;

	void CreateGo( GameObject iGo, int iNum )
	{
		for( int i = 0; i < iNum; i++ )
		{
			Quaternion qRot = transform.rotation;
			Vector3 pos = transform.position;

			if( RotationRandom )
				qRot = UnityEngine.Random.rotation;
			if( PositionRandom )
				pos += UnityEngine.Random.insideUnitSphere * PositionRange;

			// The prefab's rotation overrides a random rotation.
			if( UsePrefabRot )
				qRot = iGo.transform.rotation;
			if( AddPrefabPos )
				pos += iGo.transform.position;

			GameObject go = (GameObject)GameObject.Instantiate( iGo, pos, qRot );

			if( EnableTarget )
			{
				if( TargetIsTransform )
				{
					go.SendMessage( "SetTarget", Target );
				}
				else
				{
					go.SendMessage( "SetTarget", Target.position );
				}
			}
		}
	}

	void Update () {
		if( Prefabs == null )
			return;
		if( Rate <= 0 )
			return;

		mTime += Time.deltaTime;
		// The fraction left over is carried forward. For example, Rate = 2 and mTime = 1.3 give
		// num = 2, leaving mTime at 0.3. Bursts are capped at 50 per frame.
		int num = Mathf.Min( 50, (int)( mTime * Rate ) );

		if( num <= 0 )
			return;

		mTime -= num * ( 1.0f/Rate );

		foreach( GameObject Prefab in Prefabs)
		{
			CreateGo( Prefab, num * LaunchSet );
		}
	}
}
