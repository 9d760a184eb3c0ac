using UnityEngine;
using UnityEngine.SceneManagement;

public class MiverioS : MonoBehaviour
{
    void Awake()
    {
        // Set up configuration with debug logs turned on.
        // Note - use DebugLogEnabled only during development, not for
        // shipping production builds.
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
            .Build();
        // The configuration must be registered before Activate makes Play Games the Social
        // platform.
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);

        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

        // Activate the Google Play Games platform
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    /// <summary>
    /// This loads the menu, starts the background music and requests an interstitial. Only
    /// even-numbered requests to AdsManager can show one.
    /// </summary>
    public void kelarAnimMiverio() {
        SceneManager.LoadScene("MenuS");
        SoundManager.playSound("BGM");
        AdsManager.instance.ShowInters();
        AdsManager.instance.ShowBanner();
    }
}
