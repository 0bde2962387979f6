using UnityEngine;

/// <summary>
/// Moves tf along x between start and end (start &lt;= end) as the finger drags.
/// </summary>
public class HorizontalRoller : Roller
{
	public Transform tf;
	protected float start;
	protected float end;
	protected float currentCoord;

	public virtual void Init()
	{
		currentCoord = tf.localPosition.x;
	}

	protected override void Move(Vector2 delta)
	{
		currentCoord = Mathf.Clamp(currentCoord + delta.x, start, end);
		ApplyMove();
	}

	protected void ApplyMove()
	{
		tf.SetLocalPositionX(currentCoord);
	}

	protected void MoveToStart()
	{
		currentCoord = start;
		ApplyMove();
	}

	protected void MoveToEnd()
	{
		currentCoord = end;
		ApplyMove();
	}
}
