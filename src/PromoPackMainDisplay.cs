using UnityEngine;

/// <summary>
/// The main pane's special-pack button (its action is MainPane's SpecialPackAction): shown while a
/// promo pack runs, taken down when it ends.
/// </summary>
public class PromoPackMainDisplay : MonoBehaviour
{
	public GameObject button;

	public void Refresh()
	{
		button.SetActive(DataManager.Instance.promoPackManager.IsPromoOngoing);
	}

	private void Update()
	{
		if (button.activeSelf && !DataManager.Instance.promoPackManager.IsPromoOngoing)
		{
			button.SetActive(false);
		}
	}
}
