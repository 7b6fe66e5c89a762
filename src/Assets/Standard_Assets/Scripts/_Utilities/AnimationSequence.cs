using UnityEngine;

/// <summary>
/// Steps a frame index forward or backward once per interval. At the end it wraps when looping and
/// stops otherwise.
/// </summary>
public class AnimationSequence
{
	// For storing the animation interval time
	private double m_animationInterval;
	
	// For timing the animation interval time
	private double m_timeElapsed;
	
	// For storing the number of animations frame
	private int m_numAnimationFrames;
	
	// For storing the previous animation index
	private int m_prevAnimationIndex;
	
	// For storing the current animation index
	private int m_currAnimationIndex;
	
	// For flagging whether the animation frames are currently advancing
	private bool m_isAnimating;
	
	// For flagging whether the current animation is progressing animation frames forward or backwards
	private bool m_isAnimatingForward;
	
	// For flagging whether the current animation is looping
	private bool m_isLooping;

	public AnimationSequence()
	{
		// The default interval is one frame at 60 per second, about 0.0167 s. m_isLooping is not
		// set here, so it starts false.
		m_animationInterval = (1.0 / 60.0);
		m_timeElapsed = 0.0;
		m_numAnimationFrames = 1;
		m_prevAnimationIndex = 0;
		m_currAnimationIndex = 0;
		m_isAnimating = false;
		m_isAnimatingForward = true;
	}

	public void Update(double _dt)
	{
		if(m_isAnimating)
		{
			// This is recorded on every call while animating, so prev equals curr on calls that
			// take no step.
			m_prevAnimationIndex = m_currAnimationIndex;

			m_timeElapsed += _dt;

			if(m_timeElapsed >= m_animationInterval)
			{
				// Resetting to zero drops any overshoot. With a 0.1 s interval and a 0.15 s dt,
				// the extra 0.05 s is lost, and at most one frame advances per call however large
				// dt is.
				m_timeElapsed = 0.0;

				if(m_isAnimatingForward)
				{
					// test for animation frames animating forward
					if(m_currAnimationIndex == (m_numAnimationFrames - 1))
					{
						if(m_isLooping)
						{
							m_currAnimationIndex = 0;
						}
						
						// Without looping, the index stays on the last frame and animating turns
						// off. With looping, it wraps to 0 and continues.
						m_isAnimating = m_isLooping;
					}
					else
					{
						++m_currAnimationIndex;
					}
				}
				else
				{
					// test for animation frames animating backwards
					if(m_currAnimationIndex == 0)
					{
						if(m_isLooping)
						{
							// Backwards looping wraps to the last frame.
							m_currAnimationIndex = (m_numAnimationFrames - 1);
						}
						
						m_isAnimating = m_isLooping;
					}
					else
					{
						--m_currAnimationIndex;
					}
				}
			}
		}
	}

	public void SetAnimationInterval(double _animationInterval)
	{
		m_animationInterval = _animationInterval;
	}

	public void SetNumAnimationFrames(int _numAnimationFrames)
	{
		m_numAnimationFrames = _numAnimationFrames;
	}
	
	public void SetAnimating(bool _want)
	{
		m_isAnimating = _want;
	}

	public void SetAnimatingForward(bool _want)
	{
		m_isAnimatingForward = _want;
	}

	public void SetLooping(bool _want)
	{
		m_isLooping = _want;
	}
	
	/// <summary>
	/// There is no range check, so the caller must keep the index within 0 to frames - 1.
	/// </summary>
	public void SetCurrAnimationIndex(int _currIndex)
	{	
		m_currAnimationIndex = _currIndex;
	}

	public double GetAnimationInterval()
	{
		return m_animationInterval;
	}

	public double GetTimeElapsed()
	{
		return m_timeElapsed;
	}

	public int GetNumAnimationFrames()
	{
		return m_numAnimationFrames;
	}
	
	public int GetCurrAnimationIndex()
	{
		return m_currAnimationIndex;
	}
	
	public int GetPrevAnimationIndex()
	{
		return m_prevAnimationIndex;
	}
	
	public bool IsAnimating()
	{
		return m_isAnimating;
	}

	public bool IsAnimatingForward()
	{
		return m_isAnimatingForward;
	}
	
	public bool IsLooping()
	{
		return m_isLooping;
	}
}
