/*
 * Bar showing gold, VIP, displayed level and XP progress, kept current by PlayerData.ChangedEvent
 * from Start until OnDestroy. Changes animate while the bar is showing and apply instantly when
 * hidden; lastXP and lastLevel hold the values from the previous refresh, so the XP bar knows how
 * many levels were crossed. The shop button is visible only when the shop is allowed and no reward
 * window is shown.
 */
using UnityEngine;

public class PlayerInfoBar : MonoBehaviour
{
    public bool isShowing;

    public static PlayerInfoBar instance;

    public PlayerInfoBarItem goldDisplay;
    public PlayerInfoBarItem vipDisplay;
    public PlayerInfoBarItem levelDisplay;
    public ProgressBar xpBarDisplay;

    public GameObject shopButton;

    private bool isRewardWindowShown;
    private bool isShopAllowed = true;

    private int lastXP, lastLevel;

    public bool IsShopAllowed
    {
        set
        {
            isShopAllowed = value;
            RefreshShopButton();
        }
    }

    public bool IsRewardWindowShown
    {
        set
        {
            isRewardWindowShown = value;
            RefreshShopButton();
        }
    }

    /// <summary>
    /// Must be called for instance to be set; Awake does not assign it.
    /// </summary>
    public void Init()
    {
        instance = this;
    }

    void Awake()
    {
        isShowing = gameObject.activeSelf;
    }

    void Start()
    {
        RefreshImmediate();

        lastXP = PlayerData.Xp;
        lastLevel = PlayerData.Level;

        PlayerData.ChangedEvent += Refresh;
        PlayerData.InsufficientGoldEvent += InsufficientGold;
        PlayerData.InsufficientVipEvent += InsufficientVip;
    }

    void OnDestroy()
    {
        PlayerData.ChangedEvent -= Refresh;
        PlayerData.InsufficientGoldEvent -= InsufficientGold;
        PlayerData.InsufficientVipEvent -= InsufficientVip;
    }

    private void Refresh()
    {
        if (isShowing)
        {
            RefreshAnimated();
        }
        else
        {
            RefreshImmediate();
        }

        // Recorded after the refresh, so the next animated refresh compares against these values.
        lastXP = PlayerData.Xp;
        lastLevel = PlayerData.Level;
    }

    private void RefreshImmediate()
    {
        goldDisplay.SetImmediate(PlayerData.Gold);
        vipDisplay.SetImmediate(PlayerData.Vip);
        // The displayed level is PlayerData.Level plus one, so 4 shows as 5.
        levelDisplay.SetImmediate(PlayerData.Level + 1);
        xpBarDisplay.SetImmediate(PlayerData.LevelProgress);
    }

    private void RefreshAnimated()
    {
        goldDisplay.SetAnimated(PlayerData.Gold);
        vipDisplay.SetAnimated(PlayerData.Vip);
        levelDisplay.SetAnimated(PlayerData.Level + 1);
        if (PlayerData.Xp != lastXP || PlayerData.Level != lastLevel)
        {
            // Adding the levels gained lets the wrapping ProgressBar run past 1: going from 0.8 at
            // level 2 to 0.3 at level 3 gives a target of 1.3, so the bar fills, wraps to 0 and
            // stops at 0.3.
            int levelsGained = PlayerData.Level - lastLevel;
            xpBarDisplay.SetAnimated(PlayerData.LevelProgress + levelsGained);
        }
    }

    public void Show()
    {
        isShowing = true;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        // Finishing the animations snaps each display to its target before the object is
        // deactivated.
        goldDisplay.StopAnimation();
        vipDisplay.StopAnimation();
        levelDisplay.StopAnimation();
        xpBarDisplay.StopAnimation();

        isShowing = false;
        gameObject.SetActive(false);
    }

    private void InsufficientGold()
    {
    }

    private void InsufficientVip()
    {
    }

    private void ToggleShopButton(bool show)
    {
        shopButton.SetActive(show);
    }

    private void DebugExpAction()
    {
        PlayerData.AddExp(200);
    }

    private void ShopAction()
    {
        MenuControl.instance.ShowShop();
    }

	private void RefreshShopButton()
	{
		this.ToggleShopButton(this.isShopAllowed && !this.isRewardWindowShown); 
	}
}
