/*
 * Shows a swipeable carousel of banners with a matching strip of icons, built from textures held
 * in static arrays on script_for_leaderboard. Each frame, Update clones newly loaded textures into
 * the banner and icon panels. It then turns a mouse press and release into a one-step move of
 * poscount, eases both panels toward their target positions and enlarges the icon at poscount.
 * PressDownload and PressBackground open the link at that same poscount, so applink has to line up
 * with the texture arrays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class About : MonoBehaviour
{
	public static string scene = "";
	public string ossys = "";
	public string deviceID = "";
	public RectTransform panel;
	public RectTransform centerleft;
	public RectTransform centerright;
	float[] distance;
	public bool dragging = false;
	int bttnDistance;
	public int minButtonNum;
	int buttonLenght;
	public RectTransform panelicon;
	int startpos = 45;
	public bool iscenter;
	public RectTransform[] img = new RectTransform[50];
	public float w;
	public float h;
	public int count;
	public bool isload;
	public  Image Background;
	public bool isright = true;
	public int chagevalue;
	public GameObject go1;
	public GameObject go2;
	public Image internetPanel;
	public bool isleft;
	public Button download;
	public bool istup;
	public RectTransform element;
	public RectTransform Panelbaner;
	public RectTransform elementicon;
	public RectTransform Panelicon;
	public RectTransform shablon;

	public int poscount;
	public float pos1;
	public float pos2;
	/// <summary>
	/// Target anchored positions for the banner panel and the icon strip. Each swipe shifts them by
	/// 330 and 45 units, and Update eases the panels toward them.
	/// </summary>
	public  Vector3 finishpos = new Vector3(0,0,2);
	public  Vector3 finishpos1 = new Vector3(-15,0,2);
	public Vector3 startposv;
	/// <summary>
	/// Next indexes into tex and texImage to clone. They only advance when that slot is non-null,
	/// so a missing texture is tried again on a later frame while the counts still differ.
	/// </summary>
	int number;
	int number1;
	int countbaner;
	public void PressBack()
	{
		gameObject.SetActive(false);
	}


	void Awake(){
		if (script_for_leaderboard.countbaner != 0) {
			if(script_for_leaderboard.texImage [script_for_leaderboard.countbaner - 1] != null &&
				script_for_leaderboard.tex [script_for_leaderboard.countbaner - 1] == null) {
			}
		}
	}

	void Start () {
		
	}
	
	// Update is called once per frame
void Update () {
	// Clones the newly loaded icons and banners whenever the local banner count differs from the
	// shared one. number and number1 are the next icon and banner to clone; the local count only
	// grows when a banner clone is created.
	if (countbaner != script_for_leaderboard.countbaner1 && script_for_leaderboard.countbaner != 0) {
			Debug.Log (script_for_leaderboard.countbaner);
			for(int i = 0; i < script_for_leaderboard.countbaner; i++) {
				if (script_for_leaderboard.tex [number] != null) {
					RectTransform tmp = Instantiate (elementicon);
					tmp.SetParent (Panelicon);
					tmp.position = new Vector3 (tmp.position.x, 
					tmp.position.y, elementicon.position.z);
					tmp.localScale = new Vector3 (1, 1, 1);
					tmp.gameObject.SetActive (true);
					tmp.GetComponent<RawImage> ().texture = script_for_leaderboard.tex [number];
					img [number] = tmp;
					number++;
				}
				if (script_for_leaderboard.texImage [number1] != null) {
					RectTransform tmp1 = Instantiate (element);
					tmp1.SetParent (Panelbaner);
					tmp1.localScale = new Vector3 (1, 1, 1);
					tmp1.gameObject.SetActive (true);
					tmp1.position = new Vector3 (tmp1.position.x, 
					tmp1.position.y, element.position.z);
					tmp1.GetComponent<RawImage> ().texture = script_for_leaderboard.texImage [number1];
					number1++;
					countbaner++;
				}
			}
			// The templates are hidden only after cloning, since each clone is activated on its
			// own.
			element.gameObject.SetActive (false);
			elementicon.gameObject.SetActive (false);
			// isload is set once the last slot of both arrays holds a texture.
			if (script_for_leaderboard.tex [script_for_leaderboard.countbaner - 1] != null
			    && script_for_leaderboard.texImage [script_for_leaderboard.countbaner - 1] != null) {
				isload = true;
			}
		}

		if (dragging) {
			download.gameObject.SetActive (false);
		} else {
			download.gameObject.SetActive(true);
		}
		// pos1 and pos2 keep their values between presses, so the direction flags below follow the
		// most recent release.
		if (Input.GetMouseButtonDown (0)) {
			istup = true;
			pos1 = Input.mousePosition.x;

		}

		if (Input.GetMouseButtonUp (0)) {
			istup = false;
			pos2 = Input.mousePosition.x;
			// A release counts as a swipe only when it moved more than 5 pixels horizontally.
			// Right swipes step back and left swipes step forward, clamped to 0 and countbaner -
			// 1. Example: press at x 400 and release at 300 with poscount 0 gives poscount 1,
			// finishpos.x -330 and finishpos1.x -60.
			if (script_for_leaderboard.countbaner != 0 && pos1 != pos2) {
				if (pos2 > pos1) {
					if (pos2 > pos1 + 5 && poscount != 0) {
						poscount--;
						finishpos = new Vector3 (finishpos.x + 330, panel.anchoredPosition.y, 2);
						finishpos1 = new Vector3 (finishpos1.x + 45, panelicon.anchoredPosition.y, 2);

					}
				} else {
					if (pos1 > pos2 + 5 && poscount != script_for_leaderboard.countbaner - 1) {
						poscount++;
						finishpos = new Vector3 (finishpos.x - 330, panel.anchoredPosition.y, 2);
						finishpos1 = new Vector3 (finishpos1.x - 45, panelicon.anchoredPosition.y, 2);

					}
				}
			}
		}

		// Lerp with Time.deltaTime * 15 covers a fixed share of the remaining gap each frame,
		// about a quarter at 60 frames per second, so the panels ease in rather than jump. The z
		// of 2 is dropped when the result is stored in the 2D anchoredPosition.
		panel.anchoredPosition = Vector3.Lerp (panel.anchoredPosition,
 finishpos, Time.deltaTime * 15);
		panelicon.anchoredPosition = Vector3.Lerp (panelicon.anchoredPosition,
 finishpos1, Time.deltaTime * 15);

		// Equal press and release positions count as left.
		if (pos2 > pos1) {
			isleft = false;
			isright = true;
		} else {
			isleft = true;
			isright = false;
		}
 
		// The icon at poscount is drawn at 1.2 scale and every other cloned icon at 1.
		if (script_for_leaderboard.countbaner != 0) {
			for (int i = 0; i < script_for_leaderboard.countbaner; i++) {
				if (img[i] != null) {
					if (i == poscount) {
					img [i].localScale = new Vector2 (1.2f, 1.2f);
					} else {
						img [i].localScale = new Vector2 (1f, 1f);
					}
				}
			}
		}
	}
	public void PressDownload(){
		MyAnalytics.MainAnalytics ("Press_baner " + script_for_leaderboard.applink[poscount], "");
		Application.OpenURL (script_for_leaderboard.applink [poscount]);
	}

	public void PressBackground(){ 
		// Opens the link only while dragging is false.
		if (!dragging) {
			Application.OpenURL (script_for_leaderboard.applink [poscount]);
		}
	}
}
