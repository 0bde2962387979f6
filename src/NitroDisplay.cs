using UnityEngine;

public class NitroDisplay : MonoBehaviour 
{
	private Nitro 	target;				// Holds a reference to the racer's Nitro component.
	private int 	tankCount;			// Holds the number of nitro tanks for limited charge games.
	private float 	tankWidth;			// Represents how many progress points does one tank take.

	public Transform[] bars;			// Holds references to the bars surrounding the progress bar.
	public Material[] barMats;			// Holds references to the material of these bars.
	public float tankPadding;			// Represents the padding between two tanks.
	public float progress;				// Represents the progress of the nitro [0..1].
	public float barSize;				// Holds the current size of the bar (how much do it's tanks take).

	private Material mat;				// Holds the current material of the progress bar.
	public SpriteRenderer icon;			// Holds a reference to the nitro icon.

	private bool isOn;					// Holds wether the nitro is activated or not.
	private float scale;				// Holds the local scale of this display.
	private float currentFill;			// Represents the progress of the nitro.

	private void Awake()
	{
		// Doubled local X scale, later used as a divisor in the bar material's "_Scale"; a
		// single-tank target overrides it with 16.
		scale = transform.localScale.x * 2;
	}

	// Sets the target for this HUD element (this method is used by PlayerHUD).
	public void SetTarget(Nitro newTarget)
	{
		target = newTarget;
		InitForTarget();

		SetProgress(target.FillPercent);
	}

	// Initializes the progress bar from the target component.
	private void InitForTarget()
	{
		tankCount = target.TankCount;

		if (tankCount == 1)
		{
			// A single tank is drawn with a fixed texture scale and no gaps between tanks.
			scale = 16;
			tankPadding = 0;
		}

		SetTanks();
		PlaceIcon();
	}

	// Updates the nitro (fill it's progress to the target nitro's.)
	public void Refresh()
	{
		// Moves a third of the remaining gap per second at 1 second per frame; at 60 fps each
		// frame closes about 5% of the gap to the target fill.
		SetProgress(Mathf.Lerp(currentFill, target.FillPercent, 3 * Time.deltaTime));

		if (target.on)
		{
			// Play a special fx when nitro is activated.
			foreach (var barMat in barMats)
			{
				if (barMat.HasProperty("_ColorAmp"))
				{
					barMat.SetFloat("_ColorAmp", 1.3f);
					var textureScale = barMat.mainTextureScale;
					textureScale.x = tankCount;
					barMat.mainTextureScale = textureScale;
				}
			}
		}
		else if (target.FillPercent > 0.99f)
		{
			// Make the progress bar blink when it's full.
			foreach (var barMat in barMats)
			{
				if (barMat.HasProperty("_ColorAmp"))
				{
					// Oscillates between 1.0 and 1.2 at 10 radians per second.
					float amp = 1 + (Mathf.Sin(Time.time * 10) + 1) / 10;
					barMat.SetFloat("_ColorAmp", amp);
					var textureScale = barMat.mainTextureScale;
					textureScale.x = tankCount;
					barMat.mainTextureScale = textureScale;
				}
			}
		}
		else
		{
			// No special fx, revert to normal.
			foreach (var barMat in barMats)
			{
				if (barMat.HasProperty("_ColorAmp"))
				{
					barMat.SetFloat("_ColorAmp", 1);
					var textureScale = barMat.mainTextureScale;
					textureScale.x = tankCount;
					barMat.mainTextureScale = textureScale;
				}
			}
		}
	}

	// Places and scales the nitro icon.
	private void PlaceIcon()
	{
		
	}

	// Scales and moves the bars to accomodate the target's tank count.
	private void SetTanks()
	{
		// Bars are stretched from their Y scale each time, so calling this again with the same
		// objects multiplies from height rather than compounding the width.
		tankCount = target.TankCount;

		// Scale and place the different bar objects.
		foreach (var bar in bars)
		{
			var s = bar.localScale;
			bar.localScale = new Vector3(s.y * tankCount, s.y, s.z);
			bar.SetLocalPositionY(s.y * tankCount / 2);
		}

		// Rescale the textures of the different bar materials.
		foreach (var barMat in barMats)
		{
			barMat.SetFloat("_Scale", 4f / scale / tankCount);
			var textureScale = barMat.mainTextureScale;
			textureScale.x = tankCount;
			barMat.mainTextureScale = textureScale;
		}

		tankWidth = 1 - tankPadding * 2;
		// Each tank gets one padding on each side, plus an outer padding. For example, with 3
		// tanks and padding 0.1, the tank width is 0.8 and the size is 2.4 + 0.1 + 0.4 = 2.9.
		barSize = tankCount * tankWidth + tankPadding + 2 * tankPadding * Mathf.Max(tankCount - 1, 0);
	}

	// Changes the progress state of this bar.
	public void SetProgress(float progress)
	{
		currentFill = progress;
		// Whole tanks filled; each completed tank adds its trailing gap to the rendered length so
		// the fill skips the padding.
		int fullTank = Mathf.FloorToInt(progress * tankCount);
		// Normalised to barSize, so 0 maps to the padding offset and a full bar of 3 tanks at
		// padding 0.1 gives (0.1 + 2.4 + 0.6) / 2.9, which is slightly above 1.
		float renderedProgress = (tankPadding + progress * tankCount * tankWidth + (2 * tankPadding) * fullTank) / barSize;

		for (int i = 0; i < barMats.Length; i++)
			barMats[i].SetFloat("_Progress", renderedProgress);
	}
}
