using UnityEngine;

public class AdColonyRewardAmountDisplay : MonoBehaviour
{
    public const int VIDEO_REWARD_AMOUNT = 3;

    public TextMesh display;
    public static AdColonyRewardAmountDisplay instance;

    void Awake ()
    {
        // Each newly awakened component replaces the earlier static instance.
        instance = this;
        // Falls back to a TextMesh on this GameObject when none was assigned.
        if (null == display) {
            display = GetComponent<TextMesh>();
        }
        SetRewardAmount (VIDEO_REWARD_AMOUNT);
    }

    void OnDestroy()
    {
    }

    public void SetRewardAmount(int amount)
    {
        // With no TextMesh found, the amount is not shown.
        if (null != display) {
            display.text = amount.ToString();
        }      
    }
}
