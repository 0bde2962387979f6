using UnityEngine;

public class WrongWayDisplay : MonoBehaviour 
{
	public TextMesh display;				// Holds a reference to the wrong-way display.
	private bool even;						// Holds wether this is one of the blinks or not.

	private void Start()
	{
		// Toggles alpha once per second after a one-second delay; the blinking continues while the
		// object is inactive, and resumes when it is re-enabled.
		this.InvokeRepeating(Tick, 1f, 1f);
	}

	// Tracks when to blink the indicator.
	private void Tick()
	{
		var c = display.color;
		c.a = even ? 0.5f : 1f;
		even = !even;
		display.color = c;
	}

	// Toggles the indicator on or off (enabled / disabled GO).
	public void Toggle(bool enable)
	{
		gameObject.SetActive(enable);
	}
}
