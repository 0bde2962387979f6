using UnityEngine;

/// <summary>
/// Checkpoints the player passed out of the race's total (shown instead of the position).
/// </summary>
public class CheckpointDisplay : MonoBehaviour
{
	public TextMesh display;

	private int total;

	public void Init(int total)
	{
		this.total = total;
	}

	public void Toggle(bool enable)
	{
		gameObject.SetActive(enable);
	}

	private void Update()
	{
		display.text = string.Format("{0}/{1}", TrackController.instance.GetRacerCheckpoints(0), total);
	}
}
