/*
 * Destroys its GameObject once accumulated frame time reaches LifeTime seconds; a LifeTime of zero
 * destroys on the first Update.
 */
using UnityEngine;

public class AutoDestructTimer : MonoBehaviour
{
	public float LifeTime = 1.0f;

	private float mElapsed = 0;

	void Start()
	{
	}
	
	void Update()
	{
		mElapsed += Time.deltaTime;
		if (mElapsed < LifeTime)
		{
			return;
		}
		
		Destroy(gameObject);
	}
}
