// A stand-in for Prime31's Play Games plugin (sign-in, leaderboards, achievements): it logs what it is given.
using UnityEngine;

public class PlayGameServices
{
	public static void submitScore(string leaderboardId, long score) => Debug.Log("PlayGameServices.submitScore " + leaderboardId + " " + score);
	public static void unlockAchievement(string achievementId, bool showsCompletionNotification = true) => Debug.Log("PlayGameServices.unlockAchievement " + achievementId);
}
