using UnityEngine;

/// <summary>
/// The minimap camera; PlayerHUD keeps the minimap off, so Create is never reached.
/// </summary>
public class MinimapCam : MonoBehaviour
{
	public static MinimapCam Create()
	{
		return new GameObject("MinimapCam").AddComponent<MinimapCam>();
	}
}
