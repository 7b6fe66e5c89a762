/*
 * Reads the unlocked-level count from PlayerPrefs and asks PlayGameServices to unlock one
 * achievement for each threshold reached, with the ids kept as static strings.
 */
using UnityEngine;

// Play Games ids and the achievements for the levels unlocked.
public class GSConfig : MonoBehaviour {
	
	public static string LB_1 = "leaderboard_total_score";
	public static string ACH_3Levels = "achievement_3_levels";
	public static string ACH_5Levels = "achievement_5_levels";
	public static string ACH_10Levels = "achievement_10_levels";
	
	public static void checkAchievments (){
		int levels = PlayerPrefs.GetInt(GameEnums.TotalUnlockedLevs);
		// The checks are not exclusive, so at 10 levels each call asks for all three.
		if(levels >= 3){
			PlayGameServices.unlockAchievement(ACH_3Levels);
		}
		if(levels >= 5){
			PlayGameServices.unlockAchievement(ACH_5Levels);
		}
		if(levels >= 10){
			PlayGameServices.unlockAchievement(ACH_10Levels);
		}
	}
}
