/*
 * Depth-first searches over a Transform's descendants by name. One returns the first match, and
 * the other destroys every match without descending into it.
 */
using UnityEngine;

/// <summary>
/// Transform の便利関数
/// </summary>
public static class Tut
{
	/// 子孫から名前で探す
	public static Transform FindRecursive(Transform iRoot, string iName)
	{
		foreach (Transform child in iRoot)
		{
			if (child.name == iName) return child;
			// A child's subtree is searched before its later siblings, so a deep match under an
			// earlier child wins.
			Transform found = FindRecursive(child, iName);
			if (found != null) return found;
		}
		return null;
	}

	/// 子孫から名前の一致するものを全て削除
	public static void DestroyRecursive(Transform iRoot, string iName)
	{
		foreach (Transform child in iRoot)
		{
			if (child.name == iName)
			{
				Object.Destroy(child.gameObject);
				continue;
			}
			DestroyRecursive(child, iName);
		}
	}
}
