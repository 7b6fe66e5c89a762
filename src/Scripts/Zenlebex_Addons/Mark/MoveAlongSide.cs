using UnityEngine;

//slides the object left right up down, using the arrow keys
public class MoveAlongSide : MonoBehaviour {
	
	public float _speed = 0.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKey(KeyCode.RightArrow)){
			// Translate defaults to local axes and _speed is units per second; if both opposite
			// keys are held, right or up wins.
			transform.Translate(new Vector3(_speed*Time.deltaTime, 0.0f, 0.0f));
		}else if(Input.GetKey(KeyCode.LeftArrow)){
			transform.Translate(new Vector3(-_speed*Time.deltaTime, 0.0f, 0.0f));
		}
		
		if(Input.GetKey(KeyCode.UpArrow)){
			transform.Translate(new Vector3(0.0f, _speed*Time.deltaTime, 0.0f));
		}else if(Input.GetKey(KeyCode.DownArrow)){
			transform.Translate(new Vector3(0.0f, -_speed*Time.deltaTime, 0.0f));
		}
	}
}
