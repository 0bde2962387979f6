/*
 * Changes one axis of a Transform's local position or local Euler angles by copying the whole
 * Vector3, setting that component and assigning the copy back; Unity's Transform properties return
 * copies of the struct, so setting a field on the returned value alone would change nothing.
 */
using UnityEngine;

/// <summary>
/// Sets one component of a transform's local position or rotation, keeping the others.
/// </summary>
public static class TransformExtensions
{
	public static void SetLocalPositionX(this Transform transform, float x)
	{
		Vector3 position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}

	public static void SetLocalPositionY(this Transform transform, float y)
	{
		Vector3 position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}

	public static void SetLocalEulerY(this Transform transform, float y)
	{
		Vector3 euler = transform.localEulerAngles;
		euler.y = y;
		transform.localEulerAngles = euler;
	}

	public static void SetLocalEulerZ(this Transform transform, float z)
	{
		Vector3 euler = transform.localEulerAngles;
		euler.z = z;
		transform.localEulerAngles = euler;
	}

	public static void AddLocalEulerY(this Transform transform, float degrees)
	{
		transform.SetLocalEulerY(transform.localEulerAngles.y + degrees);
	}
}
