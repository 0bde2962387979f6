using UnityEngine;

/// <summary>
/// The in-race controls (the swipe area); hidden while paused and after the finish.
/// </summary>
public class ControlButtons : MonoBehaviour
{
	public void Toggle(bool enable)
	{
		gameObject.SetActive(enable);
	}
}
