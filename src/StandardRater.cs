/*
 * Feeds the rater base delegates that read SessionInfo counters each time they are called. The
 * rater window counts as showable only in the Menu scene, and showing it just writes a debug log.
 */
using UnityEngine;
using MIVEFEN.Rater.Standard;

public class StandardRater : StandardRaterBase<StandardRater>
{
    public override void Init()
    {
        Init(
            () => SessionInfo.Session,
            () => SessionInfo.GameCounter,
            () => SessionInfo.GameBalance,
            () => SessionInfo.WonInARow,
            () => CanShowRaterWindow(),
            () => ShowRaterWindow()
            );
    }

    bool CanShowRaterWindow()
    {
        return Application.loadedLevelName == "Menu";
    }

    void ShowRaterWindow()
    {
        Debug.Log("+++ ShowRaterWindow");
    }


    void ReportToAnalytics(string category, string action)
    {
    }
}
