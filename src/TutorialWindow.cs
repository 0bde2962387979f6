using System;

using UnityEngine;
using MoPubLib;

public class TutorialWindow : MonoBehaviour 
{
	private const string prefabPath = "Prefabs/Tutorial";		// Holds the path of the prefab.

	public GameObject group;				// Holds a reference to the movable parent of the resources.
	public GameObject underlay;				// Holds a reference to the underlay in the background.
	public GameObject steeringPic;			// Holds a reference to the steering picture/wheel.

	/// <summary>
	/// Gates ButtonPressed so the tutorial cannot be dismissed mid-reveal.
	/// </summary>
	private bool isShowing;					// Holds if the reveal animation finished (play only ended).
	public Action finishedAction;			// Holds the action that is triggered when tutorial hides.

	// Creates an instance of this prefab as a child of the given parent.
	public static TutorialWindow Create(Transform parent, Action finishedAction)
	{
		var window = CreationHelper.SpawnLocal<TutorialWindow>(prefabPath, parent, default(Vector3));
		window.finishedAction = finishedAction;

		return window;
	}

	// Play our animation.
	private void Start ()
	{
		Play();
	}

	// Initializes the tutorial with resource-revealing animation.
	private void Play()
	{
		iTween.RotateBy(steeringPic, iTween.Hash(
			"z", 0.05f,
			"time", 0.5f,
			"looptype", iTween.LoopType.pingPong,
			"space", Space.Self,
			"islocal", true,
			"easetype", iTween.EaseType.easeInOutSine));

		// Alpha is zeroed first so the fade always starts from transparent.
		underlay.renderer.material.SetAlpha(0);
		// Fade and slide ignore timescale, so they still play while the game is paused.
		iTween.FadeTo(underlay, iTween.Hash(
			"amount", 0.6f,
			"time", 0.5f,
			"ignoretimescale", true,
			"oncompletetarget", gameObject,
			"oncomplete", "ShowFinished"));

		// The group starts 4 units to the right and slides in; Hide slides it to -4.
		group.transform.SetLocalPositionX(4);
		iTween.MoveTo(group, iTween.Hash(
			"x", 0f,
			"time", 0.5f,
			"ignoretimescale", true));
	}

	// Marks the end of the initial play.
	private void ShowFinished()
	{
		isShowing = true;
	}

	// Listens to the press of the background button when we're ready to hide.
	private void ButtonPressed()
	{
		if (isShowing)
		{
			Hide();
		}
	}

	// Hides the tutorial with a resource-hiding animation.
	private void Hide()
	{
		// ButtonPressed stays active after this, so repeated presses restart the hide tweens.
		iTween.FadeTo(underlay, iTween.Hash(
			"amount", 0f,
			"time", 0.5f,
			"ignoretimescale", true,
			"oncompletetarget", gameObject,
			"oncomplete", "HideFinished"));

		iTween.MoveTo(group, iTween.Hash(
			"x", -4f,
			"time", 0.5f,
			"ignoretimescale", true));
	}

	// Destroys the tutorial when it's exit animation is finished.
	private void HideFinished()
	{
		// Destroy is deferred to the end of the frame, so the callback still runs on a live
		// object.
		Destroy(gameObject);

		if (finishedAction != null)
			finishedAction.Invoke();
	}
}
