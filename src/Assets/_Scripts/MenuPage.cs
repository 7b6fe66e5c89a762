using UnityEngine;

// The state that the result pages share with the menu; the menu's own screen is not in this source.
public class MenuPage : MonoBehaviour {
	
	public static int lvlscore, totalscore, currentLevel, lvlcoins;
	public static bool CoinsPopup, fromlvlpage;
}
