/*
 * Cycles the Projector's material through _materials as a looping, forward AnimationSequence
 * advances by the frame time.
 */
using UnityEngine;

public class AnimatedBlobShadow : MonoBehaviour
{
	public Material[] _materials;
	public double _animationInterval;
	public int _numAnimationFrames;
	public AnimationSequence _aniSeq;
	
	private Projector m_blobShadowProjector;

	private void Start()
	{
		m_blobShadowProjector = (Projector)gameObject.GetComponent("Projector");
	
		if(null == m_blobShadowProjector)
		{
			Debug.LogError("AlignWith: missing Projector component");
			return;
		}

		_aniSeq = new AnimationSequence();
		_aniSeq.SetAnimationInterval(_animationInterval);
		_aniSeq.SetNumAnimationFrames(_numAnimationFrames);
		_aniSeq.SetAnimating(true);
		_aniSeq.SetLooping(true);
	}
	
	private void Update()
	{
		_aniSeq.Update(Time.deltaTime);
		// The index runs from 0 to _numAnimationFrames - 1, so _materials needs at least that many
		// entries; for example 4 frames at a 0.1 interval shows 0, 1, 2, 3, 0 with at least 0.1 s
		// per step.
		m_blobShadowProjector.material = _materials[_aniSeq.GetCurrAnimationIndex()];
	}
}
