/*
 * Lock overlay spawned under a parent from a given prefab path; SetTrophy shows the sprite
 * manager's icon for the given trophy.
 */
using UnityEngine;

public class TrophyLockOverlay : LockOverlay
{
    public SpriteRenderer trophyDisplay;

    public static TrophyLockOverlay Create(string specificPrefabPath, Transform parent, Vector3 position = default(Vector3))
    {
        return CreationHelper.SpawnLocal<TrophyLockOverlay>(specificPrefabPath, parent, position);
    }

    public void SetTrophy(GoalTrophy trophy)
    {
        trophyDisplay.sprite = SpriteManager.Instance.GetTrophyIcon(trophy);
    }
}
