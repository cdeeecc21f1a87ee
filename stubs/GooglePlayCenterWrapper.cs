// Stand-in for the sign-in and achievements service: it prints the call.
using UnityEngine;

public static class GooglePlayCenterWrapper {
	public static void showAcievements () { Debug.Log ("achievements shown"); }
	public static void showLeaderboard () { Debug.Log ("leaderboard shown"); }
}
