using UnityEngine;

/// <summary>
/// Makes objects from prefabs (by Resources path) or from a script alone.
/// </summary>
public static class CreationHelper
{
	public static T Spawn<T>(string path, Vector3 position) where T : Component
	{
		GameObject spawned = Object.Instantiate(Resources.Load(path)) as GameObject;
		spawned.transform.position = position;
		return spawned.GetComponent<T>();
	}

	public static T SpawnLocal<T>(string path, Transform parent, Vector3 localPosition) where T : Component
	{
		GameObject spawned = Object.Instantiate(Resources.Load(path)) as GameObject;
		spawned.transform.parent = parent;
		spawned.transform.localPosition = localPosition;
		return spawned.GetComponent<T>();
	}

	// A new object named after the script, holding only that script.
	public static T SpawnScriptInstance<T>(Transform parent) where T : Component
	{
		GameObject spawned = new GameObject(typeof(T).Name);
		spawned.transform.parent = parent;
		return spawned.AddComponent<T>();
	}
}
