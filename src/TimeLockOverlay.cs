/*
 * Lock overlay with a countdown. Countdown activates it, shows the time at once, cancels any
 * earlier invoke and schedules Refresh to repeat through InvokeRepeating.
 */
using UnityEngine;

public class TimeLockOverlay : LockOverlay
{
    const string prefabPath = "UI/Replay/_UnlockTime";
    public TextMesh label;
    public TextMesh display;

    public static TimeLockOverlay Create(Transform parent, Vector3 position = default(Vector3))
    {
        return CreationHelper.SpawnLocal<TimeLockOverlay>(prefabPath, parent, position);
    }

    public static TimeLockOverlay Create(string specificPrefabPath, Transform parent, Vector3 position = default(Vector3))
    {
        return CreationHelper.SpawnLocal<TimeLockOverlay>(specificPrefabPath, parent, position);
    }

    int secondsToGo;

    public void Countdown(int seconds)
    {
        gameObject.SetActive(true);
        // Refresh shows the value and then decrements it, so Countdown(10) first shows 11, then
        // one less on each Refresh, and stays on 0 once it gets there.
        secondsToGo = seconds + 1;
        Refresh();
        if (IsInvoking())
            CancelInvoke();
        this.InvokeRepeating(Refresh,1,1);
    }

    private void Refresh()
    {
        display.text = Helper.SecondsToTimeString(secondsToGo);
        secondsToGo--;
        secondsToGo = Mathf.Max(0, secondsToGo);
    }
}
