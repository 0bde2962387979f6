using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's side of the engine: starts the game, runs frames and works the touch screen and
/// the back key as a person would. Frames run at 30 a second of game time; nothing here sleeps.
/// </summary>
public static class Host
{
	public const float FrameTime = 1f / 30;

	static readonly Vector3 centre = new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2, 0);
	static MonoBehaviour held;		// the touchable under the finger, while it stays down

	/// <summary>
	/// Saved preferences and cloud save from these files, then the Loader scene.
	/// </summary>
	public static void Start(string prefsPath, string cloudPath)
	{
		Engine.PlayerPrefsPath = prefsPath;
		CloudStorage.FilePath = cloudPath;
		Scenes.Register();
		Engine.LoadScene("Loader");
	}

	public static void Frame()
	{
		Engine.Frame(FrameTime);
	}

	/// <summary>
	/// Runs frames for that many seconds of game time.
	/// </summary>
	public static void Step(float seconds)
	{
		for (float t = 0; t < seconds - FrameTime / 2 && !Engine.QuitRequested; t += FrameTime)
			Frame();
	}

	/// <summary>
	/// Touches the n-th (from 1) active touchable named name: down, a frame, up, a frame.
	/// </summary>
	public static void Tap(string name, int n = 1)
	{
		Down(name, n);
		Release();
	}

	/// <summary>
	/// Puts a finger on the touchable and moves it by dx, dy pixels over a few frames; it stays down.
	/// </summary>
	public static void Drag(string name, float dx, float dy)
	{
		Down(name, 1);
		const int steps = 5;
		for (int i = 1; i <= steps && held; i++)
		{
			Engine.MousePosition = centre + new Vector3(dx, dy, 0) * i / steps;
			if (held is Touchable touchable)
				touchable.OnTouchDrag();
			else
				((MultiTouchable)held).OnTouchDrag(Engine.MousePosition);
			Frame();
		}
	}

	/// <summary>
	/// Lifts the finger, then a frame.
	/// </summary>
	public static void Release()
	{
		if (held)
		{
			if (held is Touchable touchable)
				touchable.OnTouchUp();
			else
				((MultiTouchable)held).OnTouchUp();
		}
		held = null;
		Frame();
	}

	public static void Back()
	{
		Engine.PressBack();
		Frame();
	}

	/// <summary>
	/// The device's home button (paused) or the return to the game, then a frame.
	/// </summary>
	public static void Pause(bool paused)
	{
		Engine.Pause(paused);
		Frame();
	}

	public static string Screen()
	{
		return Engine.ReadScreen();
	}

	public static void Quit()
	{
		Engine.Quit();
	}

	/// <summary>
	/// A tap or drag on a name that no active touchable has.
	/// </summary>
	public class NoTouchable : Exception
	{
		public NoTouchable(string message) : base(message)
		{
		}
	}

	static void Down(string name, int n)
	{
		if (held)
			Release();
		MonoBehaviour target = Active(name).ElementAtOrDefault(n - 1);
		if (target == null)
			throw new NoTouchable("no active touchable named " + name + (n > 1 ? " #" + n : "") + "; active: "
				+ string.Join(" ", Active(null).Select(t => t.gameObject.name).Distinct()));
		held = target;
		Engine.MousePosition = centre;
		if (target is Touchable touchable)
			touchable.OnTouchDown();
		else
			((MultiTouchable)target).OnTouchDown(centre);
		Frame();
	}

	static IEnumerable<MonoBehaviour> Active(string name)
	{
		foreach (GameObject go in Engine.AllObjects())
		{
			if ((name == null || go.name == name) && go.activeInHierarchy)
			{
				MonoBehaviour touchable = (MonoBehaviour)go.GetComponent<Touchable>() ?? go.GetComponent<MultiTouchable>();
				if (touchable != null && touchable.enabled)
					yield return touchable;
			}
		}
	}
}
