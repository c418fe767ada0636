/*
 * Keeps one persistent rewarded-ad object alive across scenes, initializes Unity Ads with the
 * Android game ID on Start, and on request shows the rewardedVideo placement. The ad result is
 * routed to Common, which grants the reward only when the video finishes.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class RewardAds : MonoBehaviour
{
    private bool testMode;

    private string androidRewardGameId = "YOUR_ANDROID_GAME_ID";
    private string iOSRewardGameId = string.Empty;

    private string rewardGameId;
    public static RewardAds instance;

    /// <summary>
    /// DontDestroyOnLoad keeps the first instance through scene loads, so later scenes that contain
    /// another copy destroy it and keep the original.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        rewardGameId = androidRewardGameId;

        InitUnityRewardAds();
    }

    /// <summary>
    /// Each guard logs and returns without initializing; the already-initialized check avoids a
    /// second Initialize call.
    /// </summary>
    private void InitUnityRewardAds()
    {
        if (string.IsNullOrEmpty(rewardGameId))
        {
            Debug.LogError("Failed to initialize Unity Reward Ads. Game ID is null or empty.");
            return;
        }

        if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Reward Ads. Platform not supported.");
            return;
        }

        if (Advertisement.isInitialized)
        {
            Debug.Log("Unity Reward Ads is already initialized.");
            return;
        }

        Debug.Log(string.Format("Initialize Unity Reward Ads using Game ID {0} with Test Mode {1}.", rewardGameId, (testMode ? "enabled" : "disabled")));
        Advertisement.Initialize(rewardGameId, testMode);
    }

    public void CallRewarded()
    {
        string myPlacementId = "rewardedVideo";

        // Define the options for showing the ad.
        var options = new ShowOptions();

        // Set the callbacks to the options.
        options.resultCallback = HandleShowResult;

        // Check if the ad is ready to be shown.
        if (Advertisement.IsReady(myPlacementId))
        {   // Show the rewarded ad.
            Advertisement.Show(myPlacementId, options);
        }
        else
        {   // Advertisement not ready
            Debug.Log("Unity Ads not ready !");
        }
    }

    // Handle the result of the ad view.
    private void HandleShowResult(ShowResult result)
    {
        // Skipped and Failed are both treated as a refusal; any other result value calls neither
        // Common method.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded.");
                Common.RewardSuccess();
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                Common.RewardFail();
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                Common.RewardFail();
                break;
        }
    }
}
