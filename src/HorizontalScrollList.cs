/*
 * Lays out items in a horizontally scrolling roller. AddElement parents each item, places it at
 * the slot picked round-robin and moves that slot one column to the right, so the slots act as
 * rows. Init records the slots' starting positions, which Clear restores after destroying the
 * items, so Init must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorizontalScrollList : HorizontalRoller
{
	public Transform[] slots;
	private Vector3[] initialSlotPositions;
	public float elementLength;
	public float offset;
	protected int elementCount;
	protected List<Transform> items = new List<Transform>();

	public void FitBoundsToLength()
	{
		float length = GetLength();
		// Content no wider than twice UIRange gets start equal to end, so it cannot scroll; wider
		// content moves start back by the overflow.
		if (length < Device.UIRange * 2)
		{
			end = -length / 2 + elementLength / 2 + offset;
			start = end;
		}
		else
		{
			end = -Device.UIRange + elementLength / 2 + offset;
			start = end - (length - 2 * Device.UIRange);
		}
		MoveToEnd();
	}

	public void RefreshEnd()
	{
		end = ((ColumnCount) * (elementLength + offset)) + offset;
	}

	public float GetLength()
	{
		return ((ColumnCount) * (elementLength + offset)) + offset;
	}

	public override void Init()
	{
		base.Init();

		initialSlotPositions = new Vector3[slots.Length];
		for (int i = 0; i < slots.Length; i++)
		{
			initialSlotPositions[i] = slots[i].localPosition;
		}
	}

	public void FocusElement(int index)
	{
		currentCoord = Mathf.Clamp(end - Mathf.Max(index - 1, 0) * (elementLength + offset), start, end);
		ApplyMove();
	}

	public virtual void AddElement(Transform elementTF)
	{
		elementTF.parent = tf;

		var slot = slots[elementCount % slots.Length];
		var slotPos = slot.localPosition;
		elementTF.localPosition = slotPos;

		slot.localPosition = ChangedPos(slotPos);

		items.Add(elementTF);
		elementCount++;
	}

	protected virtual Vector3 ChangedPos(Vector3 pos)
	{
		pos.x += (elementLength + offset);
		return pos;
	}

	public void Clear()
	{
		elementCount = 0;
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i].localPosition = initialSlotPositions[i];
		}

		foreach (var item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();

		MoveToStart();
	}

	private int ColumnCount
	{
		// Rounds up through integer division: 7 items in 3 slots give 6 / 3 + 1 = 3 columns, and 0
		// items give 1.
		get { return ((elementCount - 1) / slots.Length) + 1; }
	}
}
