/*
 * Popup holding three callbacks, which PopupManager.CreateRaterPopup assigns after spawning it.
 */
using System;

using UnityEngine;

public class RaterPopup : Popup
{
	public Action OnLater;
	public Action OnLow;
	public Action OnHigh;

	private void NoAction()
	{
	}

	private void LowAction()
	{
	}

	private void HighAction()
	{
	}
}
