using UnityEngine;

//rotates a thing if you press arrow keys, typically used to rotate a receiver plane
//so we can debug shadows, or implement a shadow turntable
public class RotatePlaneOnPress : MonoBehaviour {
	
	public float _degreesPerSecond = 0.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKey(KeyCode.J)){
			gameObject.transform.Rotate( Vector3.right, _degreesPerSecond * Time.deltaTime);
		}else if(Input.GetKey(KeyCode.L)){
			gameObject.transform.Rotate( Vector3.right, -_degreesPerSecond * Time.deltaTime);
		}
		
		if(Input.GetKey(KeyCode.I)){
			gameObject.transform.Rotate( Vector3.forward, _degreesPerSecond * Time.deltaTime);
		}else if(Input.GetKey(KeyCode.K)){
			gameObject.transform.Rotate( Vector3.forward, -_degreesPerSecond * Time.deltaTime);
		}
	}
}
