using System;
using System.Linq;

/// <summary>
/// One map of a game mode: its race settings, costs, goal and saved state (unlock, cooldown,
/// completed steps). A UnityEngine.Object so that callers can test it as a bool.
/// </summary>
public class MapData : UnityEngine.Object
{
	const int cooldownSeconds = 20;

	public string displayName;
	public GameModeData parent;
	public Goal goal;
	public MapAIData mapAIData;
	public int lapCount;
	public int racerCount;

	public bool isUnlocked;
	public Price costToUnlock;
	public Price costToPlay;
	public Price costToSkipDelay;

	/// <summary>UTC end of the cooldown; MinValue when there is none.</summary>
	internal DateTime cooldownEnd = DateTime.MinValue;

	public bool HasCooldown
	{
		get { return DateTime.UtcNow < cooldownEnd; }
	}

	public int CooldownSecondsLeft
	{
		get { return HasCooldown ? (int) Math.Ceiling((cooldownEnd - DateTime.UtcNow).TotalSeconds) : 0; }
	}

	public void Unlock()
	{
		isUnlocked = true;
		Save();
	}

	/// <summary>
	/// Starts the wait after a claimed race; the caller saves.
	/// </summary>
	public void StartCooldown()
	{
		cooldownEnd = DateTime.UtcNow.AddSeconds(cooldownSeconds);
	}

	public void ClearCooldown()
	{
		cooldownEnd = DateTime.MinValue;
	}

	/// <summary>
	/// Saves the whole career state (and refreshes the completion percentages).
	/// </summary>
	public void Save()
	{
		parent.parent.manager.Save();
	}

	public int GetIndex()
	{
		return Array.IndexOf(parent.maps, this);
	}

	/// <summary>
	/// Gold of the goal steps not reached yet.
	/// </summary>
	public int GetCollectableGold()
	{
		return goal.steps.Where(step => !step.completed).Sum(step => step.reward.Gold);
	}

	/// <summary>
	/// Experience of the goal steps not reached yet.
	/// </summary>
	public int GetCollectableExp()
	{
		return goal.steps.Where(step => !step.completed).Sum(step => step.reward.Exp);
	}
}
