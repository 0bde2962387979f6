/*
 * Shows one achievement as a list row, spawned from its prefab and bound to the achievement it
 * reads. Create binds the achievement before the first Refresh, and a later Refresh redraws from
 * the achievement's live progress.
 */
using UnityEngine;

/// <summary>
/// One row of the achievements list: name, progress and a mark once done.
/// </summary>
public class AchievementDisplay : MonoBehaviour
{
	private const string prefabPath = "Prefabs/AchievementDisplay";

	public TextMesh nameDisplay;
	public TextMesh progressDisplay;
	public GameObject doneMark;
	public float height = 1f;

	private Achievement achievement;

	public static AchievementDisplay Create(Achievement achievement)
	{
		// The achievement is assigned before Refresh because Refresh reads it and would throw on
		// null.
		AchievementDisplay display = CreationHelper.Spawn<AchievementDisplay>(prefabPath, default(Vector3));
		display.achievement = achievement;
		display.Refresh();
		return display;
	}

	public float GetHeight()
	{
		return height;
	}

	public void Refresh()
	{
		nameDisplay.text = achievement.displayName;
		// Progress is capped at the target, so 7 trophies toward a target of 5 shows "5/5".
		progressDisplay.text = Mathf.Min(achievement.progress, achievement.target) + "/" + achievement.target;
		doneMark.SetActive(achievement.IsCompleted);
	}
}
