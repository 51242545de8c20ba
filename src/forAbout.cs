/*
 * Fetches promotional data from an ad server and keeps it in static fields so other scripts can
 * read it without a reference to this component. Start runs Login, which posts a form and stores
 * the returned token, and Update polls for that token. On the first frame the token is set, Update
 * runs GetData. GetData lists the projects and starts one download per icon or vertical banner
 * file, into the static arrays at that project's index. When other code raises isbaner, Update
 * runs GetDataBaner, which downloads the full-screen images into full_tex and keeps a link in
 * linkfullscreen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class forAbout : MonoBehaviour
{
    /// <summary>
    /// Holds one store link per project, indexed by its position in the last GetData response; only
    /// the first count entries are set by that response.
    /// </summary>
    public static string[] link = new string[50];
    public static string linkfullscreen = string.Empty;
    public static Texture2D[] icon_tex = new Texture2D[50];
    public static Texture2D[] baner_tex = new Texture2D[50];
    /// <summary>
    /// Set by LoadFullScreen and read by forRate, which shows the banner only once this is no
    /// longer null.
    /// </summary>
    public static Texture2D full_tex;
    /// <summary>
    /// Number of projects in the last GetData response; GetDataBaner uses its own local count and
    /// leaves this one unchanged.
    /// </summary>
    public static int count = 0;
    public static int countbaner = 0;
    public static int counticon = 0;
    /// <summary>
    /// A request flag raised from outside, for example by forRate; Update clears it and starts
    /// GetDataBaner only if a token already exists.
    /// </summary>
    public static bool isbaner = false;
    public Texture2D tex;
    private bool isstart;
    /// <summary>
    /// Empty until Login succeeds; every later request sends it in the Authorization header, and
    /// Update waits for it to be non-empty.
    /// </summary>
    private string Access_token = string.Empty;



    // Use this for initialization
    void Start()
    {
        StartCoroutine(Login());


    }

    // Update is called once per frame
    void Update()
    {
        // The project fetch starts once, on the first frame the token is present.
        if (!isstart)
        {
            if (Access_token != string.Empty)
            {
                isstart = true;
                StartCoroutine(GetData("space8bit", "android"));
            }
        }

        // A banner request is served whenever the token is there. One raised while the token is
        // still empty is cleared without fetching.
        if (isbaner)
        {
            isbaner = false;
            if (Access_token != string.Empty)
            {
                StartCoroutine(GetDataBaner("space8bit", "ads_android"));
            }
        }
    }

    public  IEnumerator Login()
    {

        string url = "https://ads.adserver.example/api/v1/auth/";
        WWWForm form = new WWWForm();

        form.AddField("username", "USERNAME_PLACEHOLDER");
        form.AddField("email", "EMAIL_PLACEHOLDER");
        form.AddField("password", "PASSWORD_PLACEHOLDER");

        // Passing form.data makes WWW send a POST carrying the three fields above.
        WWW idurlAll = new WWW(url, form.data);
        if (!idurlAll.isDone)
        {
            yield return idurlAll;
        }
        // On a failed request Access_token stays empty, so Update never starts either fetch.
        if (idurlAll.isDone && string.IsNullOrEmpty(idurlAll.error) == true)
        {
            // Only the token field of the JSON reply is kept.
            var search = JSON.Parse(idurlAll.text);
            Access_token = (string)search["token"];

        }
    }

    public IEnumerator GetData(string game_name, string os)
    {
        Debug.Log("GetData");
        var headers = new Dictionary<string, string>();
        // The header value is the word Token, a space, then the key from Login.
        headers.Add("Authorization", "Token " + Access_token);
        WWW idurlAll = new WWW("https://ads.adserver.example/api/v1/ads/projects/?game_name=" + game_name + "&oc=" + os, null, headers);
        Debug.Log("https://ads.adserver.example/api/v1/ads/projects/?game_name=" + game_name + "&oc=" + os);

        if (!idurlAll.isDone) { yield return idurlAll; }
        if ((idurlAll.isDone) && string.IsNullOrEmpty(idurlAll.error) == true)
        {
            Debug.Log(idurlAll.text);
            var N = JSON.Parse(idurlAll.text);
            count = N["results"].Count;

            for (int i = 0; i < count; i++)
            {
                // Slot i gets the project's link, and the downloads below are started with the
                // same i, so each texture lines up with its link.
                link[i] = (string)N["results"][i]["link"];

                Debug.Log(N["results"][i]["project_files"].Count);


                for (int j = 0; j < N["results"][i]["project_files"].Count; j++)
                {
                    // SimpleJSON's ToString gives the value as JSON with its quotes, so the
                    // compared literal carries escaped quotes: a file_type of icon prints as
                    // "icon".
                    if (N["results"][i]["project_files"][j]["file_type"].ToString() == "\"icon\"")
                        StartCoroutine(LoadIcon((string)N["results"][i]["project_files"][j]["id"], i));
                    // Files of any other type are skipped here; a project with several matching
                    // files starts several downloads into the same slot, and the last to finish
                    // stays.
                    if (N["results"][i]["project_files"][j]["file_type"].ToString() == "\"vertical_banner\"")
                        StartCoroutine(LoadBaner((string)N["results"][i]["project_files"][j]["id"], i));



                }
            }
        }

    }

    /// <summary>
    /// index is the result's slot. counticon counts finished downloads, which complete in any
    /// order, so it says how many slots are filled, not which.
    /// </summary>
    private IEnumerator LoadIcon(string id, int index)
    {

        Debug.Log("LoadIcon");
        var headers = new Dictionary<string, string>();
        headers.Add("Authorization", "Token " + Access_token);
        string url = "https://ads.adserver.example/api/v1/ads/project-file/" + id + "/";


        // Start a download of the given URL
        WWW www = new WWW(url, null, headers);

        // Wait for download to complete
        yield return www;
        if ((www.isDone) || string.IsNullOrEmpty(www.error) == true)
        {

            icon_tex[index] = www.texture;
            counticon++;



        }

    }

    private IEnumerator LoadBaner(string id, int index)
    {
        Debug.Log("LoadBaner");
        var headers = new Dictionary<string, string>();
        headers.Add("Authorization", "Token " + Access_token);
        string url = "https://ads.adserver.example/api/v1/ads/project-file/" + id + "/";



        // Start a download of the given URL
        WWW www = new WWW(url, null, headers);

        // Wait for download to complete
        yield return www;
        if ((www.isDone) || string.IsNullOrEmpty(www.error) == true)
        {

            baner_tex[index] = www.texture;
            countbaner++;



        }
    }

    private IEnumerator LoadFullScreen(string id)
    {
        Debug.Log("LoadFullScreen");
        var headers = new Dictionary<string, string>();
        headers.Add("Authorization", "Token " + Access_token);
        string url = "https://ads.adserver.example/api/v1/ads/project-file/" + id + "/";

        WWW www = new WWW(url, null, headers);
        yield return www;
        if ((www.isDone) || string.IsNullOrEmpty(www.error) == true)
        {

            // full_tex is static and is what forRate reads; tex only mirrors it on this instance.
            full_tex = www.texture;
            tex = full_tex;



        }

    }

    public IEnumerator GetDataBaner(string game_name, string os)
    {
        Debug.Log("GetDataBaner");
        var headers = new Dictionary<string, string>();
        headers.Add("Authorization", "Token " + Access_token);
        WWW idurlAll = new WWW("https://ads.adserver.example/api/v1/ads/projects/?game_name=" + game_name + "&oc=" + os, null, headers);
        Debug.Log("https://ads.adserver.example/api/v1/ads/projects/?game_name=" + game_name + "&oc=" + os);

        if (!idurlAll.isDone) { yield return idurlAll; }
        if ((idurlAll.isDone) && string.IsNullOrEmpty(idurlAll.error) == true)
        {
            Debug.Log(idurlAll.text);
            var N = JSON.Parse(idurlAll.text);
            // A local count, so the static count set by GetData is not overwritten here.
            int count = N["results"].Count;

            for (int i = 0; i < count; i++)
            {
                // Overwritten for each result, so after the loop linkfullscreen holds the last
                // project's link, while full_tex holds whichever full-screen download finishes
                // last.
                linkfullscreen = (string)N["results"][i]["link"];

                Debug.Log(N["results"][i]["project_files"].Count);


                for (int j = 0; j < N["results"][i]["project_files"].Count; j++)
                {
                    // Only full_screen_vertical files are loaded here; icons and vertical banners
                    // are handled by GetData.
                    if (N["results"][i]["project_files"][j]["file_type"].ToString() == "\"full_screen_vertical\"")
                        StartCoroutine(LoadFullScreen((string)N["results"][i]["project_files"][j]["id"]));



                }
            }
        }

    }
}
