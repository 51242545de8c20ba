/*
 * Sets the tracking keys, then sends one named event with the scene string.
 */
using UnityEngine;

public class MyAnalytics : MonoBehaviour {
		
	public static void MainAnalytics(string Eventname,string scene) {

		AppsFlyer.setAppsFlyerKey ("APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID ("APPSFLYER_APP_ID"); 
		AppsFlyer.trackEvent (Eventname, scene);
	}
}
