/*
 * Race results pane that, when shown for a finished race, fills one row per racer, hides spare
 * rows, shows the total reward and a congratulations banner, and blocks the shop button. The
 * reward is claimed in Back, which is reached through Continue after any interstitial ad or
 * through PrepareToHide, and CanHide stays false until then.
 */
using AdsImplementations;
using MoPubLib;
using MIVEFEN.MoPubLib;
using UnityEngine;

public class ResultsPane : Pane
{
	public ResultsPaneItem[] resultItems;
	public ResultsPaneReward rewardDisplay;
	private Reward reward;

	public GameObject congratsObject;
	public TextMesh variableLabel;
	public ResultsGoalTiers goalTiers;

	private bool rewardsClaimed;

	public override void Init()
	{
		base.Init();
	}

	protected override void WillShow()
	{
		base.WillShow();

		PlayerInfoBar.instance.IsShopAllowed = false;

		if (RaceData.IsCurrentFinished())
		{
			RaceData raceData = RaceData.current;
			RaceResult[] results = raceData.racerResults;

			// Rows follow racerResults order, and racerID picks the racer's name and car.
			if (raceData.raceType != RaceType.Checkpoints)
			{
				for (int i = 0; i < raceData.RacerCount; i++)
				{
					RaceResult result = results[i];
					RacePlayerData racer = raceData.racers[result.racerID];

					// In elimination races only the first row shows a result; all the others read
					// Eliminated.
					if (raceData.raceType == RaceType.Elimination && i != 0)
					{
						resultItems[i].Show(i, racer.name, "Eliminated", racer.carParams.displayName, racer.carParams.power, result.cancelled);
					}
					else if (result.destroyed)
					{
						resultItems[i].Show(i, racer.name, "Destroyed", racer.carParams.displayName, racer.carParams.power, result.cancelled);
					}
					else
					{
						resultItems[i].Show(i, racer.name, result.time, racer.carParams.displayName, racer.carParams.power, result.cancelled);
					}
				}
			}
			else
			{
				for (int i = 0; i < raceData.RacerCount; i++)
				{
					RaceResult result = results[i];
					RacePlayerData racer = raceData.racers[result.racerID];
					resultItems[i].ShowWithGoal(i, racer.name, result.otherGoalCount, racer.carParams.displayName, racer.carParams.power, result.cancelled);
				}

				this.SetLabelsForCheckpoints();

				Goal goal = raceData.map.goal;
				// Needs at least three goal steps; the tiers show the first three values.
				goalTiers.Show(goal.steps[0].value.ToString(), goal.steps[1].value.ToString(), goal.steps[2].value.ToString());
			}

			// hide the boxes that aren't used
			for (int i = raceData.RacerCount; i < resultItems.Length; i++)
			{
				resultItems[i].Hide();
			}

			// The reward is kept so that Claim adds the same amount that was displayed.
			this.reward = raceData.GetTotalReward();
       this.rewardDisplay.Set(reward);

			this.SetCongrats(raceData);
		}
	}

	private void SetLabelsForCheckpoints()
	{
		variableLabel.text = "Checkpoints";
	}

	private void SetCongrats(RaceData raceData)
	{
		if (raceData.raceType != RaceType.Checkpoints)
		{
			// The banner shows only when racer ID 0 holds first place; checkpoint races never show
			// it.
			bool shouldShow = raceData.racerResults[0].racerID == 0;
			this.congratsObject.SetActive(shouldShow);
		}
		else
		{
			this.congratsObject.SetActive(false);
		}
	}

	private void Claim()
	{
		RaceData raceData = RaceData.current;
		raceData.MarkRewardAsCollected();
		// The map cooldown starts and the map is saved before the reward is added.
		raceData.map.StartCooldown();
		raceData.map.Save();

		PlayerData.AddReward(this.reward);
		
		AchievementManager achMan = DataManager.Instance.achievementManager;
		achMan.CheckForTrophies();

		if (!RaceData.current.playerReceivedAnyDamage)
		{
			achMan.IncrementNoDamageRaces();
		}
	}

	private void ContinueAction()
	{
		// Subscribed before trying the ad, so a dismissal returns through Back;
		// TryShowInGameInterstitial is only called when ads are enabled.
		AdManagerBase<AdManager>.InterstitialDismissedEvent += this.InterstitialClosed;
		if (AdManagerBase<AdManager>.Instance.AdsEnabled && AdManagerBase<AdManager>.TryShowInGameInterstitial())
		{
			LoaderAdHack.Show();
		}
		else
		{
			this.Back();
		}
	}

	private void InterstitialClosed()
	{
		this.Back();
	}

	public override bool CanHide()
	{
		return this.rewardsClaimed && base.CanHide();
	}

	public override void PrepareToHide()
	{
		base.PrepareToHide();
		this.Back();
	}

	protected override void Back()
	{
		// Setting rewardsClaimed lets CanHide pass; Back then claims the reward, leaves the
		// results and drops the ad subscription.
		this.rewardsClaimed = true;
		this.Claim();

		MenuControl.instance.LeftResults();

		AdManagerBase<AdManager>.InterstitialDismissedEvent -= this.InterstitialClosed;
		LoaderAdHack.Hide();
	}

	protected override void WillHide()
	{
		PlayerInfoBar.instance.IsShopAllowed = true;

		base.WillHide();
	}
}
