using UnityEngine;

//
// Resizes projector to the distance at which it hits the scene as defined by range bias.
//
public class ClampProjectorRange : MonoBehaviour {

	public float _minRange = 0.001f;
	public float _maxRange = 100.0f;
	public float _rangeBias = 0.5f;

	private Ray m_ray;
	private RaycastHit m_raycastHitInfo;	
	private Projector m_projector;


	// Use this for initialization
	void Start () {
		m_ray = new Ray();
		m_raycastHitInfo = new RaycastHit();
		
		m_projector = (Projector)gameObject.GetComponent(typeof(Projector));
		if(null == m_projector)
		{
			Debug.LogError("ClampProjectorRange::Start(): Script must be attached to a Projector");
		}
		
		if(_minRange > _maxRange)
		{
			Debug.LogWarning("ClampProjectorRange::Start(): minRange needs to be less than or equal to max range");		
		}
		
		m_projector.nearClipPlane = _minRange;
		m_projector.farClipPlane = _maxRange;
	}
	
	// Update is called once per frame
	void Update () {
		m_ray.origin = m_projector.transform.position;
		m_ray.direction = m_projector.transform.forward;
		
		// With no hit inside _maxRange the far plane keeps its last value.
		if( Physics.Raycast(m_ray, out m_raycastHitInfo, _maxRange) )
		{
			// The far plane sits _rangeBias past the hit, clamped to [_minRange, _maxRange]; e.g.
			// a hit at 3.0 with bias 0.5 gives 3.5.
			m_projector.farClipPlane = Mathf.Clamp(m_raycastHitInfo.distance + _rangeBias, _minRange, _maxRange);
		}
	}
}
