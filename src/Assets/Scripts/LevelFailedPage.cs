/*
 * Drives the level-failed screen. On Start it adds the level score to the saved total, sizes each
 * GUITexture under this object to the screen, and slides the upper and lower menus and the score
 * group to marker objects found by name. It then schedules an ad check. Each frame it spins two
 * fans, scrolls the sky texture and tests a mouse press against the retry and home buttons. Both
 * buttons go through the Loading scene and clear the per-level score and coins.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class LevelFailedPage : MonoBehaviour {
	public GameObject menuup,menudown;
	public GameObject scoreObj;
	GUITexture[] levelFailguiup,levelFailguidown,allscreens;
	
    GameObject menuSky1;
	GameObject left_fan,right_fan;
	
	GameObject downdownposs,downmainposs,upupposs,upmainposs;
	public Camera cam;
	float xval,xdashval,ydashval,zval;
	GameObject retryBtn,homeBtn;
	
	float lvlposs;
	bool countactive;
	
	public GUIText lvlScoreTxt,totalScoreTxt;
	public GUIStyle guiStyle;
	public float movementSpeed = 10f;
	
	// Use this for initialization
	void Start ()
	{
		lvlposs = 0;
		
		upupposs = GameObject.Find("pageupupposs");
		upmainposs = GameObject.Find("pageupmainposs");
		downdownposs = GameObject.Find("pagedowndownposs");
		downmainposs = GameObject.Find("pagedownmainposs");
		retryBtn = GameObject.Find("RetryBtn");
		homeBtn = GameObject.Find("HomeBtn");
	    scoreObj = GameObject.Find("ScoreObjects");
		
		// Font size follows screen width only, so at 1800 px wide it is 40.
		lvlScoreTxt.fontSize = Screen.width/45;
		totalScoreTxt.fontSize = Screen.width/45;
		levelFailguidown = menudown.transform.GetComponentsInChildren<GUITexture>();
		levelFailguiup = menuup.transform.GetComponentsInChildren<GUITexture>();
		allscreens = transform.GetComponentsInChildren<GUITexture>();
	    menuSky1 = GameObject.Find("Plane");
		left_fan = GameObject.Find("LeftFan");
		right_fan = GameObject.Find("RightFan");	
		
		// Each run of Start adds the level score to the saved total once, so the total text set
		// below already includes it.
		PlayerPrefs.SetInt(GameEnums.Totalscore, PlayerPrefs.GetInt(GameEnums.Totalscore) + MenuPage.lvlscore);
		MenuPage.totalscore = PlayerPrefs.GetInt(GameEnums.Totalscore);
				
		print(menuSky1 + "....menuSky1...");
		resolutionIndependent();
		GSConfig.checkAchievments();		
		//------------- Tweens -------------------------
		iTween.MoveTo(menuup.gameObject,iTween.Hash("y", upmainposs.transform.position.y, "time", 1,"delay",0.02,"easetype","easeOutExpo"));
		iTween.MoveTo(menudown.gameObject,iTween.Hash("y", downmainposs.transform.position.y, "time", 1,"delay",0.02,"easetype","easeOutExpo"));
		iTween.MoveTo(scoreObj.gameObject,iTween.Hash("y", downmainposs.transform.position.y, "time", 1,"delay",0.02,"easetype","easeOutExpo"));
		
		StartCoroutine("forscore");

		lvlScoreTxt.text = MenuPage.lvlscore.ToString();
		totalScoreTxt.text = MenuPage.totalscore.ToString();
		
		// The ad check runs 0.85 s in, just before the 1 s menu tweens end.
		Invoke("LevelFailAd",0.85f);
	}
	
	void LevelFailAd()
	{
		print(" add in Level Fail");
		// The ad shows only when the no-ads flag isn't the string "true" and TestTimer.time1 is at
		// least 60. Resetting the timer makes the next ad wait for that threshold again.
		if(PlayerPrefs.GetString(gameConfigs.NoAdsDone) != "true" && TestTimer.time1 >= 60)
		{
			GameConfigs2015.ShowVideoAd();
			TestTimer.instance.ResetTimer();
		}
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		// Presses are ignored while WebViewTest.ismoreGamesShowing is set.
		if(Input.GetMouseButtonDown (0) && !WebViewTest.ismoreGamesShowing)
		{
			
			ButtonsFuntionality(Input.mousePosition);
		}
	
		// Turning 1000 degrees per frame makes the spin speed depend on frame rate.
		left_fan.transform.Rotate(0,0,1000);
		right_fan.transform.Rotate(0,0,1000);

		menuSky1.renderer.material.mainTextureOffset = new Vector2(Time.time * movementSpeed, 0);
	}
	
	
	//----------------Function for Buttons------------
	void ButtonsFuntionality(Vector2 position)
	{
		// GetScreenRect is in screen pixels, like Input.mousePosition, and the two button checks
		// run independently.
		if(retryBtn.guiTexture.GetScreenRect().Contains(position))
		{
			// Retry builds the scene name from MenuPage.currentLevel and stores it in
			// Loading.levelName before the Loading scene is requested.
			Loading.levelName = "level" + MenuPage.currentLevel;
			MenuPage.CoinsPopup = true;
			Application.LoadLevel("Loading");
			MenuPage.lvlcoins = 0;
			MenuPage.lvlscore = 0;
		}
		
		if(homeBtn.guiTexture.GetScreenRect().Contains(position))
		{
			Loading.levelName = "MenuPage";
			MenuPage.CoinsPopup = false;
			Application.LoadLevel("Loading");
			MenuPage.fromlvlpage = false;
			MenuPage.lvlcoins = 0;
			MenuPage.lvlscore = 0;
		}
	}

	
	void OnGUI()
	{
		// Once forscore sets countactive, lvlposs rises by 0.5 per OnGUI call and stops at 40
		// after 80 calls.
		if(lvlposs < 40 && countactive)
		{
			lvlposs += 0.5f;
		}
	}
	
	IEnumerator forscore()
	{
		yield return new WaitForSeconds(0.9f);
		countactive = true;
		StopCoroutine("forscore");
	}
	
	//----------- Resolution Independent Code --------------
	void resolutionIndependent()
	{
		foreach(GUITexture eachscreen in allscreens)
		{
			// Objects tagged "bg" fill the whole screen, and the others scale from a 1280-wide
			// reference.
			if(eachscreen.gameObject.tag != "bg")
			{
				
				// The chain reduces to width = Screen.width*w/1280 and height =
				// Screen.width*h/1280, since the 480 cancels. A 200x100 inset on a 1920-wide
				// screen becomes 300x150, centred by the negative half offsets.
				buttoncalculations(eachscreen.pixelInset.width,eachscreen.pixelInset.height,1280,480);
			
				eachscreen.pixelInset = new  Rect(-(Screen.width/ydashval)/2,-(Screen.width/zval)/2,Screen.width/ydashval,Screen.width/zval);
			}
			else
			{
				eachscreen.pixelInset = new  Rect(-Screen.width/2,-Screen.height/2,Screen.width,Screen.height);
			}
		}
	}
	void xfun(float buttonwidth,float buttonheight)
	{
		xval = buttonwidth/buttonheight;
	}
	
	void xdashfun(float buttonwidth,float pageres, float minscreen)
	{
		xdashval = (buttonwidth*minscreen)/pageres;
	}
	
	void ydashfun(float minscreen,float xdashval)
	{
		ydashval = minscreen/xdashval;
	}
	
	void zfun()
	{
		zval = xval *ydashval;
	}
	
	/// <summary>
	/// Order matters here: each step reads the field set by the step before, and zval needs both
	/// xval and ydashval.
	/// </summary>
	void buttoncalculations(float buttonwidth,float buttonheight,float pageres, float minscreen)
	{
		xfun(buttonwidth,buttonheight);
		xdashfun(buttonwidth,pageres,minscreen);
		ydashfun(minscreen,xdashval);
		zfun();
	}
	
}
