using System.Linq;

/// <summary>
/// One game mode of a chapter and its maps. Locked modes open on reaching levelToUnlock and the
/// previous mode's completion, or earlier for costToUnlock. A UnityEngine.Object so that callers
/// can test it as a bool.
/// </summary>
public class GameModeData : UnityEngine.Object
{
	public GameMode mode;
	public ChapterData parent;
	public MapData[] maps;

	public bool isUnlocked;
	/// <summary>Unlocked but not opened yet: the display plays the unlock animation.</summary>
	public bool isNew;
	public int levelToUnlock;
	public int previousCompletionToUnlock;
	public Price costToUnlock;
	/// <summary>Completed goal steps of all maps in percent; set by ChapterData.Refresh.</summary>
	public int percentComplete;

	public int MapCount
	{
		get { return maps.Length; }
	}

	public string GetDisplayName()
	{
		return mode.ToString();
	}

	public void Unlock()
	{
		isUnlocked = true;
		isNew = true;
		parent.manager.Save();
	}

	public void SetNotNew()
	{
		if (isNew)
		{
			isNew = false;
			parent.manager.Save();
		}
	}

	/// <summary>
	/// The last unlocked map; null when none is.
	/// </summary>
	public MapData GetLastUnlockedMap()
	{
		return maps.LastOrDefault(map => map.isUnlocked);
	}
}
