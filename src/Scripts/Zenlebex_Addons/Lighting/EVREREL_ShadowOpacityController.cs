using UnityEngine;

//Controls the shadow opacity on the material
//also controls the movable light.
public class EVREREL_ShadowOpacityController : MonoBehaviour {

	public Light _movableLight = null;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		var opacityVal = renderer.material.GetFloat("_Opacity");
		
		if(Input.GetKey(KeyCode.N)){
			// Opacity moves 0.5 per second, so crossing the full 0 to 1 range takes two seconds of
			// holding.
			opacityVal -= 0.5f*Time.deltaTime;
		}else if(Input.GetKey(KeyCode.M)){
			opacityVal += 0.5f*Time.deltaTime;
		}
		
		if(Input.GetKey(KeyCode.V))
		{
			// The light moves 8 units per second along world x.
			_movableLight.transform.position = new Vector3(
				_movableLight.transform.position.x - 8.0f*Time.deltaTime,
				_movableLight.transform.position.y,
				_movableLight.transform.position.z
				);
		}else if(Input.GetKey(KeyCode.B)){
			_movableLight.transform.position = new Vector3(
				_movableLight.transform.position.x + 8.0f*Time.deltaTime,
				_movableLight.transform.position.y,
				_movableLight.transform.position.z
				);
		}
		// Clamped on write, so the stored value stays in [0, 1] between frames.
		renderer.material.SetFloat("_Opacity", Mathf.Clamp01(opacityVal));
	}
}
