/*
 * Main menu pane. Show and Hide move the play bar between y = -1 and -0.66 and fade the background
 * in or out over 0.5 s. The action methods route each menu choice to MenuControl, and HideFinished
 * stops both tweens once the pane is gone.
 */
using UnityEngine;
using MoPubLib;

public class MainPane : Pane
{
	public GameObject playBar;
	public GameObject bg;
	public PromoPackMainDisplay promoDisplay;
	
	public override void Show()
	{
		Debug.Log ("+++ Show MainPanel");
		Adunion4Unity.Instance.CloseIcon();
		
		WillShow();
		
		// Snapped off-screen first so the bar always rises from the same place, even if a hide
		// tween was cut short.
		playBar.transform.SetLocalPositionY(-1);
		iTween.FadeTo(bg, 1, 0.5f);

		iTween.MoveTo(playBar, iTween.Hash(
				"y", -0.66f, 
				"time", 0.5f, 
				"easetype", iTween.EaseType.easeOutBack
		));
		
		Invoke("ShowFinished", 0.5f);
		
		// The promo display is refreshed on each show so it matches the current promo state.
		promoDisplay.Refresh();
	}
	
	public override void Hide()
	{
		Debug.Log ("+++ Hide MainPanel");
		WillHide();
		
		// Stops a show tween still running, so the slide-out starts from wherever the bar is.
		iTween.Stop(playBar);
		iTween.FadeTo(bg, 0, 0.5f);
		
		iTween.MoveTo(playBar, iTween.Hash(
				"y", -1, 
				"time", 0.5f, 
				"easetype", iTween.EaseType.easeInBack
		));
		
		Invoke("HideFinished", 0.5f);
	}
	
	protected override void HideFinished()
	{
		base.HideFinished();
		
		iTween.Stop(playBar);
		iTween.Stop(bg);
	}
	
	private void SpecialPackAction() {
		Debug.Log ("+++ ShowSpecialPackAction_MainPane");
		MenuControl.instance.ShowPromo(false);
	}
	
	private void ShowGarageAction()
	{
		Debug.Log ("+++ ShowGarageAction_MainPane");
		MenuControl.instance.ShowPane(PaneType.Garage, true);
	}
	
	private void ShowSingleAction()
	{
		Debug.Log ("+++ ShowSingleAction_MainPane");
		MenuControl.instance.ShowSinglePlayer();
	}
	
	private void ShowAchievsAction()
	{
		Adunion4Unity.Instance.ShowFullScreenAd("15");
		
		MenuControl.instance.ShowPane(PaneType.Achievements, true);
	}
	
	private void ShowShopAction()
	{
		Debug.Log ("+++ ShowShopAction_MainPane");
		MenuControl.instance.ShowShop();
	}
	
	private void SettingsAction()
	{
		MenuControl.instance.ShowOptions();
	}
	
	private void ExitAction()
	{
		MenuControl.instance.GoBack();
	}
}
