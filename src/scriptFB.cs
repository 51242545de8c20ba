/*
 * Signs the player in to Google Play Games and Facebook and passes the results to the
 * leaderboards. Start activates Play Games, runs Init, and authenticates, after which the saved
 * score is reported. A Facebook login starts when the static ispressfb flag is raised. Each step
 * then runs from the previous step's callback: Login, LoginCallback or FacebookInited, LoggedIn,
 * FacebookCallback, then FriendsListCallBack. Along the way it stores the token, the user id, the
 * name and the email, and appends the player's and friends' ids to Leaderboard.friendIdstr.
 * isLoginFinishCalled lets OnLoginFinished fire at most once per Login call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;


using Facebook.Unity;
using SimpleJSON;

public class scriptFB : MonoBehaviour {

    public bool isLoggedIn;

    /// <summary>
    /// The callback given to Init; Start passes null, so every call site checks it before use.
    /// </summary>
    private FacebookFinishDelegate OnLoginFinished;

    private bool isLoginFinishCalled;
	public static bool islogin;
    /// <summary>
    /// Set by other code to request a login; Update clears it and calls Login on that frame.
    /// </summary>
    public static bool ispressfb;

    public static string MyUser = string.Empty;
    public static string email = string.Empty;
    public static string fbfirstname = string.Empty;
    public static string fbname = string.Empty;
   
    
    public static string leadearboardid = string.Empty;

    private ILeaderboard m_Leaderboard;

    /// <summary>
    /// Инициализация ФБ
    /// </summary>
    /// <param name="OnLoginFinished_">Вызывается сразу после запроса на авторизацию у пользователя и при ошибке при инициализации</param>
    /// <param name="OnHideUnity">Вызывается для скрытия Unity</param>
    public void Init(FacebookFinishDelegate OnLoginFinished_ = null, HideUnityDelegate OnHideUnity = null)
    {
		Debug.Log("Fb Init()");
		
        OnLoginFinished = OnLoginFinished_;
		// When the SDK is already up, FacebookInited is called directly, so the same path runs as
		// after FB.Init.
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
			FacebookInited();
		}
		else
		{
			FB.Init(FacebookInited, OnHideUnity);
		}
    }

    public void Login()
    {
		Debug.Log("Fb Login()");
        MyAnalytics.MainAnalytics(
            "facebook_pressed",
            string.Empty
        );
		// Reset for each attempt so this attempt's outcome reaches OnLoginFinished once.
		isLoginFinishCalled = false;
        if (!FB.IsInitialized)
        {
            if (OnLoginFinished != null && !isLoginFinishCalled)
            {
                isLoginFinishCalled = true;
                try
                {
                    OnLoginFinished(false);
                }
                catch
                {
					Debug.Log("Callback error!");
                }
            }
            return;
        }

		// An existing session reports success without rerunning LoggedIn, so the profile and
		// friend list are not requested again.
		if (FB.IsLoggedIn)
		{
            if (OnLoginFinished != null && !isLoginFinishCalled)
            {
                isLoginFinishCalled = true;
                try
                {
                    OnLoginFinished(true);
                }
                catch
                {
					Debug.Log("Callback error!");
                }
            }

            return;
		}
        Debug.Log("пробуем залогиниться");
        // Asks for email and the friend list; the later friends request relies on user_friends
        // being granted.
        List<string> perms = new List<string>() { "email", "user_friends" };
        
        FB.LogInWithReadPermissions(perms, LoginCallback);
    }

	void FacebookInited()
	{
		Debug.Log("FacebookInited()");
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
			
			// A stored session is picked up here and goes straight to LoggedIn, without any login
			// dialog.
			isLoggedIn = FB.IsLoggedIn;
			if (FB.IsLoggedIn)
			{
				Debug.Log("Already logged in");

				LoggedIn();
			}
            else if (OnLoginFinished != null && !isLoginFinishCalled)
            {
                isLoginFinishCalled = true;
                try
                {
                    OnLoginFinished(false);
                }
                catch
                {
					Debug.Log("Callback error!");
                }
            }
        }
		else
		{
			Debug.Log("Failed to Initialize the Facebook SDK");

            if (OnLoginFinished != null && !isLoginFinishCalled)
            {
                isLoginFinishCalled = true;
                try
                {
                    OnLoginFinished(false);
                }
                catch
                {
					Debug.Log("Callback error!");
                }
            }
		}
	}

    void LoginCallback(ILoginResult result)
    {
		Debug.Log("LoginCallback()");

        // Checks FB.IsLoggedIn rather than the result object, so any outcome without a session is
        // treated as a cancel.
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            LoggedIn();
        }
        else
        {
            Debug.Log("User cancelled login");
		
            if (OnLoginFinished != null && !isLoginFinishCalled)
            {
                isLoginFinishCalled = true;
                try
                {
                    OnLoginFinished(false);
                }
                catch
                {
					Debug.Log("Callback error!");
                }
            }
        }
    }

	void LoggedIn()
	{
		AccessToken aToken = AccessToken.CurrentAccessToken;
        Debug.Log("Logged in() FB ID: " + aToken.UserId);
        foreach (string perm in aToken.Permissions)
        {
            Debug.Log("FB Perm: " + perm);
        }
        isLoggedIn = FB.IsLoggedIn;
        MyAnalytics.MainAnalytics(
            "facebook_entered",
            string.Empty
        );
        // The token string goes to script_for_leaderboard, and the user id goes to MyUser, which
        // ReplaseText places first in the id list.
        script_for_leaderboard.access_from_fb = aToken.TokenString;
        MyUser = aToken.UserId;
		Debug.Log("MyUser"+MyUser);
		
		// Requests the profile fields that FacebookCallback reads.
		FB.API("me?fields=id,first_name,last_name,email", HttpMethod.GET, FacebookCallback);
	
	}

    void FacebookCallback(IGraphResult result)
	{
		Debug.Log("FacebookCallback()");
        if (result.Error != null)
        {
            if (OnLoginFinished != null && !isLoginFinishCalled)
            {
                isLoginFinishCalled = true;
                try
                {
                    OnLoginFinished(false);
                }
                catch
                {
					Debug.Log("Callback error!");
                }
            }

			return;
        }

		// The email is absent when it was not granted; the login goes on without it.
		object mail;
		email = result.ResultDictionary.TryGetValue("email", out mail) ? mail.ToString() : string.Empty;

		fbfirstname = result.ResultDictionary["first_name"].ToString();
		fbname = result.ResultDictionary["last_name"].ToString();

        FB.API("/me/friends?fields=name,id", HttpMethod.GET, FriendsListCallBack);
        

		// islogin turns true once the profile is read, before the friend list has arrived.
		islogin = true;
    }

    private void ReplaseText()
    {
		Debug.Log("ReplaseText");
        string text = Leaderboard.fbfriendlist;
        var text_json = JSON.Parse(text);



        int i = 0;
        // Example: MyUser 10 with friends 20 and 30 appends 10,20,30, to whatever friendIdstr
        // already holds, trailing comma included.
        Leaderboard.friendIdstr = Leaderboard.friendIdstr + MyUser + ",";
        // The loop stops at the first index with no id, where the parser's node compares equal to
        // null.
        while (text_json["data"][i]["id"] != null)
        {


            Leaderboard.friendIdstr = Leaderboard.friendIdstr + (string)text_json["data"][i]["id"] + ",";
			Debug.Log(Leaderboard.friendIdstr);
            i++;

        }
        // Raised after the id list is complete, as the signal to script_for_leaderboard that the
        // data is ready.
        script_for_leaderboard.isfadata = true;
    }

    void FriendsListCallBack(IGraphResult result)
	{
		Debug.Log("FriendsListCallBack()");
		Debug.Log("Friends List Data Result: " + result.RawResult);
        Leaderboard.fbfriendlist = result.RawResult;

        ReplaseText();
      

		if (result.Error != null)
		{
			if (OnLoginFinished != null && !isLoginFinishCalled)
			{
				isLoginFinishCalled = true;
				try
				{
					OnLoginFinished(false);
				}
				catch
				{
					Debug.Log("Callback error!");
				}
			}
			
			return;
		}
		
		// Success is reported only at the end of the chain, after the profile and the friend list
		// have both been handled.
		if (OnLoginFinished != null && !isLoginFinishCalled)
		{
			isLoginFinishCalled = true;
			try
			{
				OnLoginFinished(true);
			}
			catch
			{
				Debug.Log("Callback error!");
			}
		}
	}





    #region UI start

    // Use this for initialization
    void Start()
    {

        // recommended for debugging:
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

        // Activate the Google Play Games platform
        GooglePlayGames.PlayGamesPlatform.Activate();
		// Init runs with no callbacks, so Facebook starts up and any stored session is picked up
		// without anyone being notified.
		Init( null, null );
        // Authenticate and register a ProcessAuthentication callback
        // This call needs to be made before we can proceed to other calls in the Social API
        DoAuth();   

    }
	
	// Update is called once per frame
	void Update () 
	{
		if (ispressfb) {
			ispressfb = false;
			Login();
		}
	}

    // Authenticate the local user if not yet authenticated
    private  void DoAuth()
    {
       
        // Authenticates only if the player is not already signed in; after Activate, Social calls
        // go through Play Games.
        if (!Social.localUser.authenticated)
        {
            // Authenticate
            Social.localUser.Authenticate(AuthCallback);
        }
    }
    private void AuthCallback(bool success) 
	{
		// The stored score is reported whatever success holds; it is kept in PlayerPrefs as a
		// string and converted to an int here.
		string key_for_player_prefs = "score";
		
				if (PlayerPrefs.HasKey (key_for_player_prefs)) 
				{
					int score = Convert.ToInt32 (PlayerPrefs.GetString (key_for_player_prefs));
					
						Social.ReportScore(score, "LEADERBOARD_ID_PLACEHOLDER", ReportScoreCallback);
				}
        


    }
	private void ReportScoreCallback(bool success) 
	{


	}
    public void ShowLeaderboard()
    {
		string key_for_player_prefs = "score";
		
		// The saved score is reported before the leaderboard UI opens, so the board can include
		// it.
		if (PlayerPrefs.HasKey (key_for_player_prefs)) 
		{
			int score = Convert.ToInt32 (PlayerPrefs.GetString (key_for_player_prefs));
			
			Social.ReportScore(score, "LEADERBOARD_ID_PLACEHOLDER", ReportScoreCallback);
		}
		GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
    }

    #endregion

 
}
