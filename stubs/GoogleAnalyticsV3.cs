// Stand-in for the analytics plug-in's component: nothing is sent; a logged screen is written as a
// line.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {

	public void LogScreen( string title ){
		System.Console.WriteLine("LogScreen " + title);
	}
}
