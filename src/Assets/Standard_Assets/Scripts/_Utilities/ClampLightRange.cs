using UnityEngine;

/// <summary>
/// Shortens a light's range so it reaches just past the first collider along the light's forward
/// axis, up to _maxRange.
/// </summary>
public class ClampLightRange : MonoBehaviour
{
	public float _minRange = 4.0f;
	public float _maxRange = 100.0f;
	public float _rangeBias = 0.5f;
		
	private Ray m_ray;
	private RaycastHit m_raycastHitInfo;
	private Light m_light;

	private void Start()
	{
		m_ray = new Ray();
		m_raycastHitInfo = new RaycastHit();
		m_light = (Light)gameObject.GetComponent(typeof(Light));
		
		if(null == m_light)
		{
			Debug.LogError("ClampLightRange::Start(): Script must be attached to a Light");
		}

		if(_minRange > _maxRange)
		{
			Debug.LogWarning("ClampLightRange::Start(): minRange needs to be less than or equal to max range");
		}
		
		m_light.range = _maxRange;
	}

	
	private void Update()
	{
		m_ray.origin = m_light.transform.position;
		m_ray.direction = m_light.transform.forward;
	
		if(Physics.Raycast(m_ray, out m_raycastHitInfo, _maxRange))
		{
			// Example: a hit at 10 with bias 0.5 gives 10.5, while a hit at 2 gives 2.5, which is
			// raised to _minRange 4. With no hit, the range keeps its last value rather than going
			// back to _maxRange.
			m_light.range = Mathf.Clamp((m_raycastHitInfo.distance + _rangeBias), _minRange, _maxRange);
			m_light.range = Mathf.Max(m_light.range, _minRange);
		}
	}
}
