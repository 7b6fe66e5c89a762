/*
 * Points this object at a scene target by picking the first existing object named target1 through
 * target18, in that order, and turning toward it every frame. When the chosen target is destroyed,
 * the next frame searches again, so the arrow moves on to the lowest-numbered target still
 * present.
 */
using UnityEngine;

public class ArrowLookAt : MonoBehaviour {
	
	private GameObject lookatObj;
	
	void  Start (){
		LookTheArrow();
	}
	
	/// <summary>
	/// Each branch calls GameObject.Find twice, once to test and once to assign; if no target
	/// exists, lookatObj is left unchanged.
	/// </summary>
	private void LookTheArrow()
	{
		if(GameObject.Find("target1") != null)
		{
			lookatObj = GameObject.Find("target1");
		}
		else if(GameObject.Find("target2") != null)
		{
			lookatObj = GameObject.Find("target2");
		}  
		else if(GameObject.Find("target3") != null)
		{
			lookatObj = GameObject.Find("target3");
		} 
		else if(GameObject.Find("target4") != null)
		{
			lookatObj = GameObject.Find("target4");
		}
		else if(GameObject.Find("target5") != null)
		{
			lookatObj = GameObject.Find("target5");
		}
		else if(GameObject.Find("target6") != null)
		{
			lookatObj = GameObject.Find("target6");
		}
		else if(GameObject.Find("target7") != null)
		{
			lookatObj = GameObject.Find("target7");
		}
		else if(GameObject.Find("target8") != null)
		{
			lookatObj = GameObject.Find("target8");
		}
		else if(GameObject.Find("target9") != null)
		{
			lookatObj = GameObject.Find("target9");
		}
		else if(GameObject.Find("target10") != null)
		{
			lookatObj = GameObject.Find("target10");
		}
		else if(GameObject.Find("target11") != null)
		{
			lookatObj = GameObject.Find("target11");
		}
		else if(GameObject.Find("target12") != null)
		{
			lookatObj = GameObject.Find("target12");
		} 
		else if(GameObject.Find("target13") != null)
		{
			lookatObj = GameObject.Find("target13");
		} 
		else if(GameObject.Find("target14") != null)
		{
			lookatObj = GameObject.Find("target14");
		}
		else if(GameObject.Find("target15") != null)
		{
			lookatObj = GameObject.Find("target15");
		}
		else if(GameObject.Find("target16") != null)
		{
			lookatObj = GameObject.Find("target16");
		}
		else if(GameObject.Find("target17") != null)
		{
			lookatObj = GameObject.Find("target17");
		}
		else if(GameObject.Find("target18") != null)
		{
			lookatObj = GameObject.Find("target18");
		}
	}
	
	
	void  Update (){
		
		// The bool test uses Unity's object check, so it is false both before any target is found
		// and after the found one is destroyed; in either case the search reruns, every frame
		// while no target exists.
		if(lookatObj){
			transform.LookAt(lookatObj.transform);
		} else {
			LookTheArrow();
		}
	}
}
