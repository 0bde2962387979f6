using UnityEngine;

/// <summary>
/// An element of a scroll list whose buttons scroll the list.
/// </summary>
public class ScrollListItem : MonoBehaviour
{
	protected void InitButtons(Roller scrollList)
	{
		foreach (RollerButton button in GetComponentsInChildren<RollerButton>(true))
		{
			button.roller = scrollList;
		}
		foreach (RollerIntButton button in GetComponentsInChildren<RollerIntButton>(true))
		{
			button.roller = scrollList;
		}
	}
}
