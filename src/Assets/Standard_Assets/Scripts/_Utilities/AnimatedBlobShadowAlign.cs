using UnityEngine;

/// <summary>
/// Animates a blob shadow projector's material in the same way as AnimatedBlobShadow and, every
/// frame, aims the projector away from the light and copies that rotation to the light.
/// </summary>
public class AnimatedBlobShadowAlign : MonoBehaviour
{
	public Light _lightSource;
	public Projector _blobShadowProjector;
	public Material[] _materials;
	public double _animationInterval;
	public int _numAnimationFrames;
	public AnimationSequence _aniSeq;

	private void Start()
	{
		if(null == _lightSource)
		{
			Debug.LogError("AlignWith: invalid light source");
		}
		
		if(null == _blobShadowProjector)
		{
			Debug.LogError("AlignWith: invalid blob shadow projector");
		}
		
		_aniSeq = new AnimationSequence();
		_aniSeq.SetAnimationInterval(_animationInterval);
		_aniSeq.SetNumAnimationFrames(_numAnimationFrames);
		_aniSeq.SetAnimating(true);
		_aniSeq.SetLooping(true);
	}
	
	private void Update()
	{
		// The null checks repeat here because Start only logs; returning early also holds the
		// animation timer, so frames resume where they paused once both references are set.
		if(null == _lightSource)
		{
			Debug.LogError("AlignWith: invalid light source");
			return;
		}
		
		if(null == _blobShadowProjector)
		{
			Debug.LogError("AlignWith: invalid blob shadow projector");
			return;
		}
		
		_aniSeq.Update(Time.deltaTime);
		_blobShadowProjector.material = _materials[_aniSeq.GetCurrAnimationIndex()];
		
		// align the blob shadow projector to the light
		Align.AlignBothUsingPosition(_blobShadowProjector.gameObject, _lightSource.gameObject);
	}
}
