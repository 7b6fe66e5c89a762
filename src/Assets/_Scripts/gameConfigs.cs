using UnityEngine;

public class gameConfigs : MonoBehaviour {
	
	// PlayerPrefs key: "true" once No Ads is bought
	public static string NoAdsDone = "NoAdsDone";
}
