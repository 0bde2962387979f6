/*
 * Bar whose horizontal scale is its initial scale times a value from 0 to 1, either set directly
 * or animated over one second. Animated values wrap with Mathf.Repeat, and each wrap plays the
 * level sound.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
	private float val;
	private float prevVal;
	private float nextVal;
	private float targetVal;
	private bool isWrappingAround;

	private float animProgress;
	private float speed = 1f;
	private bool isBeingAnimated;

	public Transform bar;
	private Vector3 barInitialScale;

	private float lastFrameVal;
	
	void Awake()
	{
		this.enabled = isBeingAnimated;

		barInitialScale = bar.localScale;
	}
	
	public void SetImmediate(float newVal)
	{
		this.enabled = false;
		val = newVal;
		lastFrameVal = newVal;

		Refresh();
	}

	public void SetAnimated(float newVal)
	{
		this.animProgress = 0f;
		nextVal = newVal;
		prevVal = val;
		this.enabled = true;
	}

	void Update()
	{
		if (animProgress < 1f)
		{
			animProgress += Time.deltaTime * speed;
			// Going from 0.8 toward 1.3, the value climbs to 0.99, then 1.05 wraps to 0.05; that
			// drop below lastFrameVal triggers the sound.
			val = Mathf.Repeat(Mathf.Lerp(prevVal, nextVal, animProgress), 1f);
			if (lastFrameVal > val)
			{
				SFXManager.Instance.PlayLevelSound();
			}
			lastFrameVal = val;
			
			Refresh();
		}
		else
		{
			StopAnimation(false);
		}
	}

	public void StopAnimation(bool forced = false)
	{
		if (this.enabled || forced)
		{
			// A target of 1.3 settles at 0.3.
			val = Mathf.Repeat(nextVal, 1f);
			this.enabled = false;
			Refresh();
		}
	}

	private void Refresh()
	{
		bar.localScale = new Vector3(barInitialScale.x * val, barInitialScale.y, barInitialScale.z);
	}
}
