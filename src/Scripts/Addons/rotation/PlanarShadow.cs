using UnityEngine;
using System;

//
// Configurable light source either point light or directional light
//
//Planar shadow projector on a flat plane. Non-projective projection. Simple
public class PlanarShadow : MonoBehaviour {
	
	//the object to create a planar shadow from (where the mesh will be parsed for projection into a plane) 
	public GameObject _occluderGameObject = null;
	
	//a mesh which has the same number of vertices as the occluder object
	public GameObject _shadowGameObject = null;
	
	//a flat plane receiver
	public GameObject _receiverPlaneGameObject = null;
	
	//the light source to use as the projector
	public Light _lightSource = null;
	
	//small bias to avoid z-fighting issues
	public float _shadowBias = 0.01f;


	private Plane m_receiverPlane = new Plane();
	private Matrix4x4 m_shadow = new Matrix4x4();
	private Matrix4x4 m_adHocScale = new Matrix4x4();
	private Matrix4x4 m_final = new Matrix4x4();
	private Ray m_ray = new Ray();
	
	private bool m_isUsingLightPositionForShadowMatrix = false;
	private int m_nVertex = 0;
	
	//cached to avoid runtime creation
	private float m_distToIntersection = 0.0f;
	private float m_receiverPlaneHeightInShadowObjectSpace = 0.0f;
		
	//meshes parsed for vertex transformation
	Mesh m_originalMesh = null;
	Mesh m_shadowMesh = null;

	//arrays for vertex transforma
	Vector3[] m_originalVerts = null;
	Vector3[] m_shadowVerts = null;	
	
	private Vector3 m_affineMultRet = new Vector3();
	
	/// <summary>
	/// Transforms _v as a point by the upper three rows of _m; the fourth row is ignored, so there
	/// is no divide by w.
	/// </summary>
	private Vector3 AffineMult(Matrix4x4 _m, Vector3 _v)
	{
		m_affineMultRet.Set(
			_m.m00*_v.x + _m.m01*_v.y + _m.m02*_v.z + _m.m03,
			_m.m10*_v.x + _m.m11*_v.y + _m.m12*_v.z + _m.m13,
			_m.m20*_v.x + _m.m21*_v.y + _m.m22*_v.z + _m.m23
		);
		
		return m_affineMultRet;
	}
	
	//cache some data to avoid overhead during runtime calculations
	private Vector4[] m_rowCache = new Vector4[4];
	
	//set these values in editor
	public Vector3 _shadowMeshAABBMin = new Vector3(-1000.0f, -1000.0f, -1000.0f);
	public Vector3 _shadowMeshAABBMax = new Vector3(1000.0f, 1000.0f, 1000.0f);
	private Bounds m_shadowMeshBounds = new Bounds();
	
