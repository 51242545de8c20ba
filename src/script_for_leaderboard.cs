/*
 * Fetches a list of promoted apps and a leaderboard token from web services, and pushes a saved
 * score to the leaderboard. Start logs in with a fixed set of form fields and flags the banner
 * load, which Update then runs. LoadData posts the device and OS; SplitText and MySplit cut the
 * reply into names, links and image URLs; Pict and PictBig download the images into static arrays
 * indexed by entry. Other code requests work through static flags (islogin, isfadata with
 * access_from_fb, isinsert), which Update clears and turns into one coroutine run each. Results
 * come back through static fields such as Access_token, resultinsert, isload and countbaner1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using SimpleJSON;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class script_for_leaderboard : MonoBehaviour {

    public static bool issound = true;
    public static int Timertestint = 0;

    private static bool isstop = false;

    public string ossys = string.Empty;
    public string deviceID = string.Empty;

    public string Text = string.Empty;
    /// <summary>
    /// Splitting the reply on '}' gives one chunk per app entry, and forsplit1 then splits each
    /// cleaned chunk into its values.
    /// </summary>
    public char[] forsplit = new char[] { '}' };
    public char[] forsplit1 = new char[] { '$' };
    /// <summary>
    /// Holds the cleaned chunk for each entry. It and the static app arrays have 15 slots, so the
    /// reply must split into at most 15 chunks.
    /// </summary>
    private string[] textpath = new string[15];
    public static string[] appname = new string[15];
    public static string[] appicon = new string[15];
    public static string[] apppicture = new string[15];
    public static string[] applink = new string[15];
    /// <summary>
    /// Icon and large image textures are filled asynchronously by Pict and PictBig, at the same
    /// index as appname and applink.
    /// </summary>
    public static Texture2D[] tex = new Texture2D[15];
    public static Texture2D[] texImage = new Texture2D[15];
    /// <summary>
    /// PictBig sets this once the large image for index 3 has arrived.
    /// </summary>
    public static bool isload = false;
    private int savescore;
    public static string Country = string.Empty;
    public static string UserID = string.Empty;
    public static int userscorenumber = 0;
    public static string Access_token = string.Empty;
    public Text textResult;
    public static string resultinsert = string.Empty;
    public static string access_from_fb = string.Empty;
    public static bool isfadata = false;
    public static bool isinsert = false;
    public static bool islogin = false;
    public static bool isloadbaner = false;
    private int number;
    public int Timerhuyamber;
    public Texture2D Textur;

    /// <summary>
    /// countbaner counts large image downloads started. Update advances countbaner1 past each index
    /// whose icon and large image are both loaded, and it stops at the first index still missing
    /// one.
    /// </summary>
    public static int countbaner = 0;
    public static int countbaner1 = 0;

    public void PressSound() {
        issound = !issound;
    }

    /// <summary>
    /// The banner load is only flagged here and runs from Update, after ossys has been set, because
    /// LoadData sends ossys.
    /// </summary>
    private void Start() {
        StartCoroutine(Login_without_fb());
        isloadbaner = true;
        if (Application.platform == RuntimePlatform.Android) {
            ossys = "android";
        }
        else
        {
            ossys = "ios";
        }
    }

    private IEnumerator LoadData() {
        Debug.Log("EnterinLoad");
        WWWForm form = new WWWForm();

        form.AddField("UD_ID", deviceID);
        form.AddField("app_slug", "sp8bit");
        form.AddField("os_slug", ossys);
        WWW postRequest = new WWW("http://adv.gamestats.example/links", form);

        // Waits for the request to finish. If the text comes back empty, parsing is skipped.
        if (!postRequest.isDone) yield return postRequest;
        Text = postRequest.text;
        Debug.Log(postRequest.text);

        if (Text != string.Empty)
        {
            SplitText();
            Debug.Log("Loaddata");
        }
       
    }

    /// <summary>
    /// Turns the JSON-like reply into $-separated values without a JSON parser. Take a chunk with
    /// six pairs keyed name, slug, icon, link, image_v and image. Quotes, commas and brackets are
    /// stripped, each key collapses to a separator, and the doubled $ is merged, giving
    /// $v1$v2$v3$v4$v5$v6. Commas inside values are lost too. The loop counter i becomes the entry
    /// index.
    /// </summary>
    private void SplitText()
    {
        int i = 0;
        string[] chunks = Text.Split(forsplit);
        foreach (string chunk in chunks)
        {

            textpath[i] = chunk;
            textpath[i] = textpath[i].Replace("\":\"", "$");
            textpath[i] = textpath[i].Replace("\",\"", "$");
            textpath[i] = textpath[i].Replace("\"", string.Empty);
            textpath[i] = textpath[i].Replace(",", string.Empty);
            textpath[i] = textpath[i].Replace("[", string.Empty);
            textpath[i] = textpath[i].Replace("{", string.Empty);
            textpath[i] = textpath[i].Replace("]", string.Empty);
            textpath[i] = textpath[i].Replace("}", string.Empty);
            // Field names are removed only where they stand between separators, so values keep them.
            textpath[i] = ("$" + textpath[i]).Replace("$name$", "$$");
            textpath[i] = textpath[i].Replace("$slug$", "$$");
            textpath[i] = textpath[i].Replace("$icon$", "$$");
            textpath[i] = textpath[i].Replace("$link$", "$$");
            textpath[i] = textpath[i].Replace("$image_v$", "$$");
            textpath[i] = textpath[i].Replace("$image$", "$$");
            textpath[i] = textpath[i].Replace("$$", "$");
            MySplit(i, textpath[i]);
            i++;
        }
    }

    /// <summary>
    /// Splitting $v1$v2$v3$v4$v5$v6 on $ yields an empty first field followed by the values, so
    /// positions 2, 4, 6 and 7 take the first, third, fifth and sixth values. After position 7 the
    /// counter restarts at 1, so extra fields in the same chunk write over index i again.
    /// </summary>
    private void MySplit(int i,string result)
    {
        int position = 1;
        string[] fields = result.Split(forsplit1);
        foreach (string field in fields)
        {
            if (position == 2)
            {
                appname[i] = field;
            }

            if (position == 4)
            {
                appicon[i] = field;
                // Each icon and large image is fetched by its own coroutine, so downloads can
                // finish in any order.
                StartCoroutine(Pict(appicon[i], i));
            }

            if (position == 6)
            {
                apppicture[i] = field;
                StartCoroutine(PictBig(apppicture[i], i));
                countbaner++;
            }

            if (position == 7)
            {
                applink[i] = field;
                position = 0;
            }
            position++;
        }
    }

    /// <summary>
    /// Stores the finished request's texture at slot i. Update tests these slots for null to count
    /// ready banners.
    /// </summary>
    private IEnumerator Pict(string link, int i)
    {
        WWW www = new WWW(link);
        yield return www;
        tex[i] = www.texture;
    }

    private IEnumerator PictBig(string link, int i)
    {
        WWW www = new WWW(link);
        yield return www;
        texImage[i] = www.texture;

        if (i == 3)
        {
            isload = true;
        }
    }

    /// <summary>
    /// Posts a fixed set of form fields and stores the returned token, which InsertData later puts
    /// in its Authorization header.
    /// </summary>
    public IEnumerator Login_without_fb()
    {
        Debug.Log("Login_without_fb");
        string url = "http://api2.gamestats.example/api/v1/auth/";

        
        var form = new WWWForm();
        form.AddField("username", "API_USERNAME_PLACEHOLDER");
        form.AddField("email", "api.user@example.com");
        form.AddField("password", "API_PASSWORD_PLACEHOLDER");
        WWW idurlAll = new WWW(url, form.data);    
        if (!idurlAll.isDone) yield return idurlAll;

        // On an error, Access_token keeps its previous value.
        if (idurlAll.isDone && string.IsNullOrEmpty(idurlAll.error))
        {


            var N = JSON.Parse(idurlAll.text);


            Access_token = (string)N["token"];
            Debug.Log("login_succsesfulfb");

        
        }
    }

    public IEnumerator Login_with_fb(string accesstokenfb)
    {
        Debug.Log("Login_with_fb");
        string url = "http://api2.gamestats.example/api/v1/register/";


        var form = new WWWForm();
        form.AddField("facebook_token", accesstokenfb);
        WWW idurlAll = new WWW(url, form.data);
        if (!idurlAll.isDone) yield return idurlAll;

        if (idurlAll.isDone && string.IsNullOrEmpty(idurlAll.error))
        {


            var N = JSON.Parse(idurlAll.text);


            Access_token = (string)N["token"];
            Debug.Log("login_succsesfulfb");
            // Scores are sent only after the new token is stored, because InsertData builds its
            // header from Access_token.
            StartCoroutine(InsertData("space8bit",scriptFB.MyUser,scriptFB.fbname + " " + scriptFB.fbfirstname,24));
        }
    }

    /// <summary>
    /// Sends at most one score as a hand-built JSON body. The score is read from PlayerPrefs under
    /// a key that Shifr.Encrypt makes from the text score. For example, a stored value that yields
    /// 120 gives data_scores [{"level":0,"score":120}], and with no such key it is [].
    /// </summary>
    public IEnumerator InsertData(string game_name,string fb_id,string name,int count_level)
    {
        
        Debug.Log("InsertData");
        Dictionary<string, string> headers = new Dictionary<string, string>();
        string data_scores = "[";
        string key = Shifr.Encrypt("score", "PASSPHRASE_PLACEHOLDER", "SALT_PLACEHOLDER", "SHA1", 2, "16CHARSLONG12345", 256);

        
        if (PlayerPrefs.HasKey(key))
        {
            // Convert.ToInt32 throws if the text returned by Shifr.Decrypt is not a whole number.
            savescore = Convert.ToInt32(Shifr.Decrypt(PlayerPrefs.GetString(key), "PASSPHRASE_PLACEHOLDER", "SALT_PLACEHOLDER", "SHA1", 2, "16CHARSLONG12345", 256));
            data_scores += "{\"level\":"+0+",\"score\":"+ savescore + "}";
        }

        data_scores += "]";
        var form = new WWWForm();
        Debug.Log(data_scores);
        headers.Add("Authorization", "Token " + Access_token);
        headers.Add("Content-Type", "application/json; charset=utf-8");

        string url = "http://api2.gamestats.example/api/v1/update-scores/";
        form.AddField("game_name", game_name);
        form.AddField("fb_id", fb_id);
        form.AddField("name", name);
        form.AddField("data_scores",data_scores);
        string data = "{\"game_name\":\""+game_name+ "\",\"fb_id\":\""+ fb_id + "\",\"name\":\""+ name + "\",\"data_scores\":"+ data_scores + "}";

        Debug.Log(data);

        Debug.Log(url);

        var rawData = System.Text.Encoding.UTF8.GetBytes(data);
        WWW idurlAll = new WWW(url, rawData, headers);
        if (!idurlAll.isDone) yield return idurlAll;

        if (idurlAll.isDone && string.IsNullOrEmpty(idurlAll.error))
        {
            
            Debug.Log(idurlAll.text);

        
            var N = JSON.Parse(idurlAll.text);

            
            // resultinsert receives the result node's text as SimpleJSON renders it.
            resultinsert = N["result"].ToString();
        }
    }

    /// <summary>
    /// Each flag is cleared before its coroutine starts, so each time another script sets it,
    /// exactly one run follows.
    /// </summary>
    private void Update()
    {


        if (islogin)
        {
            islogin = false;
            StartCoroutine(Login_without_fb());
        }

        if (isfadata)
        {
            isfadata = false;
            StartCoroutine(Login_with_fb(access_from_fb));
        }

        if (isinsert)
        {
            isinsert = false;
            StartCoroutine(InsertData("space8bit", scriptFB.MyUser, scriptFB.fbname + " " + scriptFB.fbfirstname, 24));
        }

        // The count check keeps countbaner1 below countbaner, so the texture arrays are only read
        // at slots below the number of large images requested.
        if ((countbaner1 != countbaner) && (texImage[countbaner1] != null && tex[countbaner1] != null))
        {
            countbaner1++;
        }

        if (isloadbaner)
        {
            isloadbaner = false;
            StartCoroutine("LoadData");
        }

    }
}
