/*
 * A second banner carousel, fed from static arrays on forAbout instead of script_for_leaderboard.
 * Update adds at most one icon-and-banner pair per frame, only once both textures at the next
 * index are loaded, and count tracks how many pairs exist. Swipes move poscount within 0 to count
 * - 1, both panels ease toward their targets and the current icon is enlarged. PressDownload opens
 * forAbout.link at poscount.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Aboutnew : MonoBehaviour
{
	public static string scene = "";
	public RectTransform panel;
	public RectTransform	panelicon;
	public RectTransform element;
	public RectTransform Panelbaner;
	public RectTransform elementicon;
	public RectTransform Panelicon;

	int count;
	int poscount;
	public float pos1;
	public float pos2;

	public RectTransform[] img = new RectTransform[50];
	public  Vector3 finishpos = new Vector3(0,0,2);
	public  Vector3 finishpos1 = new Vector3(-15,0,2);
	int number;
	/// <summary>
	/// scene picks where to return: "o" loads Result and "m" loads Menu, and any other value leaves
	/// the current scene in place.
	/// </summary>
	public void PressBack()
	{
		if (scene == "o") {
			SceneManager.LoadScene ("Result");
			}
			if (scene == "m") {
				SceneManager.LoadScene ("Menu");
		}
	}
	void Start () {
		MyAnalytics.MainAnalytics ("sab_games_pressed", "");
	}
	
	// Update is called once per frame
void Update () {
		if (count != forAbout.count) {

			// Both textures must be present, so a pair whose banner is still loading holds back
			// every later pair until it arrives.
			if (forAbout.icon_tex [number] != null
			    && forAbout.baner_tex [number] != null) { 
				RectTransform tmp = Instantiate (elementicon);
				tmp.SetParent (Panelicon);
				tmp.position = new Vector3 (tmp.position.x, 
					tmp.position.y, elementicon.position.z);
				tmp.localScale = new Vector3 (1, 1, 1);
				tmp.GetComponent<RawImage> ().texture = forAbout.icon_tex [number];
				tmp.gameObject.SetActive (true);
				img [number] = tmp;
				RectTransform tmp1 = Instantiate (element);
				tmp1.SetParent (Panelbaner);
				tmp1.position = new Vector3 (tmp1.position.x, 
					tmp1.position.y, element.position.z);
					tmp1.localScale = new Vector3 (1, 1, 1);
					tmp1.GetComponent<RawImage> ().texture = forAbout.baner_tex [number];
					tmp1.gameObject.SetActive (true);
				count++;
				number++;
			}
		}
		if (Input.GetMouseButtonDown (0)) {
			pos1 = Input.mousePosition.x;
		}
		if (Input.GetMouseButtonUp (0)) {
			pos2 = Input.mousePosition.x;
			if (pos1 != pos2) {
				if (pos2 > pos1) {
					if (pos2 > pos1 + 5 && poscount != 0) {
						poscount--;
						finishpos = new Vector3 (finishpos.x + 330, panel.anchoredPosition.y, 2);
						finishpos1 = new Vector3 (finishpos1.x + 45, panelicon.anchoredPosition.y, 2);

					}
				} else {
					// Bounding by count rather than the source total keeps poscount on pairs that
					// have already been cloned.
					if (pos1 > pos2 + 5 && poscount < count - 1) {
						poscount++;
						finishpos = new Vector3 (finishpos.x - 330, panel.anchoredPosition.y, 2);
						finishpos1 = new Vector3 (finishpos1.x - 45, panelicon.anchoredPosition.y, 2);

					}
				}
			}
		}

		panel.anchoredPosition = Vector3.Lerp (panel.anchoredPosition,
 finishpos, Time.deltaTime * 15);
		panelicon.anchoredPosition = Vector3.Lerp (panelicon.anchoredPosition,
 finishpos1, Time.deltaTime * 15);
 
		if (count != 0) {
			for (int i = 0; i < count; i++) {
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
		Application.OpenURL (forAbout.link [poscount]);
		MyAnalytics.MainAnalytics ("Press_baner " + forAbout.link[poscount], "");
	}
}