	// Use this for initialization
	void Start () {
		
		m_originalMesh = _occluderGameObject.GetComponent<MeshFilter>().mesh;
		
	 	m_shadowMesh =  _shadowGameObject.GetComponent<MeshFilter>().mesh;
		
		// Shadow vertices are written index for index from the occluder, so counts must match; on
		// mismatch Start stops before the vertex array is created.
		if(m_shadowMesh.vertexCount != m_originalMesh.vertexCount)
		{
			Debug.LogError("Shadow mesh needs to be the same size as the original mesh!");
			return;
		}
		
		m_nVertex = m_shadowMesh.vertexCount;
		
		//create ahead of time, no need to allocate each frame
		m_shadowVerts = new Vector3[m_nVertex];
		
		//cache for re-use in loop to construct shadow matrix
		m_receiverPlane.normal = _receiverPlaneGameObject.transform.up;
		// Plane keeps n·p + d = 0, hence the negated dot; e.g. normal up with the plane at y = 2
		// gives distance -2.
		m_receiverPlane.distance = -Vector3.Dot(m_receiverPlane.normal, _receiverPlaneGameObject.transform.position);
		
		//reset the shadow object transform to identity
		_shadowGameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_shadowGameObject.transform.localRotation = new Quaternion(0, 0, 0, 1);
		_shadowGameObject.transform.rotation = new Quaternion(0, 0, 0, 1);
		_shadowGameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		_shadowGameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		
		if (0 != m_distToIntersection) {
			m_distToIntersection = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// Only point lights project from a position; every other type uses the light's forward as
		// a direction.
		m_isUsingLightPositionForShadowMatrix = _lightSource.type == LightType.Point;
		
		// Recomputed every frame so a moving or rotating receiver plane is followed.
		m_receiverPlane.normal = _receiverPlaneGameObject.transform.up;
		m_receiverPlane.distance = -Vector3.Dot(m_receiverPlane.normal, _receiverPlaneGameObject.transform.position);
		
		var N = m_receiverPlane.normal;
		
		// Turn on in case we deactivated it when raycast failed
		_shadowGameObject.SetActive(true);
		
		if( m_isUsingLightPositionForShadowMatrix )
		{
			var L = _lightSource.transform.position - transform.position;
			L.Normalize();
			
			var D = m_receiverPlane.distance;
			
			m_rowCache[0].Set( Vector3.Dot(N, L) + D - N.x * L.x,		   -N.y * L.x,  		  -N.z * L.x,   -L.x * D);
			m_rowCache[1].Set(		      -N.x * L.y,  Vector3.Dot(N, L) + D - N.y * L.y,  		  -N.z * L.y,   -L.y * D);
			m_rowCache[2].Set(		      -N.x * L.z,  			   -N.y * L.z,  Vector3.Dot(N, L) + D - N.z * L.z,   -L.z * D);
			m_rowCache[3].Set(                   -N.x,               -N.y,                 -N.z,   Vector3.Dot(N, L));
			
			m_shadow.SetRow(0, m_rowCache[0]);
			m_shadow.SetRow(1, m_rowCache[1]);
			m_shadow.SetRow(2, m_rowCache[2]);
			m_shadow.SetRow(3, m_rowCache[3]);			
			
			//scale the shadow with distance from light, use the light range to scale with attenuation
			var D_lightPosToOccluderPos = _lightSource.transform.position - _occluderGameObject.transform.position;
			var lenSqrD_lightPosToOccluderPos = Vector3.Dot(D_lightPosToOccluderPos, D_lightPosToOccluderPos);
			var lightRangeSqrd = _lightSource.range * _lightSource.range;			
			// Full size inside the light range; beyond it the scale falls linearly in squared
			// distance, e.g. range 10 and squared distance 150 gives 1 - 50/100 = 0.5, reaching 0
			// at 200.
			float scaleFactor = lenSqrD_lightPosToOccluderPos < lightRangeSqrd ?
				1.0f : (1.0f - (lenSqrD_lightPosToOccluderPos - lightRangeSqrd)/(lightRangeSqrd));
			
			scaleFactor = Mathf.Clamp(scaleFactor, 0.0f, 1.0f);
			
			m_adHocScale.SetRow(0, new Vector4(scaleFactor, 0.0f  , 0.0f, 0.0f));
			m_adHocScale.SetRow(1, new Vector4(0.0f  , scaleFactor, 0.0f, 0.0f));
			m_adHocScale.SetRow(2, new Vector4(0.0f  , 0.0f  , scaleFactor, 0.0f));
			m_adHocScale.SetRow(3, new Vector4(0.0f  , 0.0f  , 0.0f, 1.0f));
			
			// Applied right to left: occluder local to world, then the scale, then the projection.
			m_final = m_shadow * m_adHocScale * _occluderGameObject.renderer.localToWorldMatrix;
		
		}else{	
			
			m_ray.origin = new Vector3
			(
				_occluderGameObject.transform.position.x,
				 _occluderGameObject.transform.position.y,
				 _occluderGameObject.transform.position.z
			);
			 
			m_ray.direction = new Vector3
			(
				_lightSource.transform.forward.x,
				 _lightSource.transform.forward.y,
				 _lightSource.transform.forward.z
			);
			
			// If the ray from the occluder along the light forward is parallel to the plane or
			// meets it behind the origin, the shadow is hidden this frame; the next Update
			// reactivates it.
			var isInterecting = m_receiverPlane.Raycast(m_ray, out m_distToIntersection);
			
			if(!isInterecting )
			{
				_shadowGameObject.SetActive(false);
				return;
			}
			
			var L = -_lightSource.transform.forward;
			
			var D = m_receiverPlane.distance;
			
			// Same construction as the point-light branch, with L as the reversed light forward.
			m_rowCache[0].Set( Vector3.Dot(N, L) + D - N.x * L.x ,		   -N.y * L.x,  		  -N.z * L.x,   -L.x * D);
			m_rowCache[1].Set(		      -N.x * L.y,  Vector3.Dot(N, L) + D - N.y * L.y,  		  -N.z * L.y,   -L.y * D);
			m_rowCache[2].Set(		      -N.x * L.z,  			   -N.y * L.z,  Vector3.Dot(N, L) + D - N.z * L.z,   -L.z * D);
			m_rowCache[3].Set(                   -N.x,               -N.y,                 -N.z,   Vector3.Dot(N, L));									
		
			m_shadow.SetRow(0, m_rowCache[0]);
			m_shadow.SetRow(1, m_rowCache[1]);
			m_shadow.SetRow(2, m_rowCache[2]);
			m_shadow.SetRow(3, m_rowCache[3]);							
			
			m_final = m_shadow * _occluderGameObject.renderer.localToWorldMatrix;
		}
		
		// Read every frame, so changes to the occluder mesh are picked up.
		m_originalVerts = _occluderGameObject.GetComponent<MeshFilter>().mesh.vertices;
		
		for(int i = 0;i < m_nVertex;++i)
		{
			m_shadowVerts[i] = AffineMult(m_final, m_originalVerts[i]);
			
			// Lifts each vertex _shadowBias world units along the receiver normal.
			m_shadowVerts[i] += N*_shadowBias;
		}
		
		m_shadowMesh.vertices= m_shadowVerts;		
		
		// Bounds come from the inspector box instead of the moved vertices, so culling uses that
		// box; the default ±1000 box keeps the shadow visible over a wide area.
		m_shadowMeshBounds.SetMinMax(_shadowMeshAABBMin, _shadowMeshAABBMax);
		m_shadowMesh.bounds = m_shadowMeshBounds;
	}
}
