/*
 * Lock overlay spawned under a parent from a given prefab path; it shows a completion target, so
 * SetCompletion(75) displays "GET 75%".
 */
using UnityEngine;

public class CompletionLockOverlay : LockOverlay
{
    public TextMesh display;

    public static CompletionLockOverlay Create(string specificPrefabPath, Transform parent, Vector3 position = default(Vector3))
    {
        return CreationHelper.SpawnLocal<CompletionLockOverlay>(specificPrefabPath, parent, position);
    }

    public void SetCompletion(int completion)
    {
        display.text = "GET " + completion + "%";
    }
}
