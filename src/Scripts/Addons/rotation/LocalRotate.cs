using UnityEngine;

//
// Rotates object attached to for it on its local axis given at degrees per second
//
public class LocalRotate : MonoBehaviour {
	
	public Vector3 _axisOfRotation;
	public float _degreesPerSecond = 0.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Rotate defaults to local space; scaling by deltaTime makes _degreesPerSecond frame-rate
	    // independent.
	    gameObject.transform.Rotate( _axisOfRotation, _degreesPerSecond * Time.deltaTime);
	}
}
