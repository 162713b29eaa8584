/*
 * Wraps interstitial and rewarded-video calls to the current Android activity through
 * AndroidJavaObject calls. Init must run first, since both readiness checks return false until it
 * sets mInitialized. Each shown ad increments a persisted counter in DataManager and sets
 * ignoreAdOnce, so the next resume skips the return-to-app interstitial. A rewarded callback is
 * stored when the video is requested and fired at most once by onWordRewardedVideoAdRewarded.
 * OnApplicationPause records the pause time and, on resume, shows an interstitial if more than a
 * minute has passed.
 */
using UnityEngine;
using UnityEngine.UI;
using ThirdParty.Debug;
using Framework.Tools;
using WordTown.Manager;

public class ADManager : MonoSingleton<ADManager>
{
    private AndroidJavaClass mUnityPlayerClass;
    
    private AndroidJavaObject mCurrentActivity;

    /// <summary>
    /// Set after any ad is shown and cleared by the next resume, which then skips its interstitial.
    /// </summary>
    public bool ignoreAdOnce;
    private bool mInitialized;
    /// <summary>
    /// Held from ShowRewardVideo until the reward notification arrives; a newer request overwrites
    /// one that has not fired yet.
    /// </summary>
    private System.Action mVideoAdRewardedCallback;
    private System.DateTime mPauseTime;

    public void Init()
    {
        mUnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mCurrentActivity = mUnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        mCurrentActivity.Call("InitInterstitial");
        // Any held count of prop 10024 skips LevelSuccessInterstitial setup here and blocks every
        // interstitial in ShowInterstitial, including the resume path; rewarded videos are not
        // affected.
        if (!HaveRemoveAdsProp())
        {
            Singleton<LevelSuccessInterstitial>.Instance.Init();
        }
        mInitialized = true;
    }

    public static bool HaveRemoveAdsProp()
    {
        return DataManager.Player.GetPropCount(10024) > 0;
    }

    public void ShowInterstitial()
    {
        Log.Info("ShowInterstitial");
        if (HaveRemoveAdsProp())
        {
            Log.Info("HaveRemoveAdsProp");
            return;
        }

         if(IsInterstitialReady())
        {
            // The counter is read, incremented and written back; for example, a stored 4 becomes
            // 5, and a missing key starts from 0.
            int tTpVideo = Singleton<DataManager>.Instance.GetInt("TpVideo", 0);
            tTpVideo++;
            Singleton<DataManager>.Instance.SetInt("TpVideo", tTpVideo);
            mCurrentActivity.Call("showInterstitial", "complete");
            ignoreAdOnce = true;
        } else
        {
            Log.Info("Interstitial is not Ready");
        }
    }

    private bool IsInterstitialReady()
    {
        if (!mInitialized)
        {
            return false;
        }
           
        return mCurrentActivity.Call<bool>("isInterstitialReady", "complete");
    }

    public void ShowRewardVideo(System.Action pVideoAdRewardedCallback)
    {
        Log.Info("ShowRewardVideo");
         if (IsRewardedVideoReady())
        {
            int tItVideo = Singleton<DataManager>.Instance.GetInt("ItVideo", 0);
            tItVideo++;
            Singleton<DataManager>.Instance.SetInt("ItVideo", tItVideo);
            mVideoAdRewardedCallback = pVideoAdRewardedCallback;
            mCurrentActivity.Call("showRewardVideo");
            ignoreAdOnce = true;
        } else
        {
            Log.Info("Rewarded Video is not Ready");
        }
    }

    private bool IsRewardedVideoReady()
    {
        if (mInitialized)
        {
            return mCurrentActivity.Call<bool>("isRewardedVideoReady");
        }
        else
        {
            return false;
        }
    }

    public void onWordRewardedVideoAdRewarded(string info)
    {
        Log.Info("onWordRewardedVideoAdRewarded: ------------" + info);
        if (mVideoAdRewardedCallback != null)
        {
            // Cleared right after invoking, so a repeated reward notification cannot grant the
            // reward twice.
            mVideoAdRewardedCallback(); mVideoAdRewardedCallback = null;
        }
    }

    private void OnApplicationPause(bool pause)
    {
        Log.Info("OnApplicationPause : " + pause);
        if (pause)
        {
            mPauseTime = System.DateTime.Now;
        }
        else
        {
            ShowBackToInterstitialAd();
        }
    }

    private void ShowBackToInterstitialAd()
    {
        if (ignoreAdOnce)
        {
            ignoreAdOnce = false;
            return;
        }

        // Only an absence longer than one minute triggers an ad; for example, 90 seconds away
        // gives TotalMinutes 1.5. If no pause was recorded, mPauseTime is default(DateTime), so
        // the span is huge.
        System.TimeSpan span = System.DateTime.Now - mPauseTime;
        if (span.TotalMinutes > 1)
        {
            ShowInterstitial();
        }
    }

}
