/*
 * Keeps a saved Sound setting, applies it to the global AudioListener volume, and shows it with an
 * on or off icon that toggles when tapped.
 */
using UnityEngine;

public class SoundOnOff : MonoBehaviour {
	
	public Texture onTexture,OffTexture;
	
	void  Awake (){
		FirstTimeSoundOn();
		CheckSound();
	}
	
	void  Start (){
		
	}
	
	void  Update (){
		if(transform.guiTexture.GetScreenRect().Contains(Input.mousePosition)) {
			if(Input.GetMouseButtonDown(0)){
				SwitchSound();
			}
		}
		
	}
	void FirstTimeSoundOn(){
		// A missing key reads as 0, so only the first run stores Sound as On; later runs keep the
		// saved choice.
		if(PlayerPrefs.GetInt("OneTimeSoundCheck")==0){
			Debug.Log("SoundOn");
			PlayerPrefs.SetString("Sound","On");
			PlayerPrefs.SetInt("OneTimeSoundCheck",1);
			AudioListener.volume =1;
		}
		
	}
	
	void CheckSound(){
		
		// Any stored value other than On counts as off.
		if(PlayerPrefs.GetString("Sound")!="On"){
			
			AudioListener.volume =  0;
			GetComponent("GUITexture").guiTexture.texture = OffTexture;
			
		} else {
			AudioListener.volume = 1;
			GetComponent("GUITexture").guiTexture.texture = onTexture;
		}
	}
	
	void SwitchSound(){
		if(PlayerPrefs.GetString("Sound")!="On"){
			
			
			
			GetComponent("GUITexture").guiTexture.texture = onTexture;
			
			Debug.Log("On");
			
			PlayerPrefs.SetString("Sound","On");
			AudioListener.volume =1;
			
			
		}else {
			
			AudioListener.volume =  0;
			GetComponent("GUITexture").guiTexture.texture = OffTexture;
			PlayerPrefs.SetString("Sound","Off");
			Debug.Log("Off");
		}
	}
	
}
