// Stand-in for the analytics and ads service: it prints what it was asked and shows no ad. A rewarded
// video reports itself watched at once.
using UnityEngine;

public static class EvnotorGSSUtills {
	public static void logScreen (string screen) { Debug.Log ("analytics: " + screen); }
	public static void showAd (int placement) { Debug.Log ("ad " + placement + " (none shown)"); }
	public static void showRewardedVideo (System.Action onWatched) {
		Debug.Log ("rewarded video (none shown)");
		onWatched ();
	}
}
