/*
 * Debug keys switch this renderer's material: Z and X set g_diffuseMethod to 0 or 2, and C, V and
 * B set g_specularMethod to 3, 4 or 5.
 */
using UnityEngine;

//sets lighting variables on the material
public class EVREREL_LightingMaterialController : MonoBehaviour {
	void Start () {
		
	}
	
	void Update () {
		// In the else-if chain, only the first matching key acts in a frame.
		if(Input.GetKeyDown(KeyCode.Z)){
			renderer.material.SetFloat("g_diffuseMethod", 0);
		}else if(Input.GetKeyDown(KeyCode.X)){
			renderer.material.SetFloat("g_diffuseMethod", 2);
		}else if(Input.GetKeyDown(KeyCode.C)){
			renderer.material.SetFloat("g_specularMethod", 3);
		}else if(Input.GetKeyDown(KeyCode.V)){
			renderer.material.SetFloat("g_specularMethod", 4);
		}else if(Input.GetKeyDown(KeyCode.B)){
			renderer.material.SetFloat("g_specularMethod", 5);
		}
	}
}
