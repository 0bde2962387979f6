/*
 * Popup with a third, cancel callback; cancel runs it and then closes like the other buttons.
 */
using System;

public class TwoButtonPopup : Popup
{
	protected System.Action onCancelAction;

	/// <summary>
	/// Replaces the base Init, so it registers for escape itself.
	/// </summary>
	public void Init(System.Action confirmAction, System.Action cancelAction, System.Action closeAction)
	{
		EscapeButtonHandler.Register(this);
		this.onConfirmAction = confirmAction;
		this.onCancelAction = cancelAction;
		this.onCloseAction = closeAction;
	}

	private void CancelAction()
	{
		if (this.onCancelAction != null)
			this.onCancelAction();
		this.Close();
	}

	void OnDestroy()
	{
		EscapeButtonHandler.Deregister(this);
	}
}
