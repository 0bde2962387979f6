using UnityEngine;

public static class Device
{
	public static bool CanTilt()
	{
		return SystemInfo.supportsAccelerometer;
	}

	public static float ScreenAspectRaw
	{
		get { return (float)Screen.width / Screen.height; }
	}

	// Half the UI's width in world units: 5 on the 16:9 screen the menus are laid out for.
	public static float UIRange
	{
		get { return 5f * ScreenAspectRaw / (16f / 9f); }
	}

	public static bool IsConnected()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
