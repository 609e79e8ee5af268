// The Player (stand-in for Unity's player): helpers that build scene objects and prefabs in code,
// in place of the scene and prefab files that are not in the project.
using UnityEngine;

namespace Player
{
	static class Build
	{
		/// <summary>A new object; under a parent it keeps the given local position.</summary>
		public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

		/// <summary>Nested children along a path of names ("Armature/base/hips"); returns the last one.</summary>
		public static Transform Path(Transform root, string path)
		{
			Transform t = root;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.Find(part);
				t = next != null ? next : Obj(part, t).transform;
			}
			return t;
		}

		/// <summary>A legacy Animation holding blank clips of the given names and lengths (name, seconds, name, seconds, ...).</summary>
		public static Animation Anim(GameObject go, params object[] clips)
		{
			var anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
			anim.playAutomatically = false;
			for (int i = 0; i < clips.Length; i += 2)
				anim.AddClip(new AnimationClip((string)clips[i], System.Convert.ToSingle(clips[i + 1])), (string)clips[i]);
			return anim;
		}

		public static UILabel Label(Transform parent, string name, string text, float x = 0, float y = 0)
		{
			var label = Add<UILabel>(Obj(name, parent, x, y));
			label.text = text;
			return label;
		}

		/// <summary>A prefab: built with asset mode on, so it gets no life cycle until instantiated.</summary>
		public static GameObject Prefab(string name, System.Action<GameObject> fill)
		{
			return Engine.Asset(() => { var go = new GameObject(name); fill(go); return go; });
		}
	}
}
