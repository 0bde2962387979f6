using UnityEngine;

/// <summary>
/// The "new car" label over a newly owned car: shown with the car, its text appears once the
/// showcase spin has played a while.
/// </summary>
public class CarDetailsNewCarLabel : MonoBehaviour
{
	public GameObject label;

	public void Init()
	{
		Toggle(show: false);
	}

	public void Toggle(bool show)
	{
		CancelInvoke("Play");
		gameObject.SetActive(show);
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}

	public void PlayDelayed(float delay)
	{
		label.SetActive(false);
		Invoke("Play", delay);
	}

	private void Play()
	{
		label.SetActive(true);
	}
}
