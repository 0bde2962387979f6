/*
 * Number label that either jumps to a value or counts to it over one second, drawn with spaces as
 * thousands separators; Update runs only while the component is enabled, which is only during an
 * animation.
 */
using System.Globalization;

using UnityEngine;

public class PlayerInfoBarItem : MonoBehaviour
{
	public TextMesh display;

	private int val;
	private int prevVal;
	private int nextVal;
	private float animProgress;
	private float speed = 1f;
	private bool isBeingAnimated;
	private NumberFormatInfo numberFormatter;

	void Awake()
	{
		this.enabled = isBeingAnimated;

		numberFormatter = NumberFormatInfo.InvariantInfo.Clone() as NumberFormatInfo;
		numberFormatter.NumberGroupSeparator = " ";
	}

	public void SetImmediate(int newVal)
	{
		this.enabled = false;
		val = newVal;
		Refresh();
	}

	public void SetAnimated(int newVal)
	{
		if (this.val != newVal)
		{
			this.animProgress = 0f;
			this.nextVal = newVal;
			this.prevVal = this.val;
			this.enabled = true;
		}
	}

	void Update()
	{
		if (animProgress < 1f)
		{
			animProgress += Time.deltaTime * speed;
			// Lerp clamps the progress and the cast truncates: going from 100 to 200, progress 0.5
			// shows 150.
			val = (int)Mathf.Lerp(prevVal, nextVal, animProgress);
			Refresh();
		}
		else
		{
			val = nextVal;
			Refresh();
			this.enabled = false;
		}
	}

	public void StopAnimation()
	{
		if (this.enabled)
		{
			val = nextVal;
			this.enabled = false;
			Refresh();
		}
	}

	private void Refresh()
	{
		// With the group separator set in Awake, 1400000 renders as 1 400 000.
		display.text = val.ToString("n0", numberFormatter);
	}
}
