/*
 * Keeps one persistent ad controller that shows rewarded and interstitial ads, muting music while
 * an ad runs and restoring audio preferences afterwards. An interstitial needs its cooldown date
 * to have passed, the player to have rated, and the play-time budget, drained by finished runs, to
 * be below zero. Both ad kinds share one success callback field, so starting one replaces any
 * pending callback from the other.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;



/// <summary>
/// https://developer.unity.com/ads/unity-ads-versions
/// https://unityads.unity3d.com/help/unity/rewarded-video#Example
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager Instance;

    private const string AndroidAppKey = "YOUR_ANDROID_GAME_ID";
	private const string IOsAppKey = "YOUR_IOS_GAME_ID";
    public string placementId = "rewardedVideo";
    private string _appKey;
    private bool _init;

    private Action _onVideoViewEvent;
    private Action _onAdFailedOrSkipEvent;

    void Awake()
    {
        if (Instance == null) 
        {
            Instance = this;
            // The first interstitial can only come four minutes after this object wakes.
            NextAdDate = DateTime.Now.AddMinutes(4);

            DontDestroyOnLoad(gameObject);
            Initialize();
        }
        else 
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        Debug.Log("GAME OBJECT NAME ADUTILS "+gameObject.name);
    }

    private void Initialize()
    {
        if (_init) 
        {
            return;
        }
        _init = true;

        _appKey = AndroidAppKey;

        m_remaingEffectifPlayTime = 30.0f;
        Advertisement.Initialize(_appKey);
    }

    public bool IsAdAvailable()
    {
        return !AdUtils.getIsRemoveAd();
    }

    private bool _adAvailable;

    public void ShowRewardedVideo(Action onAdSuccessFullyComplete, Action onAdFailOrSkipped, string placementName = null)
    {
        // placementName, when given, must be the name of an AdUtils.AdType member, because
        // Enum.Parse throws otherwise; without one the type stays as it was.
        if (placementName != null)
        {
            AdUtils.type = (AdUtils.AdType)Enum.Parse(typeof(AdUtils.AdType), placementName);
        }
        // Showing a rewarded ad pushes the next interstitial back fifteen minutes.
        NextAdDate = DateTime.Now.AddMinutes(15);

        AudioSaveManager.MuteMusic(); 

        _onVideoViewEvent = onAdSuccessFullyComplete;
        _onAdFailedOrSkipEvent = onAdFailOrSkipped;

        ShowOptions options = new ShowOptions();
        options.resultCallback = RewardedVideoAdClosedEvent;
        AdUtils.loadRewardVideoAd();
        Debug.Log("ShowRewardVideo"+gameObject.name);
    }

    /// <summary>
    /// A Finished result runs the success callback, and Skipped or Failed runs the other one. Audio
    /// preferences are restored in both cases.
    /// </summary>
    private void RewardedVideoAdClosedEvent(ShowResult result)
    {
        Debug.Log("RewardedVideoAdClosedEvent");
        if(result == ShowResult.Finished)
        {
            if (_onVideoViewEvent != null)
            {
                _onVideoViewEvent();
            }
        }
        else
        {
            if(_onAdFailedOrSkipEvent != null)
            {
                _onAdFailedOrSkipEvent();
            }
        }

        AudioSaveManager.LoadAudioPreferences();
    }

    public bool CanHaveInterstitial()
    {
        // All three conditions must hold. For example, after ShowInterstitial the budget is 20;
        // runs of 12 and 9 seconds leave -1, so once the cooldown has passed and the player has
        // rated, an interstitial is allowed.
        return NextAdDate < DateTime.Now && SaveManager.instance.HasRated() && m_remaingEffectifPlayTime < 0;
    }

    public DateTime NextAdDate;

    public void ShowInterstitial(Action onAdSuccessFullyComplete)
    {
        
        m_remaingEffectifPlayTime = RUN_TIME_LIMIT;
        Debug.Log("Show video");
        // The cooldown, in minutes, comes from remote settings and defaults to 4.
        float interstialDelay = RemoteSettings.GetFloat("interstial-cooldown", 4);
        Debug.Log("Interstial cooldown = "+interstialDelay);
        NextAdDate = DateTime.Now.AddMinutes(interstialDelay);
        AudioSaveManager.MuteMusic(); 
        _onVideoViewEvent = onAdSuccessFullyComplete;
        Advertisement.Show("video", new ShowOptions() { resultCallback = InterstialVideoAdClosedEvent });
    }

    private void InterstialVideoAdClosedEvent(ShowResult result)
    {
        
        AudioSaveManager.LoadAudioPreferences();
        // Runs whatever the result was, so the caller continues whether or not the ad finished.
        _onVideoViewEvent();
    }

    public const float RUN_TIME_LIMIT = 20.0f;
    public float m_remaingEffectifPlayTime;

    /// <summary>
    /// Subtracts each run's duration from the budget that CanHaveInterstitial checks.
    /// </summary>
    public void OnRunFinished(float runTime){
        m_remaingEffectifPlayTime -= runTime;
    }

    /// <summary>
    /// Reports a rewarded ad's outcome through the same handler that a shown ad's result goes
    /// through.
    /// </summary>
    public void SuccessVideoAd()
    {
        RewardedVideoAdClosedEvent(ShowResult.Finished);
    }

    public void FailVideoAd()
    {
        RewardedVideoAdClosedEvent(ShowResult.Failed);
    }

}
