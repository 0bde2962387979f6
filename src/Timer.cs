using UnityEngine;

/// <summary>
/// The race clock; GameController advances it while the race runs.
/// </summary>
public class Timer : MonoBehaviour
{
	public static Timer instance;

	public float time;			// seconds since the start

	public string FormattedTime
	{
		get { return Format(time); }
	}

	private void Awake()
	{
		instance = this;
	}

	public void Advance(float deltaTime)
	{
		time += deltaTime;
	}

	// m:ss.hh, e.g. 0:12.34.
	public static string Format(float seconds)
	{
		int hundredths = Mathf.RoundToInt(seconds * 100);
		return string.Format("{0}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
	}
}
