/*
 * Holds per-run player statistics in static members: a launch session number stored in PlayerPrefs
 * under "GameSession", and in-memory counts of games, game balance, win streak, video ad views and
 * failed purchases per id, all of which start from zero on each launch.
 */
using System.Collections.Generic;
using UnityEngine;

public class SessionInfo
{
    private static int session = 0;
    public static int Session
    {
        get
        {
            // Every read reloads the stored number and overwrites the cached field.
            session = CheckSession();
            return session;
        }
    }

    private static int gameCounter = 0;
    public static int GameCounter            { get { return gameCounter; } }

    private static int gameBalance = 0;
    public static int GameBalance              { get { return gameBalance; } }

    private static int wonInARow = 0;
    public static int WonInARow              { get { return wonInARow; } }


    private static bool sessionIncremented = false;

    private static int CheckSession()
    {
        return PlayerPrefs.HasKey("GameSession") ? PlayerPrefs.GetInt("GameSession", 0) : 0;
    }

    public static int AddSession(bool force = false)
    {
        // Only the first call in a run increments unless force is true, and later calls return the
        // cached number; a stored 4 becomes 5 just once.
        if (!sessionIncremented || force)
        {
            session = CheckSession();
            session++;
            PlayerPrefs.SetInt("GameSession", session);
            PlayerPrefs.Save();
            sessionIncremented = true;
        }

        return session;
    }

    public static int AddGameCount()
    {
        gameCounter++;
        return gameCounter;
    }

    public static int AddGameBalance()
    {
        AddWonInARow();
        gameBalance++;
        return gameBalance;
    }

    public static int RemoveGameBalance()
    {
        // A loss always ends the win streak, while the balance stops at zero instead of going
        // negative.
        EndWonInARowStreak();
        gameBalance--;
        if (gameBalance < 0)
            gameBalance = 0;
        return gameBalance;
    }

    public static int AddWonInARow()
    {
        wonInARow++;
        return wonInARow;
    }

    public static void EndWonInARowStreak()
    {
        wonInARow = 0;
    }

    public static int TimesViewedVideoAd
    {
        get;
        private set;
    }

    public static void AddVideoAdView()
    {
        TimesViewedVideoAd++;
    }

    static Dictionary<string, int> timesFailedIAPs = new Dictionary<string, int>();
    public static int GetIAPFailedTimes(string id)
    {
        int timesFailed;
        if (!timesFailedIAPs.TryGetValue(id, out timesFailed))
            timesFailed = 0;

        return timesFailed;
    }

    public static void AddIAPFailedTime(string id)
    {
        // A missing id starts at 0, so its first failure records 1, and GetIAPFailedTimes returns
        // 0 for ids never seen.
        if (!timesFailedIAPs.ContainsKey(id))
            timesFailedIAPs[id] = 0;
        timesFailedIAPs[id]++;
    }
}
