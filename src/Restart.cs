/*
 * Drives the game-over screen and its menus. Update watches two static flags. iscontinue restores
 * the earth, its health and enemy spawning for another run, and scriptFB.islogin restarts the
 * world leaderboard. Button handlers continue or reload the game, open panels, switch leaderboard
 * tabs, mute sound, and share an image or a screenshot through an Android send intent. Most
 * handlers do nothing while forRate.israteopen is true.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.IO;

public class Restart : MonoBehaviour {

	public static bool iscontinue = false;
	public GameObject EnemyManager;
	public GameObject earth;
	public GameObject Button;
	private Heart heart;
	public GameObject boom;
	public GameObject bullet;
	public GameObject store;
	public bool back;
	public bool BackLiader;
	public GameObject Music;
	public GameObject GameOver;
	public GameObject world;
	public GameObject local;
	public GameObject friend;
	public GameObject liaderBoard;
	public GameObject About;
	public GameObject panelShare;
	public Text txtScore;
	public Text txtBest;
	private Texture2D MyImage;
	void Awake(){
		heart = earth.GetComponent<Heart>();
	}

	/// <summary>
	/// Runs each frame, so whatever bullet holds is destroyed one frame after it is found below or
	/// in Continue.
	/// </summary>
	void Update(){
			Destroy (bullet);
		// Set elsewhere to resume play; it is cleared inside this block so the reset runs once per
		// request.
		if(iscontinue == true){
			earth.SetActive(true);
			MoveMonster.speed = 2f;
			bullet = GameObject.FindGameObjectWithTag("Bullet");
			GameOver.GetComponent<AudioSource>().enabled = false;
			Instantiate(EnemyManager);
			earth.transform.position = new Vector3(0f,6.27f,0);
			earth.GetComponent<Heart>().curHealth=5;
			Button.transform.localScale = new Vector3(0,0,0);
			iscontinue = false;

				// Re-pointed only when a reference is already there, so a null field stays null;
				// Continue sets it unconditionally.
				if(heart.EnemyManager != null){
					heart.EnemyManager =   GameObject.FindGameObjectWithTag("Enemy");
					}

				boom.SetActive(false);
			}

		if(scriptFB.islogin){
		
		// Turning world off and on again makes its components run their disable and enable
		// handlers, refreshing it after login.
		scriptFB.islogin =false;
		world.SetActive(false);
		world.SetActive(true);
		
		}
		}

	/// <summary>
	/// Button version of the iscontinue reset, which also starts a fresh Music object; it does
	/// nothing while the rate dialog is open.
	/// </summary>
	public void Continue(){
			if(forRate.israteopen == false){
			MoveMonster.speed = 2f;
			earth.SetActive(true);
			bullet = GameObject.FindGameObjectWithTag("Bullet");
			GameOver.GetComponent<AudioSource>().enabled = false;
			Instantiate(Music);
			Instantiate(EnemyManager);
			earth.transform.position = new Vector3(0,6.27f,0);
			earth.GetComponent<Heart>().curHealth=5;
			Button.transform.localScale = new Vector3(0,0,0);
			heart.EnemyManager= GameObject.FindGameObjectWithTag("Enemy");
			boom.SetActive(false);
	
		}
	}

	public void resart(){
		if(forRate.israteopen == false){
		forVideo.countenter = 0;
		iTween.CameraFadeAdd ();
		iTween.CameraFadeTo (iTween.Hash ("amount", 1f, "time", 2f, "delay", 10f));
		SceneManager.LoadScene ("Game");
		// Statics outlive a scene load, so the speed, level and kill count shared by MoveMonster
		// are reset alongside reloading Game.
		MoveMonster.speed = 2f;
		MoveMonster.level =0;
		MoveMonster.count = 0;
		}
	}

	public void OtherGame(){
		MyAnalytics.MainAnalytics ("sab_pressed", string.Empty);
		About.SetActive(true);
	}

	public void Share(){
		// Streaming assets on Android are read through WWW; the empty loop blocks until the read
		// finishes, then the bytes are copied to a plain file.
		string imagePath = System.IO.Path.Combine(Application.streamingAssetsPath, "share.jpg");
		WWW www = new WWW(imagePath);
		while (!www.isDone){}
		string path = Application.persistentDataPath + "/share.jpg";
		File.WriteAllBytes(path, www.bytes);
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "image/*");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Space8bit");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Space8bit");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Play Space8bit!\n http://link.example/share\n http://studio.example");
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", Application.persistentDataPath + "/share.jpg");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
		bool fileExist = fileObject.Call<bool>("exists");
		Debug.Log("File exist : "+fileExist);
		// The image is attached only if the copy exists; otherwise the intent carries just text.
		if(fileExist){
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		}
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);

	}

	public void ShareScore(){
		panelShare.SetActive(true);
		txtScore.text = "Score: "+ScoreManager.score;
		txtBest.text = "Best score: "+Heart.savescore;
		// Turning the button 90 degrees about y shows it edge-on, keeping it out of the
		// screenshot.
		Button.transform.localRotation = Quaternion.Euler(0, 90, 0);
		StartCoroutine(TakeScreenshot());
	}

	public void OnEnable()
	{
		// Subscribed on enable and removed on disable so a disabled or destroyed object is not
		// called back.
		ScreenshotHandler.ScreenshotFinishedSaving += ScreenshotSaved;
	}
	void OnDisable()
	{
		ScreenshotHandler.ScreenshotFinishedSaving -= ScreenshotSaved;
	}
	private void ScreenshotSaved()
	{
	}


	IEnumerator TakeScreenshot(){
		// Pixels can only be read once the frame, including the share panel just shown, has been
		// rendered.
		yield return new WaitForEndOfFrame();
		Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels (new Rect(0, 0, Screen.width,  Screen.height), 0, 0);
		tex.Apply ();
		MyImage = tex;
		// The capture is already taken, so hiding the panel and restoring the button here does not
		// affect the shared image.
		StartCoroutine (SaveAndShare ());
		panelShare.SetActive(false);
		Button.transform.localRotation = Quaternion.Euler(0, 0, 0);
	}

	IEnumerator SaveAndShare(){
		yield return new WaitForEndOfFrame ();
		byte[] bytes = MyImage.EncodeToPNG();
		// The texture is freed once encoded, since each share creates a new one.
		Destroy(MyImage);
		string path = Application.persistentDataPath + "/MyShareImage.png";
		File.WriteAllBytes(path, bytes);
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "image/*");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), string.Empty);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), string.Empty);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Play Space8bit!\n http://link.example/share\n http://studio.example");
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", path);
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
		bool fileExist = fileObject.Call<bool>("exists");
		Debug.Log("File exist : "+fileExist);
		if(fileExist){
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		}
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}


	public void Store(){
		if (forRate.israteopen == false) {
		// The store grows vertically; with back set, a second, shorter tween targets zero height,
		// closing it and bringing the button back.
		iTween.ScaleTo(store, iTween.Hash("y",1f,"delay", 0.1f, "time",0.5f));

			if(back == true){
				iTween.ScaleTo(store, iTween.Hash("y",0,"delay", 0.1f, "time",0.1f));
				Button.SetActive(true);

			}
		}
	}

	public void Sound(){
		// Pausing the listener and zeroing the volume silences all audio.
		AudioListener.pause = true;
		AudioListener.volume = 0f;

	}

	public void LiaderBoard(){
		if (forRate.israteopen == false) {
		world.SetActive(true);
		// Same open and close pattern as Store, driven by BackLiader, with world shown only while
		// the board is open.
		iTween.ScaleTo(liaderBoard, iTween.Hash("y",0.3485445f,"delay", 0.1f, "time",0.5f));
		Button.SetActive(false);


		if(BackLiader == true){
				world.SetActive(false);
			iTween.ScaleTo(liaderBoard, iTween.Hash("y",0f,"delay", 0.1f, "time",0.01f));
			Button.SetActive(true);

		}

		}
	
	}

	/// <summary>
	/// World, Local and Friends each leave exactly one of the three leaderboard tabs active.
	/// </summary>
	public void World(){
		world.SetActive(true);
		local.SetActive(false);
		friend.SetActive(false);
	}


	public void Local(){
		world.SetActive(false);
		local.SetActive(true);
		friend.SetActive(false);
	}


	public void Friends(){
		world.SetActive(false);
		local.SetActive(false);
		friend.SetActive(true);
	}

}
