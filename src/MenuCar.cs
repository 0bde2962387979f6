using UnityEngine;

/// <summary>
/// One car model in the menu showcase; its renderer's material takes the car's colour.
/// </summary>
public class MenuCar : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetColor(Color color)
	{
		renderer.material.color = color;
	}
}
