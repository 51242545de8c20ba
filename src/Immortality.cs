/*
 * Turns purchase results into immortality charges and keeps the shop buttons in step with the
 * stored charges. Other code sets the static buyproduct strings. Update polls them each frame,
 * copies the matching count into both the Live and Heart components, and clears the string so it
 * is applied once. It then reads the "immortal" preference and swaps the first that many buttons
 * for their disabled twins.
 */
using UnityEngine;
using UnityEngine.UI;


public class Immortality : MonoBehaviour {


	public Button[] btn   = new Button[5];
	public Button[] disbtn   = new Button[5];
	public bool one;
	public bool two;
	public bool three;
	public bool four;
	public bool five;
	/// <summary>
	/// Each field is checked only against its own value, from "1" in buyproduct to "5" in
	/// buyproduct4; any other text stays set.
	/// </summary>
	public static string buyproduct = string.Empty;
	public static string buyproduct1 = string.Empty;
	public static string buyproduct2 = string.Empty;
	public static string buyproduct3 = string.Empty;
	public static string buyproduct4 = string.Empty;
	public GameObject live;
	public GameObject earth;


	void Start () {
		// All five buy buttons start visible and their disabled counterparts hidden.
		for(int i = 0; i<5; btn[i].gameObject.SetActive(true), disbtn[i].gameObject.SetActive(false),i++);
	
	}


	void Update () {
		if (buyproduct != string.Empty ||  buyproduct1 != string.Empty || buyproduct2 != string.Empty
			|| buyproduct3 != string.Empty || buyproduct4 != string.Empty) {
			if (buyproduct == "1") {
				live.GetComponent<Live> ().immortality = 1;
				earth.GetComponent<Heart> ().immortality2 = 1;
				buyproduct = string.Empty;
			}
			if (buyproduct1 == "2") {
				live.GetComponent<Live> ().immortality = 2;
				earth.GetComponent<Heart> ().immortality2 = 2;
				buyproduct1 = string.Empty;
			}
			if (buyproduct2 == "3") {
				live.GetComponent<Live> ().immortality = 3;
				earth.GetComponent<Heart> ().immortality2 = 3;
				buyproduct2 = string.Empty;
			}
			if (buyproduct3 == "4") {
				live.GetComponent<Live> ().immortality = 4;
				earth.GetComponent<Heart> ().immortality2 = 4;
				buyproduct3 = string.Empty;
			}
			if (buyproduct4 == "5") {
				live.GetComponent<Live> ().immortality = 5;
				earth.GetComponent<Heart> ().immortality2 = 5;
				buyproduct4 = string.Empty;
			}
		}
		// With a stored value of 3, the first three buttons are hidden and disbtn 0 to 2 are
		// shown; buttons are never shown again here.
		int charges = PlayerPrefs.GetInt ("immortal");	
		for (int i = 0;i<charges;i++){
			btn[i].gameObject.SetActive(false);
			disbtn[i].gameObject.SetActive(true);
		}
	}
	public void UpImmortality(){




	}
}
