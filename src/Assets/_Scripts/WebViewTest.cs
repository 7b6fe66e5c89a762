using UnityEngine;

// The more-games view; the view itself is not in this source.
public class WebViewTest : MonoBehaviour {
	
	public static bool ismoreGamesShowing;
}
