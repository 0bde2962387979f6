using UnityEngine;

/// <summary>
/// One row of the results pane: position, racer, time (or a word, or checkpoints passed), car and
/// power. The row of a racer that did not finish is dimmed.
/// </summary>
public class ResultsPaneItem : MonoBehaviour
{
	public TextMesh positionLabel;
	public TextMesh nameLabel;
	public TextMesh valueLabel;
	public TextMesh carLabel;
	public TextMesh powerLabel;

	public void Show(int index, string name, float time, string carName, int power, bool cancelled)
	{
		Show(index, name, Timer.Format(time), carName, power, cancelled);
	}

	public void Show(int index, string name, string value, string carName, int power, bool cancelled)
	{
		gameObject.SetActive(true);
		float alpha = cancelled ? 0.5f : 1f;
		SetLabel(positionLabel, Helper.IntToOrdinal(index + 1), alpha);
		SetLabel(nameLabel, name, alpha);
		SetLabel(valueLabel, value, alpha);
		SetLabel(carLabel, carName, alpha);
		SetLabel(powerLabel, power.ToString(), alpha);
	}

	public void ShowWithGoal(int index, string name, int goalCount, string carName, int power, bool cancelled)
	{
		Show(index, name, goalCount.ToString(), carName, power, cancelled);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	private static void SetLabel(TextMesh label, string text, float alpha)
	{
		label.text = text;
		Color color = label.color;
		color.a = alpha;
		label.color = color;
	}
}
