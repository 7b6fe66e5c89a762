/*
 * Runs the level-complete screen. Start adds the level score to the total saved in PlayerPrefs,
 * advances MenuPage.currentLevel, raises the unlocked-level count if needed, sizes the GUITextures
 * for the screen, slides the panels in with iTween, submits the total to the leaderboard and
 * checks for an ad 0.6 s later. Each frame it spins the fans, scrolls the sky and sends mouse
 * clicks to the button hit tests. The sizing helpers pass results through the xval, xdashval,
 * ydashval and zval fields, so they must run in a fixed order.
 */
using UnityEngine;
using System.Collections;

public class LevelCompletPage : MonoBehaviour
{

    public GameObject menuup, menudown, scoreObj;
    private GUITexture[] lvlCompleteguiup, lvlCompleteguidown, allscreens;
    private GameObject menuSky1, left_fan, right_fan, downdownposs, downmainposs, upupposs, upmainposs, nextBtn, retryBtn, homeBtn, FbBtn;
    public Camera cam;
    public float movementSpeed = 10;
    private float xval, xdashval, ydashval, zval;
    private float lvlposs;
    private bool countactive;
    public GUIText lvlScoreTxt, totalScoreTxt;
    public GUIStyle guiStyle;
    // Use this for initialization
    void Start()
    {
        lvlposs = 0;

        // Integer division: a 1280-pixel-wide screen gives font size 28.
        lvlScoreTxt.fontSize = Screen.width / 45;
        totalScoreTxt.fontSize = Screen.width / 45;
        upupposs = GameObject.Find("pageupupposs");
        upmainposs = GameObject.Find("pageupmainposs");
        downdownposs = GameObject.Find("pagedowndownposs");
        downmainposs = GameObject.Find("pagedownmainposs");

        nextBtn = GameObject.Find("NextBtn");
        retryBtn = GameObject.Find("RetryBtn");
        homeBtn = GameObject.Find("HomeBtn");
        FbBtn = GameObject.Find("FbBtn");

        scoreObj = GameObject.Find("ScoreObjects");

        lvlCompleteguidown = menudown.transform.GetComponentsInChildren<GUITexture>();
        lvlCompleteguiup = menuup.transform.GetComponentsInChildren<GUITexture>();
        allscreens = transform.GetComponentsInChildren<GUITexture>();

        menuSky1 = GameObject.Find("Plane");
        left_fan = GameObject.Find("LeftFan");
        right_fan = GameObject.Find("RightFan");
        // Adds the stored total and this level's score each time Start runs.
        PlayerPrefs.SetInt(GameEnums.Totalscore, PlayerPrefs.GetInt(GameEnums.Totalscore) + MenuPage.lvlscore);
        MenuPage.totalscore = PlayerPrefs.GetInt(GameEnums.Totalscore);
        // After this, currentLevel names the next level, which the Next and Retry buttons rely on.
        // The unlocked count below is only ever raised, never lowered.
        MenuPage.currentLevel++;
        if (MenuPage.currentLevel > PlayerPrefs.GetInt(GameEnums.TotalUnlockedLevs))
            PlayerPrefs.SetInt(GameEnums.TotalUnlockedLevs, MenuPage.currentLevel);
        resolutionIndependent();
        // Only y changes, moving to the marker objects' heights. The lower panel and the score
        // group share a target and delay, so they move together.
        iTween.MoveTo(menuup.gameObject, iTween.Hash("y", upmainposs.transform.position.y, "time", 1, "delay", .01, "easetype", "easeOutExpo"));
        iTween.MoveTo(menudown.gameObject, iTween.Hash("y", downmainposs.transform.position.y, "time", 1, "delay", .02, "easetype", "easeOutExpo"));
        iTween.MoveTo(scoreObj.gameObject, iTween.Hash("y", downmainposs.transform.position.y, "time", 1, "delay", .02, "easetype", "easeOutExpo"));

        //for scoreboard
        PlayGameServices.submitScore(GSConfig.LB_1, MenuPage.totalscore);
        GSConfig.checkAchievments();
        Invoke("LevelComAd", 0.6f);
        lvlScoreTxt.text = MenuPage.lvlscore.ToString();
        totalScoreTxt.text = MenuPage.totalscore.ToString();

    }

