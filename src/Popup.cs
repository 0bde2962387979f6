/*
 * Base popup that registers with EscapeButtonHandler on Init and deregisters when destroyed.
 * Confirming or closing runs the matching optional callback and then destroys the popup; escape
 * behaves like close.
 */
using UnityEngine;

public class Popup : MonoBehaviour, IEscapeBackable
{
	public TextMesh labelDisplay;
	public TextMesh bodyDisplay;

	protected System.Action onConfirmAction;
	protected System.Action onCloseAction;

	public void Init(System.Action confirmAction, System.Action closeAction)
	{
		EscapeButtonHandler.Register(this);
		this.onConfirmAction = confirmAction;
		this.onCloseAction = closeAction;
	}

	public void SetStrings(string label, string body)
	{
		// The label is optional on a prefab; the body display is required.
		if (labelDisplay != null)
		{
			labelDisplay.text = label;
		}

		bodyDisplay.text = body;
	}

	private void ConfirmAction()
	{
		if (this.onConfirmAction != null)
			this.onConfirmAction();
		this.Close();
	}

	private void CloseAction()
	{
		if (this.onCloseAction != null)
			this.onCloseAction();
		this.Close();
	}

	protected void Close()
	{
		Destroy(gameObject);
	}

	public void EscapeButtonAction()
	{
		this.CloseAction();
	}

	void OnDestroy()
	{
		EscapeButtonHandler.Deregister(this);
	}
}
