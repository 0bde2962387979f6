using UnityEngine;

/// <summary>
/// The hit points left on the target car.
/// </summary>
public class HitpointDisplay : MonoBehaviour
{
	public TextMesh display;

	private Car target;

	public void SetTarget(Car target)
	{
		this.target = target;
		Refresh();
	}

	public void Refresh()
	{
		display.text = target.hitPoints.ToString();
	}
}
