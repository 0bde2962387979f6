using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stacks elements downward under tf; dragging moves tf up to show the lower ones, as far as the
/// last element's bottom reaching the bottom of the view (viewHeight world units tall).
/// </summary>
public class VerticalScrollList : Roller
{
	public Transform tf;
	public float viewHeight = 4f;

	private List<Transform> elements = new List<Transform>();
	private float totalHeight;
	private float top;
	private float end;
	private float currentCoord;

	public void Init()
	{
		top = tf.localPosition.y;
		currentCoord = top;
		end = top;
	}

	public void AddElement(Transform element, float height)
	{
		element.parent = tf;
		element.localPosition = new Vector3(0, -totalHeight, 0);
		totalHeight += height;
		elements.Add(element);
	}

	public void RefreshEnd()
	{
		end = top + Mathf.Max(0, totalHeight - viewHeight);
		Move(Vector2.zero);
	}

	public void Clear()
	{
		foreach (Transform element in elements)
		{
			Destroy(element.gameObject);
		}
		elements.Clear();
		totalHeight = 0;
		end = top;
		Move(Vector2.zero);
	}

	protected override void Move(Vector2 delta)
	{
		currentCoord = Mathf.Clamp(currentCoord + delta.y, top, end);
		tf.SetLocalPositionY(currentCoord);
	}
}
