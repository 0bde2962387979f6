/*
 * Lets a roller be dragged through this touch area while still reporting taps. Every touch reaches
 * the roller, and release calls the receiver's ButtonPressed(id) only if the pointer stayed inside
 * a small deadzone and the press lasted under half a second.
 */
using UnityEngine;

public class RollerIntButton : Touchable
{
	public Roller roller;
	public IIntButtonReceiver receiver;
	public int id;
	private float pressedTime;
	private bool hasLeftDeadzone;
	private Vector2 initialInput;
	private float deadzoneLength = 5f;

	private void Awake()
	{
		// Turns 5 pixels into a squared fraction of screen height so it can be compared against
		// SqrMagnitude.
		deadzoneLength /= Screen.height;
		deadzoneLength *= deadzoneLength;
	}

	public override void OnTouchDown()
	{
		roller.Pressed(Input.mousePosition);
		initialInput = Input.mousePosition;
		pressedTime = Time.time;
		hasLeftDeadzone = false;
	}

	public override void OnTouchDrag()
	{
		if (!hasLeftDeadzone)
		{
			Vector2 delta = ((Vector2)Input.mousePosition - initialInput);
			Vector2 normalizedDelta = new Vector2(delta.x / Screen.width, delta.y / Screen.height);
			if (Vector2.SqrMagnitude(normalizedDelta) > deadzoneLength)
			{
				hasLeftDeadzone = true;
			}
		}
		roller.Dragged(Input.mousePosition);
	}

	public override void OnTouchUp()
	{
		if (!hasLeftDeadzone)
		{
			if (Time.time - pressedTime < 0.5f)
			{
				receiver.ButtonPressed(id);
			}
		}
		roller.Released();
	}
}
