/*
 * Maps a normalized time _t onto a frame of g_commonWallAniSeq and steps the sequence once toward
 * that frame.
 */
using UnityEngine;

public class AnimationTransition {
	
	public enum TRANSITION_FLAGS
	{
		NONE = 0,
		T_FORWARD = 0x1,
		T_BACKWARD = 0x2
	};
	
	public double m_myCurrentTime = 0;
	public TRANSITION_FLAGS m_myTransitionFlag;
	public AnimationSequence g_commonWallAniSeq = new AnimationSequence();
	
	public void TransitionForward(GameObject _obj, double _t, double _transitionTime)
	{
		// With 10 frames, _t = 0.5 gives (int)(0.5 × 9) = 4.
		int cIndex = (int)(_t * (g_commonWallAniSeq.GetNumAnimationFrames()-1));//integer index
		
		if(cIndex == g_commonWallAniSeq.GetCurrAnimationIndex()){ return; }//already at that index, don't update
		
		if(cIndex >= g_commonWallAniSeq.GetCurrAnimationIndex()){
			g_commonWallAniSeq.SetAnimatingForward(true);
		}else{
			g_commonWallAniSeq.SetAnimatingForward(false);
		}

		// Spreads the transition over all frames: 2.0 s over 10 frames gives a 0.2 s interval.
		g_commonWallAniSeq.SetAnimationInterval(_transitionTime/g_commonWallAniSeq.GetNumAnimationFrames());
		g_commonWallAniSeq.Update(Time.deltaTime);
	}
}