    // Update is called once per frame
    void Update()
    {
        // Clicks are ignored while WebViewTest.ismoreGamesShowing is true.
        if (Input.GetMouseButtonDown(0) && !WebViewTest.ismoreGamesShowing)
        {
            ButtonsFuntionality(Input.mousePosition);
        }
        // Turns 1000 degrees each frame, not scaled by Time.deltaTime, so spin speed follows the
        // frame rate.
        left_fan.transform.Rotate(0, 0, 1000);
        right_fan.transform.Rotate(0, 0, 1000);
        // The offset grows with time. At movementSpeed 10, it is 20 after 2 s.
        menuSky1.renderer.material.mainTextureOffset = new Vector2(Time.time * movementSpeed, 0);
    }
    void LevelComAd()
    {
        print(" add in Level complete");
        // Shows a video only if the NoAdsDone pref is not the string "true" and the timer reads at
        // least 60, then resets the timer.
        if (PlayerPrefs.GetString(gameConfigs.NoAdsDone) != "true" && TestTimer.time1 >= 60)
        {
            GameConfigs2015.ShowVideoAd();
            TestTimer.instance.ResetTimer();
        }
    }
    void ButtonsFuntionality(Vector2 position)
    {
        // Each button is tested in its own if. GetScreenRect is in screen pixels, like
        // Input.mousePosition.
        if (nextBtn.guiTexture.GetScreenRect().Contains(position))
        {
            // If currentLevel was 3 before Start, it is 4 here, so Next loads "level4". Retry
            // loads "level3" and steps currentLevel back to 3.
            Loading.levelName = "level" + MenuPage.currentLevel;
            MenuPage.CoinsPopup = true;
            Application.LoadLevel("Loading");
            MenuPage.fromlvlpage = true;
            MenuPage.lvlcoins = 0;

        }

        if (retryBtn.guiTexture.GetScreenRect().Contains(position))
        {
            Loading.levelName = "level" + (MenuPage.currentLevel - 1);
			MenuPage.CoinsPopup = true;
            MenuPage.currentLevel--;
            Application.LoadLevel("Loading");
            // Retry and Home clear lvlscore; Next keeps it.
            MenuPage.lvlscore = 0;
            MenuPage.lvlcoins = 0;

        }

        if (homeBtn.guiTexture.GetScreenRect().Contains(position))
        {
            MenuPage.fromlvlpage = false;
            Loading.levelName = "MenuPage";
			MenuPage.CoinsPopup = false;
            Application.LoadLevel("Loading");
            MenuPage.lvlscore = 0;
            MenuPage.lvlcoins = 0;

        }
        // The share button is looked up by name on every click.
        if (GameObject.Find("FbBtn").guiTexture.GetScreenRect().Contains(position))
        {
            GameConfigs2015.mee.Share();
        }

    }
	private IEnumerator forscore()
    {
		yield return new WaitForSeconds (0.9f);
		countactive=true;
		
		 StopCoroutine ("forscore");
	}
	void resolutionIndependent ()
	{

		//making all the screens resolution independent
		foreach (GUITexture the_screen in allscreens) {

			if (the_screen.gameObject.tag != "bg") { //make the buttons of correct scale
				// Non-background textures are scaled against a 1280-wide reference; the 480
				// cancels out in the helpers.
				buttoncalculations (the_screen.pixelInset.width, the_screen.pixelInset.height, 1280, 480);
				
				// Width works out to inset width × Screen.width / 1280, and height is derived from
				// Screen.width too, so the aspect ratio holds. A 200×100 inset gives xval 2,
				// xdashval 75, ydashval 6.4, zval 12.8, so on a 1920-wide screen it becomes
				// 300×150, centred by the negative half offsets.
				the_screen.pixelInset = new Rect (-(Screen.width / ydashval) / 2, -(Screen.width / zval) / 2, Screen.width / ydashval, Screen.width / zval);
			} else { //make the background images sizes to fit to the screen
				
				// Textures tagged "bg" are stretched to fill the whole screen.
				the_screen.pixelInset = new Rect (-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);
			}
			
		}
		
	}
	
	void xfun (float buttonwidth, float buttonheight)
	{
		
		xval = buttonwidth / buttonheight;
	}
	
	void xdashfun (float buttonwidth, float pageres, float minscreen)
	{
		
		xdashval = (buttonwidth * minscreen) / pageres;
	}
	
	void ydashfun (float minscreen, float xdashval)
	{
		
		ydashval = minscreen / xdashval;
	}
	
	void zfun ()
	{
		
		zval = xval * ydashval;
	}		
	
	/// <summary>
	/// The order is required: zfun reads xval and ydashval, and ydashval needs xdashval. A zero
	/// height makes xval infinite.
	/// </summary>
	void buttoncalculations (float buttonwidth, float buttonheight, float pageres, float minscreen)
	{
		
		xfun (buttonwidth, buttonheight);
		xdashfun (buttonwidth, pageres, minscreen);
		ydashfun (minscreen, xdashval);
		zfun ();
	}

	

}
