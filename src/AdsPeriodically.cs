/*
 * Asks AdsManager for an ad at loc every timeToShowAds seconds, or first after delayImmediate when
 * showImmediate is set; the manager's cooldown and location flags still decide whether an ad
 * appears.
 */
using UnityEngine;

public class AdsPeriodically : MonoBehaviour {


	public bool showImmediate= false;
	public float delayImmediate=5;
	public float timeToShowAds;
	public Location loc;
	float initTimeToShowAds;

	void Start(){
		initTimeToShowAds = timeToShowAds;
		if (showImmediate)
			timeToShowAds = delayImmediate;
	}

	void Update ()
	{
		timeToShowAds -= Time.deltaTime;

		if (timeToShowAds < 0) {
			ShowAds ();
			timeToShowAds = initTimeToShowAds;
		}
	}

	public void ShowAds ()
	{
		if (AdsManager.Instance) {
			AdsManager.Instance.ShowAds (loc);
		}
	}
}
