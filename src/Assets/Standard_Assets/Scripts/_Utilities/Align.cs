/*
 * Static helpers that set one object's rotation or position from another object's transform.
 */
using UnityEngine;

public class Align : ScriptableObject
{
	/// <summary>
	/// Turns the destination to look along the line from the source to the destination, that is,
	/// away from the source. Equal positions give a zero direction with nothing to look along, so
	/// the source's rotation is copied instead.
	/// </summary>
	public static void AlignUsingPosition(GameObject _dstObject, GameObject _srcObject)
	{
		if(_dstObject.transform.position == _srcObject.transform.position)
		{
			_dstObject.transform.rotation = _srcObject.transform.rotation;
		}
		else
		{
			_dstObject.transform.rotation = Quaternion.LookRotation(_dstObject.transform.position - _srcObject.transform.position);
		}
	}

	/// <summary>
	/// Same as AlignUsingPosition, then gives the source the destination's new rotation so both
	/// face the same way; with equal positions only the destination changes.
	/// </summary>
	public static void AlignBothUsingPosition(GameObject _dstObject, GameObject _srcObject)
	{
		if(_dstObject.transform.position == _srcObject.transform.position)
		{
			_dstObject.transform.rotation = _srcObject.transform.rotation;
		}
		else
		{
			_dstObject.transform.rotation = Quaternion.LookRotation(_dstObject.transform.position - _srcObject.transform.position);
			_srcObject.transform.rotation = _dstObject.transform.rotation;
		}
	}
	
	public static void AlignDirection(GameObject _dstObject, GameObject _srcObject)
	{
		_dstObject.transform.forward = _srcObject.transform.forward;
	}
	
	public static void AlignPosition(GameObject _dstObject, GameObject _srcObject)
	{
		_dstObject.transform.position = _srcObject.transform.position;
	}
}
