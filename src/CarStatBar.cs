using UnityEngine;

/// <summary>
/// One stat row of the car details: the value as text and a bar scaled to the upgrade level
/// reached (or, for hit points, to the hit points left).
/// </summary>
public class CarStatBar : MonoBehaviour
{
	public TextMesh valueDisplay;
	public Transform bar;

	public void SetForActual(DataProperty stat)
	{
		valueDisplay.text = stat.CurrentValue.ToString("0.#");
		SetFill((stat.level + 1f) / (stat.TopLevel + 1f));
	}

	public void SetForActual(DataProperty stat, int remaining)
	{
		valueDisplay.text = remaining + "/" + stat.CurrentValue;
		SetFill(remaining / stat.CurrentValue);
	}

	private void SetFill(float fill)
	{
		Vector3 scale = bar.localScale;
		scale.x = Mathf.Clamp01(fill);
		bar.localScale = scale;
	}
}
