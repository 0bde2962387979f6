/*
 * Lists every achievement from the shared achievement manager in a scroll list and offers one
 * claim-all action for their pending rewards. Init builds one display per achievement, once. Each
 * time the pane is shown, Refresh updates every display and recomputes the total unclaimed reward,
 * and that total decides whether the claim group is visible. Claiming pays the cached total to the
 * player, marks the manager's rewards claimed, then refreshes. While the pane is visible,
 * InstantVideo promos are switched off, and they are switched back on when it hides.
 */
using UnityEngine;

public class AchievementsPane : Pane
{
    AchievementManager achievManager;
    AchievementDisplay[] achievDisplays;

    public VerticalScrollList scrollList;

    /// <summary>
    /// Set only in Refresh. ConfirmClaimAllRewards pays out this cached value, so it reflects the
    /// totals as of the last Refresh.
    /// </summary>
    Reward rewardToClaim;
    public GameObject claimGroup;

    public override void Init()
    {
        base.Init();
        achievManager = DataManager.Instance.achievementManager;
        scrollList.Init();

        SpawnAllAchievs();
    }

    protected override void WillShow()
    {
        base.WillShow();
        Refresh();

        InstantVideo.CanShowPromo(false);
    }

    public override void Refresh()
    {
        base.Refresh();

        foreach (AchievementDisplay display in achievDisplays)
        {
            display.Refresh();
        }

        rewardToClaim = achievManager.GetTotalUnclaimedReward();
        ToggleClaimOption(!rewardToClaim.IsEmpty());
    }

    public void SpawnAllAchievs()
    {
        // The array is sized from the manager's Count and filled in the order the achievements are
        // enumerated, with one display per slot.
        achievDisplays = new AchievementDisplay[achievManager.Count];

        int i = 0;
        foreach (Achievement achiev in achievManager.achievements)
        {
            AchievementDisplay display = AchievementDisplay.Create(achiev);
            achievDisplays[i] = display;
            scrollList.AddElement(display.transform, display.GetHeight());
            i++;
        }

        scrollList.RefreshEnd();
    }

    protected override void WillHide()
    {
        base.WillHide();
        InstantVideo.CanShowPromo(true);
    }

    public void ToggleClaimOption(bool enable)
    {
        if (enable)
        {
            claimGroup.SetActive(true);
        }
        else
        {
            claimGroup.SetActive(false);
        }
    }

    void ClaimAllRewards()
    {
        ConfirmClaimAllRewards();
    }

    void ConfirmClaimAllRewards()
    {
        // The reward is added before the rewards are marked claimed. The following Refresh then
        // recomputes the total, so the claim option follows the new state.
        PlayerData.AddReward(rewardToClaim);
        achievManager.MarkRewardsClaimed();
        Refresh();
    }
}
