/*
 * Records the world position and time in each LateUpdate and drops points older than LifeTime, so
 * the list holds roughly the last LifeTime seconds of path. Reset restarts it from one point.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 時間で消える軌跡（通った位置を LifeTime 秒だけ覚える）
/// </summary>
public class TimeTrailRandererUV : MonoBehaviour
{
	public float LifeTime = 0.5f;

	struct Point
	{
		public Vector3 Pos;
		public float Time;
	}
	List<Point> mPoints = new List<Point>();

	/// 軌跡を消して、指定位置から始める
	public void Reset(Vector3 iPos)
	{
		mPoints.Clear();
		mPoints.Add(new Point { Pos = iPos, Time = Time.time });
	}

	void LateUpdate()
	{
		mPoints.Add(new Point { Pos = transform.position, Time = Time.time });
		// With LifeTime 0.5 at 60 fps, about 30 points remain.
		mPoints.RemoveAll(p => Time.time - p.Time > LifeTime);
	}
}
