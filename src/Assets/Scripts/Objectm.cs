using UnityEngine;

// Object helpers.
public static class Objectm
{
	// The descendant at any depth (inactive ones too) named nam; null if none.
	public static GameObject GetChildFromAll(GameObject root, string nam)
	{
		Transform parent = root.transform;
		for (int i = 0; i < parent.childCount; i++) {
			GameObject child = parent.GetChild(i).gameObject;
			if (child.name == nam) return child;
			GameObject found = GetChildFromAll(child, nam);
			if (found != null) return found;
		}
		return null;
	}
	public static GameObject GetChildFromAll(Component cmp, string nam)
	{
		return GetChildFromAll(cmp.gameObject, nam);
	}
}
