/*
 * Each frame, sets the destination's forward vector to the source's. Start only logs missing
 * references, and Update still runs afterwards.
 */
using UnityEngine;

public class AlwaysAlignDirection : MonoBehaviour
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
		Align.AlignDirection(_dstObject, _srcObject);
	}
}
