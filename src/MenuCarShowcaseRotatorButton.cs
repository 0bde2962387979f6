/*
 * Turns touches on the showcase into car rotation. Each drag frame sends the movement, as a
 * fraction of the screen size, to the showcase. A release within 0.5 seconds that never left the
 * deadzone counts as a tap and toggles the pane's showcase mode.
 */
using UnityEngine;

public class MenuCarShowcaseRotatorButton : Touchable
{
	private MenuCarShowcase showcase;
	public CarDetailsPane detailsPane;

	private Vector2 lastInput;
	private Vector2 downInput;
	
	private float pressedTime;
	private bool hasLeftDeadzone;
	private float deadzoneLength = 10;

	void Awake()
	{
		showcase = detailsPane.carShowcase;
		// Turns 10 pixels into a fraction of screen height and squares it, to compare with
		// sqrMagnitude. A height of 1000 gives 0.01, squared 0.0001.
		deadzoneLength /= Screen.height;
		deadzoneLength *= deadzoneLength;
	}
	
	public override void OnTouchDown()
	{
		showcase.StartRotating();
		lastInput = Input.mousePosition;
		downInput = lastInput;
		pressedTime = Time.time;
		hasLeftDeadzone = false;
	}
	
	public override void OnTouchDrag()
	{
		Vector2 delta = (Vector2) Input.mousePosition - lastInput;
		lastInput = Input.mousePosition;
		Vector2 normalizedDelta = new Vector2(delta.x / Screen.width, delta.y / Screen.height);
		showcase.Rotate(normalizedDelta);

		// The deadzone counts from touch-down, so a slow drag leaves it too.
		Vector2 fromDown = lastInput - downInput;
		if (!hasLeftDeadzone && new Vector2(fromDown.x / Screen.width, fromDown.y / Screen.height).sqrMagnitude > deadzoneLength)
		{
			hasLeftDeadzone = true;
		}
	}
	
	public override void OnTouchUp()
	{
		if (!hasLeftDeadzone && Time.time - pressedTime < 0.5f)
		{
			detailsPane.ToggleShowcaseMode();
		}
		showcase.StopRotating();
	}
}
