/*
 * Wraps Unity Ads for the rest of the game. The single instance survives scene loads, shows the
 * banner through a BannerAds component on the same object, limits interstitials and passes
 * finished rewarded videos on to the single-player controller.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;
    /// <summary>
    /// Counts ShowInters calls. Only even counts may show an ad, so calls 0, 2 and 4 can show one
    /// while calls 1, 3 and 5 never do.
    /// </summary>
    int countI=0;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;

        DontDestroyOnLoad(this);
    }

    public bool cekAds() {
        return Advertisement.IsReady("rewardedVideo");
    }

    public void ShowBanner() {
        GetComponent<BannerAds>().loadBanner();
    }

    public void ShowInters() {
        if (Advertisement.IsReady() && countI%2==0)
        {
            Advertisement.Show();
        }
        countI++;
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Only a finished view in single-player mode (GameMode 0) is passed on. Skips, failures and
    /// multiplayer views are only logged.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                if (GlobalVarS.GameMode == 0)
                {
                    SingleS.instance.hasilAds();
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
