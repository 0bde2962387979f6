using UnityEngine;

/// <summary>
/// A list that follows a dragging finger. Positions are screen pixels; Move gets the drag since the
/// last call in world units.
/// </summary>
public class Roller : MonoBehaviour
{
	private Vector2 lastPos;

	public virtual void Pressed(Vector2 pos)
	{
		lastPos = pos;
	}

	public virtual void Dragged(Vector2 pos)
	{
		Move((pos - lastPos) * (2 * Device.UIRange / Screen.width));
		lastPos = pos;
	}

	public virtual void Released()
	{
	}

	protected virtual void Move(Vector2 delta)
	{
	}
}
