using UnityEngine;

/// <summary>
/// The time left to reach the next checkpoint; shown in checkpoint races only.
/// </summary>
public class CheckpointCountdownDisplay : MonoBehaviour
{
	public TextMesh display;

	private void Start()
	{
		gameObject.SetActive(TrackController.instance.IsCheckpointRace());
	}

	private void Update()
	{
		display.text = Helper.SecondsToTimeString(Mathf.CeilToInt(TrackController.instance.checkpointTimeLeft));
	}
}
