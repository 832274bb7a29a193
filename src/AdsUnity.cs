using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded video through Unity Ads: ShowVideoAds plays the video of placementId, with adsBlock
/// covering the screen (catching touches) until the video's result comes back.
/// </summary>
public class AdsUnity : MonoBehaviour
{
    private const string gameId = "YOUR_UNITY_ADS_GAME_ID";

    public GameObject adsBlock;
    public string placementId = "rewardedVideo";

    void Start()
    {
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId, false);
        }
    }

    public void ShowVideoAds()
    {
        if (!Advertisement.IsReady(placementId))
        {
            Debug.Log("AdsUnity: " + placementId + " is not ready");
            return;
        }

        if (adsBlock != null)
        {
            adsBlock.SetActive(true);
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(placementId, options);
    }

    private void HandleShowResult(ShowResult result)
    {
        if (adsBlock != null)
        {
            adsBlock.SetActive(false);
        }
        Debug.Log("AdsUnity: " + placementId + " " + result);
    }
}
