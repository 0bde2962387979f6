/*
 * Shows one goal step's gold, VIP and experience rewards, a green or red light for whether the
 * step is done, and its trophy icon. Create spawns the prefab, stores the step and draws it at
 * once. Refresh redraws from that same step object.
 */
using UnityEngine;

public class MapRewardDisplay : MonoBehaviour
{
	protected const string prefabPath = "Prefabs/MapRewardDisplay";
	Goal.GoalStep step;

	public SpriteRenderer statusIcon;
	public SpriteRenderer icon;

	public TextMesh goldRewardDisplay;
	public TextMesh vipRewardDisplay;
	public TextMesh expRewardDisplay;

	public static MapRewardDisplay Create(Goal.GoalStep step)
	{
		MapRewardDisplay display = CreationHelper.Spawn<MapRewardDisplay>(prefabPath, default(Vector3));
		display.step = step;
		display.Refresh();
		return display;
	}

	/// <summary>
	/// Virtual, so subclasses can change how the status and trophy are shown.
	/// </summary>
	protected virtual void SetStatusDisplay(bool done)
	{
		statusIcon.sprite = done ? SpriteManager.Instance.menuLightGreen : SpriteManager.Instance.menuLightRed;
	}

	protected virtual void SetTrophyDisplay(GoalTrophy trophy)
	{
		icon.sprite = SpriteManager.Instance.GetTrophyIcon(trophy);
	}

	public void Refresh()
	{
		goldRewardDisplay.text = step.reward.Gold.ToString();
		vipRewardDisplay.text = step.reward.Vip.ToString();
		expRewardDisplay.text = step.reward.Exp.ToString();
		SetStatusDisplay(step.completed);
		SetTrophyDisplay(step.trophy);
	}
}
