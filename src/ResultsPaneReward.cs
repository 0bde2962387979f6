using UnityEngine;

/// <summary>
/// The reward of the race on the results pane; the VIP line shows only when there are VIP cards.
/// </summary>
public class ResultsPaneReward : MonoBehaviour
{
	public TextMesh goldLabel;
	public TextMesh expLabel;
	public TextMesh vipLabel;

	public void Set(Reward reward)
	{
		goldLabel.text = reward.Gold.ToString("n0", Helper.numberFormatter);
		expLabel.text = reward.Exp.ToString("n0", Helper.numberFormatter);
		vipLabel.text = reward.Vip.ToString();
		vipLabel.gameObject.SetActive(reward.Vip > 0);
	}
}
