/*
 * Shows and hides a single "AdLoader" prefab instance. It is created under the persistent anchor
 * on the first Show and stays inactive until it is needed.
 */
using UnityEngine;


public class LoaderAdHack : MonoBehaviour
{
	private static GameObject loaderObj;

	private static void Create()
	{
		loaderObj = Instantiate(Resources.Load("AdLoader")) as GameObject;
		loaderObj.transform.parent = PersistentAnchor.Get();
		loaderObj.SetActive(false);
	}

	public static void Show()
	{
		if (loaderObj == null)
			Create();

		loaderObj.SetActive(true);
	}

	public static void Hide()
	{
		// Hide before any Show finds no object and does nothing.
		if (loaderObj != null)
			loaderObj.SetActive(false);
	}
}
