using UnityEngine;

/// <summary>
/// A window shown over the menu by activating its object.
/// </summary>
public class Window : MonoBehaviour
{
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}

	// A close button's action (protected so that SendMessage finds it on subclasses too).
	protected void CloseAction()
	{
		Hide();
	}
}
