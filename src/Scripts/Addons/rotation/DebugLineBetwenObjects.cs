using UnityEngine;

//
// Simple class which draws a line in debug mode between two objects
//
public class DebugLineBetwenObjects : MonoBehaviour {
	
	public GameObject _objectA = null;
	public GameObject _objectB = null;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // DrawLine lasts one frame, so it is redrawn every Update; both objects must be assigned.
	    Debug.DrawLine(_objectA.transform.position, _objectB.transform.position);
	}
}
