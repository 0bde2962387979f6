/*
 * Makes a menu button's material speed show whether any achievement is still unclaimed: Refresh
 * asks the data manager and sets "_Speed" to 2.0 if so, otherwise to -1.0. Start refreshes once
 * and hooks Refresh to the completion and claim events, and OnDestroy removes both handlers so the
 * static events stop calling a destroyed button.
 */
using UnityEngine;

public class AchievementsButton : MenuButton
{
    public Material mat;
    public Color from;
    public Color to;
    public float speed;

	void Start ()
    {
        Refresh();

        AchievementManager.AchievementCompleted += AchievementCompleted;
        AchievementManager.AchievementsClaimed += AchievementClaimed;
	}

    void AchievementCompleted(AchievementID achiev)
    {
        Refresh();
    }

    void AchievementClaimed()
    {
        Refresh();
    }

    void Refresh()
    {
        bool anyUnclaimedAchievementFound = DataManager.Instance.achievementManager.HasAnyUnclaimed();
        if (anyUnclaimedAchievementFound)
        {
            mat.SetFloat("_Speed", 2.0f);
        }
        else
        {
            mat.SetFloat("_Speed", -1.0f);
        }
    }

    void OnDestroy()
    {
        AchievementManager.AchievementCompleted -= AchievementCompleted;
        AchievementManager.AchievementsClaimed -= AchievementClaimed;
    }
}
