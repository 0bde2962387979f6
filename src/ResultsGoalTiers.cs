using UnityEngine;

/// <summary>
/// The checkpoints each goal tier asks for, shown on the results of a checkpoint race.
/// </summary>
public class ResultsGoalTiers : MonoBehaviour
{
	public TextMesh bronzeLabel;
	public TextMesh silverLabel;
	public TextMesh goldLabel;

	public void Show(string bronze, string silver, string gold)
	{
		gameObject.SetActive(true);
		bronzeLabel.text = bronze;
		silverLabel.text = silver;
		goldLabel.text = gold;
	}
}
