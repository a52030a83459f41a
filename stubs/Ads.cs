// Stand-in for the ad network's component, which the scene tags ads_obj: no ad is shown; each call
// is written as a line.
using UnityEngine;

public class Ads : MonoBehaviour {

	void ShowBanner(){
		System.Console.WriteLine("ShowBanner");
	}

	void HideBanner(){
		System.Console.WriteLine("HideBanner");
	}

	void ShowInterstitial(){
		System.Console.WriteLine("ShowInterstitial");
	}
}
