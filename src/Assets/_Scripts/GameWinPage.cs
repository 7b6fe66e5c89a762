/*
 * Drives the win screen. On load it adds the level score to the saved total, lays out every
 * GUITexture under this object for the current screen width, and slides the top and bottom panels
 * to their marker positions. Each frame it handles taps on the home and share buttons, spins the
 * two fans and scrolls the sky texture. The layout helpers pass results through the xval,
 * xdashval, ydashval and zval fields, so they must run in the order buttoncalculations calls them.
 */
using UnityEngine;
using System.Collections;

public class GameWinPage : MonoBehaviour {
	
	public GameObject menuup,menudown;
	GUITexture[] gameWinguiup,gameWinguidown,allscreens;
	
	GameObject menuSky1,left_fan,right_fan,downdownposs,downmainposs,upupposs,upmainposs,homeBtn;
	
	public Camera cam;
	private float xval,xdashval,ydashval,zval;
	public GUIStyle guiStyle;
	public float movementSpeed = 10;
	private float lvlposs = 0;
	bool countactive;
	
	void  Start (){
		lvlposs = 0;
		
		upupposs = GameObject.Find("pageupupposs");
		upmainposs = GameObject.Find("pageupmainposs");
		
		downdownposs = GameObject.Find("pagedowndownposs");
		downmainposs = GameObject.Find("pagedownmainposs");
		
				
		homeBtn = 	GameObject.Find("HomeBtn");
				
		gameWinguidown = menudown.transform.GetComponentsInChildren<GUITexture>();
		gameWinguiup = menuup.transform.GetComponentsInChildren<GUITexture>();
		allscreens = transform.GetComponentsInChildren<GUITexture>();
		
		menuSky1 =	GameObject.Find("Plane");
		left_fan = GameObject.Find("LeftFan");
		right_fan = GameObject.Find("RightFan");
		
		// Adds MenuPage.lvlscore to the stored total each time this scene starts; the home button
		// later zeroes lvlscore.
		PlayerPrefs.SetInt(GameEnums.Totalscore, (PlayerPrefs.GetInt(GameEnums.Totalscore)+MenuPage.lvlscore));
		MenuPage.totalscore = PlayerPrefs.GetInt(GameEnums.Totalscore);
		
		GSConfig.checkAchievments();
		
		print(menuSky1+"....menuSky1...");
		
		resolutionIndependent();
		
		iTween.MoveTo(menuup.gameObject, iTween.Hash("y", upmainposs.transform.position.y,"time", 1, "delay", 0.02, "easetype", "easeOutExpo"));
		iTween.MoveTo(menudown.gameObject, iTween.Hash("y", downmainposs.transform.position.y,"time", 1, "delay", 0.02, "easetype", "easeOutExpo"));
		
		StartCoroutine("forscore");
		
	}
	void  Update (){
		if(Input.GetMouseButtonDown(0))
		{
			ButtonsFuntionality(Input.mousePosition);
		}
		
		left_fan.transform.Rotate(0,0,1000);
		right_fan.transform.Rotate(0,0,1000);
		// The offset grows with Time.time, so the sky scrolls movementSpeed texture widths per
		// second.
		menuSky1.renderer.material.mainTextureOffset = new Vector2(Time.time * movementSpeed , 0);
	}
	private void ButtonsFuntionality(Vector2 position)
	{
		if(homeBtn.guiTexture.GetScreenRect().Contains(position))
		{
			MenuPage.lvlcoins = 0;
			MenuPage.lvlscore = 0;
			Application.LoadLevel("MenuPage");
		}
		
		if(GameObject.Find("Fb").guiTexture.GetScreenRect().Contains(position))
		{
			GameConfigs2015.mee.Share();
		}
		
	}
	
	public void  OnGUI (){
		// Counting starts only after forscore sets countactive 0.1 s in; OnGUI can run several
		// times per frame, so reaching 40 in 0.5 steps takes 80 calls, not 80 frames.
		if(lvlposs<40 && countactive){
			lvlposs+=0.5f;
		}
		
	}
	
	IEnumerator  forscore (){
		yield return new WaitForSeconds(0.1f);
		countactive = true;
		StopCoroutine("forscore");
	}
	
	void resolutionIndependent()
	{
		//Resolution banaya independent based on buttons
		foreach(GUITexture guiScreens in allscreens)
		{
			if(guiScreens.gameObject.tag!="bg"){
				buttoncalculations(guiScreens.pixelInset.width ,guiScreens.pixelInset.height ,1280,480);
				// Scales the authored inset by Screen.width / 1280 and centres it: a 200x100 inset
				// on a 1920-wide screen gives ydashval 6.4 and zval 12.8, so 300x150 at (-150,
				// -75).
				guiScreens.pixelInset = new Rect(-(Screen.width/ydashval)/2,-(Screen.width/zval)/2,Screen.width/ydashval, Screen.width/zval);
			}else{
				guiScreens.pixelInset =new Rect(-Screen.width/2,-Screen.height/2,Screen.width,Screen.height);
			}
		}
	}
	
	void xfun(float buttonwidth, float buttonheight){
		xval = buttonwidth/buttonheight;
	}
	
	void xdashfun(float buttonwidth, float pageres, float minscreen){
		xdashval = (buttonwidth*minscreen/pageres);
	}
	
	void ydashfun(float minscreen, float xdashval){
		ydashval = minscreen/xdashval;
	}
	
	void zfun(){
		zval = xval*ydashval;
	}
	
	void buttoncalculations(float buttonwidth, float buttonheight, float pageres, float minscreen)
	{
		xfun(buttonwidth, buttonheight);
		xdashfun(buttonwidth, pageres, minscreen);
		ydashfun(minscreen, xdashval);
		zfun();
	}
}
