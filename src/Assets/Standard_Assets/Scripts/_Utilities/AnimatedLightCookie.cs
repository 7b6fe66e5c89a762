using UnityEngine;

/// <summary>
/// Swaps the Light's cookie texture each frame to the entry picked by a looping, forward
/// AnimationSequence.
/// </summary>
public class AnimatedLightCookie : MonoBehaviour
{
	public Texture[] _cookieTextures;
	public double _animationInterval;
	public int _numAnimationFrames;
	public AnimationSequence _aniSeq;
	
	private Light m_light;

	private void Start()
	{
		m_light = (Light)gameObject.GetComponent("Light");
		
		if(null == m_light)
		{
			Debug.LogError("AlignWith: missing Light component");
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
		// _cookieTextures must hold at least _numAnimationFrames textures, since the index reaches
		// _numAnimationFrames - 1.
		m_light.cookie = _cookieTextures[_aniSeq.GetCurrAnimationIndex()];
	}
}
