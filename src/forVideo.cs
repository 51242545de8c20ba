/*
 * Sets up three video ad services and grants a continue when a video is watched to the end.
 * PressVideo uses the first ready service, in the order Chartboost rewarded video, then Unity Ads,
 * then Vungle. It does nothing while the rate panel is open. Each service's completion path ends
 * in VideoEnd, which counts the video and sets Restart.iscontinue.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using ChartboostSDK;

public class forVideo : MonoBehaviour {

	/// <summary>
	/// Static and only ever increased here, so after one finished video PressVideo plays no more.
	/// </summary>
	public static int countenter = 0;
	string zoneID;
	// Use this for initialization
	void Start () 
	{
		if(Application.platform == RuntimePlatform.Android ){
			Advertisement.allowPrecache = true; 
			Advertisement.Initialize ("UNITY_ADS_ANDROID_GAME_ID");
		}
		else{
			Advertisement.allowPrecache = true; 
			Advertisement.Initialize ("UNITY_ADS_IOS_GAME_ID");
		}
		try 
		{
			ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
			ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
			// Chartboost reports a finished rewarded video through this event; any exception
			// during this setup is swallowed.
			ChartboostSDK.Chartboost.didCompleteRewardedVideo += DidCompleteRewardedVideo;
		}catch (Exception ex) {}

		Vungle.init("android", "VUNGLE_APP_ID");
		initializeEventHandlers();
	}
	//----------------> Vungle video stages <----------------//


	private static Action videoStartedAction;
	private static Action<bool> videoFinishedAction;
	private static Action<string> logAction;

	void initializeEventHandlers()
	{
		Vungle.onAdStartedEvent += () => 
		{
		};
		// Vungle's finish event calls VideoEnd whatever its args hold.
		Vungle.onAdFinishedEvent += (args) =>  
		{
			VideoEnd ();
		};
		Vungle.adPlayableEvent += (adPlayable) => 
		{
		};
		Vungle.onLogEvent += (log) => 
		{
		};
	}

	//----------------<Vungle video stages>----------------//
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	public void PressVideo()
	{
		if (! forRate.israteopen && countenter == 0) {
			if (ChartboostSDK.Chartboost.hasRewardedVideo (ChartboostSDK.CBLocation.Default)) {
				ChartboostSDK.Chartboost.showRewardedVideo (ChartboostSDK.CBLocation.Default);
				MyAnalytics.MainAnalytics (
					"Chartboost_video_started",
					string.Empty
				);
			} else if (Advertisement.isReady ()) {
				MyAnalytics.MainAnalytics (
					"Unity_video_started",
					string.Empty
				);
				ShowOptions options = new ShowOptions();
				options.pause = false;
				// Only a finished Unity Ads video calls VideoEnd; skipped or failed ones grant
				// nothing.
				options.resultCallback = result => {
					switch (result)
					{
					case ShowResult.Failed:
						break;
					case ShowResult.Finished:
						VideoEnd();
						break;
					case ShowResult.Skipped:
						break;
					}
				};
				Advertisement.Show (null, options);
			} else if (Vungle.isAdvertAvailable ()) {
					MyAnalytics.MainAnalytics (
						"Vungle_video_started",
						string.Empty
					);
					Vungle.playAd (false, string.Empty, 6);
			}
		}
	}
	public void DidCompleteRewardedVideo(CBLocation location, int reward) { 
		VideoEnd ();
	}
	
	void OnVideoFinished(bool ad_was_shown) {
		VideoEnd ();
	}

	void VideoEnd()
	{
		countenter++;
		Restart.iscontinue = true;
	}
}
