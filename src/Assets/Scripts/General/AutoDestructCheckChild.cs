/*
 * Destroys its GameObject on any Update where it has no child transforms.
 */
using UnityEngine;

public class AutoDestructCheckChild : MonoBehaviour
{
	void Update()
	{
		if (gameObject.transform.childCount > 0)
		{
			return;
		}
		
		Destroy(gameObject);
	}
}
