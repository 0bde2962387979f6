/*
 * Options pane that slides in and out vertically and cycles the camera, steering and speed-unit
 * settings, each tap writing Options and relabelling its display. Labels are refreshed on every
 * show, and Options.Save runs when the pane starts hiding, so changes are saved once per visit
 * rather than once per tap.
 */
using MoPubLib;
using UnityEngine;

public class OptionsPane : Pane
{
	public TextMesh chosenCameraModeDisplay;
	public TextMesh chosenSteeringMethodDisplay;
	public TextMesh chosenSpeedUnitsDisplay;

	public GameObject animationAnchor;

	public Window galleryWindow;

	protected override void WillShow()
	{
		// Labels are set before base.WillShow runs Init and activates the object.
		RefreshCamera();
		RefreshSteering();
		RefreshUnits();

		base.WillShow();
	}

	protected override void WillHide()
	{
		base.WillHide();
		Options.Save();
	}

	public override void Show()
	{
		WillShow();

		// Stopping any running tween first lets a show interrupt an unfinished hide; the anchor
		// then snaps to y 2 and moves to 0 over 0.5 s, the same time given to ShowFinished.
		iTween.Stop(animationAnchor);
		animationAnchor.transform.SetLocalPositionY(2f);
		iTween.MoveTo(animationAnchor, iTween.Hash("y", 0f, "time", 0.5f));
		this.Reinvoke(ShowFinished, 0.5f);
	}

	public override void Hide()
	{
		WillHide();

		iTween.Stop(animationAnchor);
		iTween.MoveTo(animationAnchor, iTween.Hash("y", 2f, "time", 0.5f));
		this.Reinvoke(HideFinished, 0.25f);
	}

	private void RefreshCamera()
	{
		// The fallback text appears only if the mode matches neither case.
		string label = "Camera";
		switch (Options.CameraMode)
		{
		case CameraFollowMode.Normal:    label = "Normal";    break;
		case CameraFollowMode.Immersive: label = "Immersive"; break;
		}

		chosenCameraModeDisplay.text = label;
	}

	private void RefreshSteering()
	{
		string label = "Steering";
		switch (Options.SteeringMethod)
		{
		case SteeringMethod.Tilt:    label = "Tilt";    break;
		case SteeringMethod.Buttons: label = "Buttons"; break;
		}

		chosenSteeringMethodDisplay.text = label;
	}

	private void RefreshUnits()
	{
		string label = "Units";
		switch (Options.SpeedUnits)
		{
		case SpeedDisplayUnits.KPH: label = "KMH"; break;
		case SpeedDisplayUnits.MPH: label = "MPH"; break;
		}

		chosenSpeedUnitsDisplay.text = label;
	}

	private void ChangeCameraAction()
	{
		// Unmatched values reset to Normal.
		CameraFollowMode newMode = CameraFollowMode.Normal;
		switch (Options.CameraMode)
		{
		case CameraFollowMode.Normal:    newMode = CameraFollowMode.Immersive; break;
		case CameraFollowMode.Immersive: newMode = CameraFollowMode.Normal;    break;
		}

		Options.CameraMode = newMode;

		RefreshCamera();
	}

	private void ChangeSteeringAction()
	{
		SteeringMethod newMethod = SteeringMethod.Tilt;
		switch (Options.SteeringMethod)
		{
		case SteeringMethod.Tilt:
			newMethod = SteeringMethod.Buttons;
			break;

		case SteeringMethod.Buttons:
			// Buttons switches to Tilt only when the device supports it, so on devices without
			// tilt the setting stays on Buttons.
			if (Device.CanTilt())
				newMethod = SteeringMethod.Tilt;
			else
				newMethod = SteeringMethod.Buttons;
			break;
		}

		Options.SteeringMethod = newMethod;

		RefreshSteering();
	}

	private void ChangeUnitAction()
	{
		SpeedDisplayUnits newUnit = SpeedDisplayUnits.KPH;
		switch (Options.SpeedUnits)
		{
		case SpeedDisplayUnits.KPH: newUnit = SpeedDisplayUnits.MPH; break;
		case SpeedDisplayUnits.MPH: newUnit = SpeedDisplayUnits.KPH; break;
		}

		Options.SpeedUnits = newUnit;

		RefreshUnits();
	}

	private void GalleryAction()
	{
		MenuControl.instance.ShowGalleryWindow();
	}
}
