/*
 * Links app pause and resume to a native Android service through JNI. On pause, if notifications
 * are enabled, it passes the remaining energy time to the native appExit call. On start and on
 * resume it calls StopService.
 */
using UnityEngine;

public class FuelPushServiceHandler : MonoBehaviour {

	public static AndroidJavaObject fuelPushServiceApi = null;

	void Start () {
		DontDestroyOnLoad (gameObject);
		AndroidJNI.AttachCurrentThread ();

		// Looks up the handler on the object tagged FuelServiceManager and resumes through it, so
		// a missing tagged object or component throws here.
		GameObject gTemp = GameObject.FindGameObjectWithTag ("FuelServiceManager");
		FuelPushServiceHandler fScript = gTemp.GetComponent <FuelPushServiceHandler> ();
		fScript.AppResume();
	}

	void Update () {
	
	}

	public void AppExit(int timeToNotify)
	{
		if (timeToNotify <= 0)
						timeToNotify = 1000* -2;

		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				AndroidJavaClass newClass = new AndroidJavaClass ("com.velmevo.fuelPushManager.MainActivity");
				newClass.CallStatic ("appExit", new object[]{timeToNotify, 60*60*24*2, -100, -100, -100, -100});
			}
		}
	}

	public void AppResume()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				AndroidJavaClass newClass = new AndroidJavaClass ("com.velmevo.fuelPushManager.MainActivity");
				newClass.CallStatic ("StopService");
			}
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) {
			if (PreferenceManager.getNotificationStatus ()) {		
			
					// Seconds become milliseconds, so 90.5 remaining seconds gives 90500.
					AppExit((int)(EnergyManager.RemainingSeconds * 1000));
			}
		}
		else
			AppResume ();
	}

}
