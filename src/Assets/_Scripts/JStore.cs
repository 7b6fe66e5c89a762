using UnityEngine;
using System.Collections.Generic;

public class JStore : MonoBehaviour {
	
	private Vector3 Store_Textpos =new Vector3(0.4f,0.85f,2);
	private Vector3 noadspos =new Vector3(0.06f,0.19f,1);
	private Vector3 unlockgunspos =new Vector3(0.36f,0.19f,1);
	private Vector3 unlockgunslevelspos =new Vector3(0.66f,0.19f,1);
	private Vector3 Exit_BTpos =new Vector3(0,0,2);
	private Vector3 Buy1pos =new Vector3(0.11f,0.15f,1);
	private Vector3 Buy2pos =new Vector3(0.42f,0.15f,1);
	private Vector3 Buy3pos =new Vector3(0.71f,0.15f,1);
	
	private GUITexture Store_Text;
	private GUITexture noads;
	private GUITexture unlockguns;
	private GUITexture unlockgunslevels;
	private GUITexture Exit_BT;
	private GUITexture Buy1;
	private GUITexture Buy2;
	private GUITexture Buy3;
	
	public GUITexture btn1;
	public GUITexture btn2;
	public GUITexture btn3;
	
	private bool onTimeclick;
	private bool mgamesclicked;
	
	public GameObject storeObj;
	
	void  Start (){
		
		checkLocks();
		
		string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		
		GoogleIAB.init(publicKey);
		
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		
		onTimeclick = false;
		
		List<string> productList = new List<string>(new string[3]{"com.valnofen.airplanesim.noads","com.valnofen.airplanesim.unlockallplanes","com.valnofen.airplanesim.unlockallplanesandlevels"});
		GoogleIAB.queryInventory(productList.ToArray());
	}
	
	void checkLocks(){
		if(PlayerPrefs.GetString(gameConfigs.NoAdsDone)=="true"){
			btn1.gameObject.SetActive(false);
		}
		if(PlayerPrefs.GetInt(GameEnums.Totalflights)>=5){
			btn2.gameObject.SetActive(false);
		}
		if(PlayerPrefs.GetInt(GameEnums.TotalUnlockedLevs)>=10){
			btn3.gameObject.SetActive(false);
		}
	}
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		onTimeclick = false;
		
		if(purchase.productId == "com.valnofen.airplanesim.noads"){
			PlayerPrefs.SetString(gameConfigs.NoAdsDone,"true");
			btn1.gameObject.SetActive(false);
		}
		if(purchase.productId == "com.valnofen.airplanesim.unlockallplanes"){
			PlayerPrefs.SetInt(GameEnums.Totalflights,5);
			btn2.gameObject.SetActive(false);
		}
		if(purchase.productId == "com.valnofen.airplanesim.unlockallplanesandlevels"){
			PlayerPrefs.SetInt(GameEnums.Totalflights,5);
			PlayerPrefs.SetInt(GameEnums.TotalUnlockedLevs,10);
			btn3.gameObject.SetActive(false);
		}
		checkLocks();
	}
	
	
	void purchaseFailedEvent( string error, int count )
	{
		onTimeclick = false;
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
		
		foreach(GooglePurchase purchase in purchases)
		{
			if(purchase.productId== "com.valnofen.airplanesim.noads"){
				PlayerPrefs.SetString(gameConfigs.NoAdsDone,"true");
				btn1.gameObject.SetActive(false);
			}
			if(purchase.productId== "com.valnofen.airplanesim.unlockallplanes"){
				PlayerPrefs.SetInt(GameEnums.Totalflights,5);
				btn2.gameObject.SetActive(false);
			}
			if(purchase.productId == "com.valnofen.airplanesim.unlockallplanesandlevels"){
				PlayerPrefs.SetInt(GameEnums.Totalflights,5);
				PlayerPrefs.SetInt(GameEnums.TotalUnlockedLevs,10);
				btn3.gameObject.SetActive(false);
			}
		}
		checkLocks();
		
	}
	
	void  Update (){
		
		if(Input.GetMouseButtonDown(0) && !WebViewTest.ismoreGamesShowing)
		{
			MovingControls(Input.mousePosition);
		}
		
	}
	
	private void MovingControls(Vector2 position)
	{
		if(btn1.GetScreenRect().Contains(position) && onTimeclick==false)
		{
			Debug.Log("Btn Click1");
			
			#if UNITY_WEBPLAYER || UNITY_EDITOR
			#else
			GoogleIAB.purchaseProduct("com.valnofen.airplanesim.noads", "payload that gets stored and returned");
			#endif
			
			onTimeclick = true;
			
		}
		
		if(btn2.GetScreenRect().Contains(position) && onTimeclick==false)
		{
			Debug.Log("Btn Click2");
			
			#if UNITY_WEBPLAYER || UNITY_EDITOR
			#else
			GoogleIAB.purchaseProduct("com.valnofen.airplanesim.unlockallplanes", "payload that gets stored and returned");
			#endif
			
			onTimeclick = true;
			
		}
		
		if(btn3.GetScreenRect().Contains(position) && onTimeclick==false)
		{
			Debug.Log("Btn Click3");
			
			#if UNITY_WEBPLAYER || UNITY_EDITOR
			#else
			GoogleIAB.purchaseProduct("com.valnofen.airplanesim.unlockallplanesandlevels", "payload that gets stored and returned");
			#endif
			
			onTimeclick = true;
			
		}
		
	}
	
}
