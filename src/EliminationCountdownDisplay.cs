using UnityEngine;

/// <summary>
/// Seconds until the next racer is eliminated; shown in elimination races only.
/// </summary>
public class EliminationCountdownDisplay : MonoBehaviour
{
	public TextMesh display;

	public void Init()
	{
		gameObject.SetActive(TrackController.instance.IsEliminationRace());
	}

	private void Update()
	{
		display.text = "Elimination " + Helper.SecondsToTimeString(Mathf.CeilToInt(TrackController.instance.GetEliminationCountdown()));
	}
}
