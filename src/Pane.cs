/*
 * Base menu pane with a two-phase show and hide: WillShow runs Init once if needed and activates
 * the object, ShowFinished reports to MenuControl, and WillHide and HideFinished mirror that
 * before deactivating. The base Show and Hide run both phases at once; animated subclasses delay
 * the second phase. Escape goes back only while MenuControl input is enabled.
 */
using UnityEngine;

public class Pane : MonoBehaviour, IEscapeBackable
{
	public PaneType type;
	public bool hasBottomBar;

	protected bool isInitialized;

	public virtual void Init()
	{
		this.isInitialized = true;
	}

	public virtual void Refresh()
	{
	}

	protected virtual void WillShow()
	{
		if (!this.isInitialized)
		{
			this.Init();
		}
		gameObject.SetActive(true);
	}

	protected virtual void ShowFinished()
	{
		MenuControl.instance.PaneShown(this);
	}

	protected virtual void WillHide()
	{
		MenuControl.instance.PaneWillHide(this);
	}

	protected virtual void HideFinished()
	{
		gameObject.SetActive(false);
		MenuControl.instance.PaneHidden(this);
	}

	public virtual void Show()
	{
		this.WillShow();
		this.ShowFinished();
	}

	public virtual void Hide()
	{
		this.WillHide();
		this.HideFinished();
	}

	public virtual bool CanHide()
	{
		return true;
	}

	public virtual void PrepareToHide()
	{
	}

	public void EscapeButtonAction()
	{
		if (MenuControl.inputEnabled)
		{
			this.Back();
		}
	}

	protected virtual void Back()
	{
		MenuControl.instance.GoBack();
	}

	public virtual void WillDestroy()
	{
	}
}
