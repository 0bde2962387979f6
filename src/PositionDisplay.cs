using UnityEngine;

public class PositionDisplay : MonoBehaviour 
{
	public TextMesh display;			// Represents the position.

	private Vector3 baseScale;			// Holds the local scale of this UI element.
	private Vector3 fromScale;			// Holds the max scale (the target scale).
	private float currentTime;			// Holds how long the scaling has been running.
	private int currentPosition = -1;	// Holds our current position.
	private float scaleDuration = 0.5f;	// Holds how long the scaling effect should last.

	// Sets scale references.
	public void Init(int positionCount)
	{
		baseScale = transform.localScale;
		fromScale = baseScale * 1.2f;

		// Starts by showing the racer count as the position, for example "8th" of 8, until the
		// first Set.
		display.text = Helper.IntToOrdinal(positionCount);
	}

	// Updates the racer position.
	public void Set(int position)
	{
		if (currentPosition != position)
		{
			currentPosition = position;
			
			// Positions are zero-based, so 0 displays as first.
			display.text = Helper.IntToOrdinal(currentPosition + 1);

			transform.localScale = fromScale;
			currentTime = 0;

			// Set re-enables the component so Update runs the shrink animation; Update disables it
			// again once the animation ends.
			enabled = true;
		}
	}

	// Toggles this gameobject to enable or disable this HUD item.
	public void Toggle(bool enable)
	{
		gameObject.SetActive(enable);
	}

	// Refreshes the scale of  the HUD item.
	private void Update () 
	{
		if (currentTime < scaleDuration)
		{
			// Eases from 1.2x back to 1x over 0.5 seconds; dividing by baseScale.x turns the eased
			// X value into a factor applied to all axes.
			transform.localScale = baseScale * easeInSine(fromScale.x, baseScale.x, currentTime / scaleDuration) / baseScale.x;
			currentTime += Time.deltaTime;
		}
		else
		{
			transform.localScale = baseScale;
			enabled = false;
		}
	}

	private float easeInBack(float start, float end, float value)
	{
		end -= start;
		value /= 1f;
		float s = 1.70158f;
		return end * (value) * value * ((s + 1) * value - s) + start;
	}

	private float easeInCirc(float start, float end, float value)
	{
		end -= start;
		return -end * (Mathf.Sqrt( 1f - value * value) - 1f) + start;
	}

	private float easeInSine(float start, float end, float value)
	{
		end -= start;
		return -end * Mathf.Cos(value/1f * (Mathf.PI/2f)) + end + start;
	}
}
