using UnityEngine;

/// <summary>
/// Keeps the cloud copy of the player's save: uploads it when the app pauses or quits, and on the
/// first session of a new install adopts a cloud save found there.
/// </summary>
public class CloudDataManager : MonoBehaviour
{
	const string cloudKey = "CloudSave";

	public static void Create()
	{
		CreationHelper.SpawnScriptInstance<CloudDataManager>(PersistentAnchor.Get());
	}

	void Awake()
	{
		if (SessionInfo.Session == 1)
			Global.LoadCloudSave(CloudStorage.Load(cloudKey));
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
			Upload();
	}

	void OnApplicationQuit()
	{
		Upload();
	}

	private void Upload()
	{
		CloudStorage.Save(cloudKey, Global.GetCloudSave());
	}
}
