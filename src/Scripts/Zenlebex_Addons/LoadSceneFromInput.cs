/*
 * Number keys 1 to 5 load scenes at build indices 0 to 4.
 */
using UnityEngine;

public class LoadSceneFromInput : MonoBehaviour {
	
	void Start () {

	}
	
	void Update () {		
		// In the else-if chain, only the lowest pressed number key acts in a frame.
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			Application.LoadLevel(0);
		}
		else if(Input.GetKeyDown(KeyCode.Alpha2))
		{
			Application.LoadLevel(1);
		}
		else if(Input.GetKeyDown(KeyCode.Alpha3))
		{
			Application.LoadLevel(2);
		}
		else if(Input.GetKeyDown(KeyCode.Alpha4))
		{
			Application.LoadLevel(3);
		}
		else if(Input.GetKeyDown(KeyCode.Alpha5))
		{
			Application.LoadLevel(4);
		}
	}
}
