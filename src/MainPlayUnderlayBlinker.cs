/*
 * Pulses a sprite between two colors, one full cycle about every 0.79 seconds.
 */
using UnityEngine;

public class MainPlayUnderlayBlinker : MonoBehaviour
{
	public SpriteRenderer sr;
	public Color from;
	public Color to;

	private void Awake()
	{}

	private void Update()
	{
		sr.color = Color.Lerp(from, to, (Mathf.Sin(Time.time * 8) / 2 + 0.5f));
	}
}
