using UnityEngine;

/// <summary>
/// Something a single finger works: the input host calls these on the touched object.
/// </summary>
public class Touchable : MonoBehaviour
{
	public virtual void OnTouchDown()
	{
	}

	public virtual void OnTouchDrag()
	{
	}

	public virtual void OnTouchUp()
	{
	}
}
