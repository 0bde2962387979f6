using UnityEngine;

/// <summary>
/// A button on a roller: a drag scrolls the roller, a tap (the finger hardly moved) sends
/// methodToCall to control. Without a control it is only a drag area.
/// </summary>
public class RollerButton : Touchable
{
	public Roller roller;
	public MonoBehaviour control;
	public string methodToCall;

	private const float tapDistance = 10f;	// pixels
	private Vector2 pressedPos;
	private bool moved;

	public override void OnTouchDown()
	{
		pressedPos = Input.mousePosition;
		moved = false;
		roller.Pressed(pressedPos);
	}

	public override void OnTouchDrag()
	{
		Vector2 pos = Input.mousePosition;
		if ((pos - pressedPos).sqrMagnitude > tapDistance * tapDistance)
		{
			moved = true;
		}
		roller.Dragged(pos);
	}

	public override void OnTouchUp()
	{
		roller.Released();
		if (!moved && control)
		{
			control.SendMessage(methodToCall);
		}
	}
}
