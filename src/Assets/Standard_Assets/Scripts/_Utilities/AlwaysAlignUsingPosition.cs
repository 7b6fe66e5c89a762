/*
 * Each frame, turns the destination to face away from the source through Align.AlignUsingPosition.
 * Start only logs missing references and does not stop Update.
 */
using UnityEngine;

public class AlwaysAlignUsingPosition : MonoBehaviour
{
	public GameObject _srcObject;
	public GameObject _dstObject;
	
	private void Start()
	{
		if(null == _srcObject)
		{
			Debug.LogError("AlwaysAlignUsingPosition::Start(): invalid source object");
		}
		
		if(null == _dstObject)
		{
			Debug.LogError("AlwaysAlignUsingPosition::Start(): invalid destination object");
		}
	}
	
	private void Update()
	{
		Align.AlignUsingPosition(_dstObject, _srcObject);
	}
}
