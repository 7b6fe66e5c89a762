// A stand-in for the ad network and the share dialog behind the game's config object: each logs the request.
using UnityEngine;

public class GameConfigs2015
{
	public static GameConfigs2015 mee = new GameConfigs2015();
	public static void ShowVideoAd() => Debug.Log("GameConfigs2015.ShowVideoAd");
	public void Share() => Debug.Log("GameConfigs2015.Share");
}
