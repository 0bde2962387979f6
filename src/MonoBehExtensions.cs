using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Invoke and coroutine calls that take a method instead of its name. They go through the
/// behaviour's own name-based calls, so the method must belong to that same behaviour.
/// </summary>
public static class MonoBehExtensions
{
	public delegate void Task();

	public static void Invoke(this MonoBehaviour behaviour, Task task, float time)
	{
		behaviour.Invoke(task.Method.Name, time);
	}

	public static void InvokeRepeating(this MonoBehaviour behaviour, Task task, float time, float repeatRate)
	{
		behaviour.InvokeRepeating(task.Method.Name, time, repeatRate);
	}

	// Replaces a pending call of the task instead of adding a second one.
	public static void Reinvoke(this MonoBehaviour behaviour, Task task, float time)
	{
		behaviour.CancelInvoke(task.Method.Name);
		behaviour.Invoke(task.Method.Name, time);
	}

	public static void CancelInvoke(this MonoBehaviour behaviour, Task task)
	{
		behaviour.CancelInvoke(task.Method.Name);
	}

	public static Coroutine StartCoroutine(this MonoBehaviour behaviour, Func<IEnumerator> routine)
	{
		return behaviour.StartCoroutine(routine());
	}
}
