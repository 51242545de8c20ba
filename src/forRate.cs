/*
 * Runs the end-of-game prompts. The first time Update sees Heart.isgameover while israteenter is
 * false, it adds one to a counter kept in PlayerPrefs. At fixed counts it then shows the rate
 * panel, requests and shows the full-screen banner from forAbout, or shows a Chartboost
 * interstitial. The Press methods are UI handlers that hide these panels, bring back the go
 * object, and open store or share screens. PressRate saves a flag so the rate panel no longer
 * appears. israteopen is static so that forVideo can refuse to play while the panel is up.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using SimpleJSON;
using UnityEngine.UI;

public class forRate : MonoBehaviour {

	public RectTransform RatePanel;
	/// <summary>
	/// Raised at the eighth game over. It stays true until a game over finds full_tex loaded, or
	/// until PressClose clears it.
	/// </summary>
	private bool isbaner;
	public RawImage baner;
	public GameObject close;
	public GameObject close1;
	public GameObject go;
	public Texture2D tex;
	/// <summary>
	/// True only from the moment the rate panel opens until one of its buttons closes it.
	/// </summary>
	public static bool israteopen = false;
	public static bool israteenter;
	/// <summary>
	/// Counts game overs through a cycle that wraps at 11; it is saved to PlayerPrefs, so the cycle
	/// carries on across launches.
	/// </summary>
	private int countenter;
	public string link = string.Empty;
	public string pict = string.Empty;

	public string Text = string.Empty;
    private char[] forsplit = { '}' };
    private char[] forsplit1 = { '$' };
	public string textpath = string.Empty;



	// Use this for initialization
	void Start () 
	{
		try {
			// Caches an interstitial in advance so hasInterstitial can be true at the eleventh
			// game over; a failure here is only logged.
			ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
		} catch (System.Exception ex) {
			Debug.Log(ex.Message);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// israteenter is set here and never cleared in this class, so a game over is counted only
		// once until other code clears it.
		if (Heart.isgameover && ! israteenter) {
			israteenter = true;
			countenter = 0;
			if (PlayerPrefs.HasKey ("countenter"))
				countenter = PlayerPrefs.GetInt ("countenter");
			// Example: a stored 4 becomes 5 here, which opens the rate panel if the app was never
			// rated.
			countenter++;
			// At 8, both forAbout's fetch request and this class's show flag are raised together.
			if (countenter == 8) {
				forAbout.isbaner = true;
				isbaner = true;
			}
			// At 11 the counter wraps to 0 and is saved as 0, so the next game over counts as 1
			// again.
			if (countenter == 11) {
				countenter = 0;
				if (ChartboostSDK.Chartboost.hasInterstitial (ChartboostSDK.CBLocation.Default)) {
					ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
				}
			}



			string key = Shifr.Encrypt ("rate", "PASSPHRASE_PLACEHOLDER", "SALT_PLACEHOLDER", "SHA1", 2, "16CHARSLONG12345", 256);
			// PressRate writes a key built from the same Encrypt arguments; while that key is
			// absent, the fifth game over opens the panel and hides go.
			if (! PlayerPrefs.HasKey (key)) {
				if (countenter == 5) {
					// The fifth game over asks forAbout for the full-screen image in both
					// branches, so the image has time to load before the eighth game over needs
					// it.
					forAbout.isbaner = true;
					israteopen = true;
					go.SetActive(false);
					RatePanel.gameObject.SetActive (true);

				}
			} else if (countenter == 5)
				forAbout.isbaner = true;
		
			// The banner is shown only once the image exists; if it is still missing, the flag
			// stays raised and the check repeats at the next game over.
			if (isbaner && forAbout.full_tex != null) {
				baner.texture = forAbout.full_tex;
				baner.gameObject.SetActive (true);
				close.gameObject.SetActive (true);
				close1.gameObject.SetActive (true);
				isbaner = false;
				go.SetActive(false);
			}

			// Saved after every branch, so the count survives a restart.
			PlayerPrefs.SetInt ("countenter", countenter);
		}
	}
	public void PressRate()
	{
		Application.OpenURL ("http://link.example/space8bit");
		
		// The stored value does not matter; Update only checks whether the key exists.
		string key = Shifr.Encrypt ("rate", "PASSPHRASE_PLACEHOLDER", "SALT_PLACEHOLDER", "SHA1", 2, "16CHARSLONG12345", 256);
		string value = "1";
		PlayerPrefs.SetString (key, value);
		// Save writes the flag out at once instead of waiting for the app to quit.
		PlayerPrefs.Save ();
		RatePanel.gameObject.SetActive(false);
		israteopen = false;
		go.SetActive(true);
	}
	public void PressRateClose()
	{
		RatePanel.gameObject.SetActive(false);
		israteopen = false;
		go.SetActive(true);
	}
	public void PressLater()
	{

		RatePanel.gameObject.SetActive(false);
		israteopen = false;
		go.SetActive(true);
	}
	public void PressShareRate()
	{

        // On Android streaming assets sit inside the package, so they are read through WWW and
        // then copied to persistentDataPath to give the intent a real file.
        string path = System.IO.Path.Combine(Application.streamingAssetsPath, "share.jpg");

        WWW reader = new WWW(path);

        while (!reader.isDone) { }
        string _path = Application.persistentDataPath + "/share.jpg";
     
        System.IO.File.WriteAllBytes(_path, reader.bytes);

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "image/*");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Space8bit");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Space8bit");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Play Space8bit!\n http://link.example/space8bit\n http://games.example");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", Application.persistentDataPath + "/share.jpg");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
        bool fileExist = fileObject.Call<bool>("exists");
        UnityEngine.Debug.Log("File exist : " + fileExist);
        // The image is attached only if the copy exists; otherwise the intent shares the text
        // alone.
        if (fileExist)
        {
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        }

        // The intent is started from Unity's current activity, which hands it to Android to pick a
        // sending app.
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
        RatePanel.gameObject.SetActive(false);
        israteopen = false;
        go.SetActive(true);

	}
	private IEnumerator Pict(string links) {
		WWW www = new WWW(links);
		yield return www;
		tex = www.texture;
		baner.texture = tex;
		if (www.isDone) {
			
			isbaner = true;

		}
	}
	private void MySplit(string result)
	{
		int count = 1;
		var fields =  result.Split (forsplit1);
		foreach (var field in fields) {
			
			if (count == 2) {
				
				link = field;
				
			}
			if (count == 3) {


				pict = field;
				StartCoroutine (Pict(pict));
				
			}
                
			
            

            count++;
        }       
		
        
    }
	IEnumerator LoadData() {
		WWWForm form = new WWWForm();
		string ossys = string.Empty;
		if(Application.platform == RuntimePlatform.Android)
			ossys = "android";
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
			ossys = "ios";
		
		form.AddField ("UD_ID", "full");
		form.AddField ("app_slug", "sp8bit");
		form.AddField ("os_slug", ossys);
		
		WWW postRequest = new WWW("http://adv.adserver.example/advertisement", form);
		// Wait until the download is done
		if (!postRequest.isDone) { yield return postRequest; }
		Text = postRequest.text;
		
		
		if(Text != string.Empty)
			SplitText();
    }
	private void SplitText()
    {
		var chunks =  Text.Split (forsplit);
		foreach (var chunk in chunks) {
			textpath = chunk;
			textpath = textpath.Replace("\":\"", "$");
			textpath = textpath.Replace("\",\"", "$");
			textpath = textpath.Replace("\"", string.Empty);
			textpath = textpath.Replace(",", string.Empty);
			textpath = textpath.Replace("[", string.Empty);
			textpath = textpath.Replace("{", string.Empty);
			textpath = textpath.Replace("]", string.Empty);
			textpath = textpath.Replace("}", string.Empty);
			textpath = textpath.Replace("store_link", string.Empty);
			textpath = textpath.Replace("banner_vertical_link", string.Empty);
			textpath = textpath.Replace("banner_horizontal_link", string.Empty);
			textpath = textpath.Replace("$$", "$");
			
			MySplit(textpath);
			

		}


    }
	/// <summary>
	/// Hides the banner and both close buttons and brings back go; clearing isbaner also drops a
	/// pending show.
	/// </summary>
	public void PressClose()
	{
		baner.gameObject.SetActive (false);
		close.gameObject.SetActive (false);
		close1.gameObject.SetActive (false);
		isbaner = false;
		go.SetActive(true);
	}
	public void PressBaner()
	{
		// Opens forAbout.linkfullscreen, which stays empty until GetDataBaner has parsed a
		// response.
		Application.OpenURL (forAbout.linkfullscreen);
	}
	
}
