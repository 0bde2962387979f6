/*
 * Runs the start-up loading screen and then removes itself. Awake counts the session, counts a
 * game from the second session on, initialises globals and notes when the privacy policy closes.
 * Start launches Load, which loads the Menu scene asynchronously while filling the bar and then
 * waits for an entry interstitial. Either the ad is shown and Hide runs once it is dismissed, or
 * Hide runs at once; Hide fades the object out, and Autodestroy fires LoaderHidden and destroys
 * it. DontDestroyOnLoad keeps the loader alive across the scene load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoPubLib;
using EventExtensions;
using MIVEFEN.Other;

public class Loader : MonoBehaviour
{
    public static Loader instance;
    public static int launchCnt;

    public Transform loadingQuad;
    public LoadingBar bar;
    public float loadingSpeed = 50.0f;

    public static event EventExtensions.EventDelegate LoaderWillHide;
    public static event EventExtensions.EventDelegate LoaderHidden;

    private float adLoadTimeout = 5f;
    private bool isHiding;
    private bool privacyPolicyAccepted;
    float angle;

    public static bool IsVisible
    {
        // False when there is no loader or once Hide has started, even while the fade is still
        // running.
        get { return instance && !instance.isHiding; }
    }

    private void Awake()
    {
        instance = this;

        SessionInfo.AddSession(false);

        if (SessionInfo.Session > 1)
        {
            AdManager.IncrementGameCounter();
        }

        bar.Init();
        bar.SetProgress(0.1f);

        Global.Init();

        bar.SetProgress(0.2f);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DontDestroyOnLoad(gameObject);
        // The argument is ignored: any close of the privacy policy lets the ad wait finish.
        Info.PrivacyPolicy.onClosed += (bool b) => { privacyPolicyAccepted = true; };
    }

    void Start()
    {
        Application.backgroundLoadingPriority = ThreadPriority.Low;

        this.StartCoroutine(Load);

        Global.LateInit();
    }

    IEnumerator Load()
    {
        AsyncOperation asyncOp = Application.LoadLevelAsync("Menu");
        while (!asyncOp.isDone)
        {
            // Scene progress fills 0.2 to 0.8 of the bar; a progress of 0.5 gives 0.5.
            bar.SetProgress(asyncOp.progress * 0.6f + 0.2f);
            yield return null;
        }

        yield return this.StartCoroutine(WaitForInterstitialCache);
    }

    private IEnumerator WaitForInterstitialCache()
    {
        float timeout = adLoadTimeout;
        if (ShouldWaitForAd())
        {
            while (!IsInterstitialCached() && timeout > 0.0f)
            {
                timeout -= Time.deltaTime;
                // Fills the bar from 0.8 to 1.0 as the timeout runs down; 2.5 s left of 5 gives
                // 0.9.
                bar.SetProgress(1.0f - timeout / adLoadTimeout * 0.2f);
                yield return null;
            }
            while (!privacyPolicyAccepted)
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.3f);

            if (IsInterstitialCached())
            {
                // Subscribed before the ad is shown so the dismissal reaches OnAdClosed, which
                // unsubscribes and hides.
                AdManager.InterstitialDismissedEvent += OnAdClosed;
                AdManager.TryShowEntryInterstitial();
            }
            else
            {
                Hide();
            }
        }
        else
        {
            Hide();
        }

        if (InstantVideo.instance != null)
        {
            InstantVideo.instance.Refresh();
        }
    }

    void OnAdClosed()
    {
        AdManager.InterstitialDismissedEvent -= OnAdClosed;
        Hide();
    }

    void Update()
    {
        loadingQuad.Rotate(0, 0, loadingSpeed * Time.deltaTime);
    }

    #region Utility
    void Hide()
    {
        LoaderWillHide.Fire();

        isHiding = true;

        iTween.FadeTo(gameObject, iTween.Hash(
            "amount", 0f,
            "time", 0.5f,
            "oncompletetarget", gameObject,
            "oncomplete", "Autodestroy"
        ));
    }

    void Autodestroy()
    {
        LoaderHidden.Fire();
        InstantVideo.CanShowPromo(true);
        Destroy(gameObject);
    }

    private bool IsInterstitialCached()
    {
        return AdManager.IsInterstitialReady();
    }

    private bool ShouldWaitForAd()
    {
        return AdManager.Instance.ShouldWaitForAd();
    }
    #endregion
}
