using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands the back key to the last registered receiver; it lives under the persistent anchor.
/// </summary>
public class EscapeButtonHandler : MonoBehaviour
{
	private static EscapeButtonHandler instance;
	private static readonly List<IEscapeBackable> receivers = new List<IEscapeBackable>();

	public static void Init()
	{
		if (instance == null)
		{
			instance = CreationHelper.SpawnScriptInstance<EscapeButtonHandler>(PersistentAnchor.Get());
		}
	}

	// Registering again moves the receiver to the end.
	public static void Register(IEscapeBackable receiver)
	{
		receivers.Remove(receiver);
		receivers.Add(receiver);
	}

	public static void Deregister(IEscapeBackable receiver)
	{
		receivers.Remove(receiver);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && receivers.Count > 0)
		{
			receivers[receivers.Count - 1].EscapeButtonAction();
		}
	}
}
