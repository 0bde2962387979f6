using UnityEngine;

/// <summary>
/// One root object kept across scene loads; services parent themselves to it.
/// </summary>
public static class PersistentAnchor
{
	private static Transform anchor;

	public static Transform Get()
	{
		if (anchor == null)
		{
			GameObject root = new GameObject("PersistentAnchor");
			Object.DontDestroyOnLoad(root);
			anchor = root.transform;
		}
		return anchor;
	}
}
