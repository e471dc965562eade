using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Unlocks the chosen car once the player has watched a rewarded video to its end.
/// </summary>
public class ShowUnityAd : MonoBehaviour
{
    public void WatchVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            PlayerPrefs.SetInt("choose" + MainController.instance.choose, 1);
            ScreenController.instance.UpdateLock();
        }
    }
}
