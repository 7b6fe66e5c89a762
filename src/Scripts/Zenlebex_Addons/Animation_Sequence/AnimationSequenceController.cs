/*
 * Drives a non-looping AnimationSequence with the inspector's interval and frame count. Q plays it
 * forward and E backward. Each frame it advances by deltaTime and puts the current frame's texture
 * into the material's "g_diffuseTex".
 */
using UnityEngine;

public class AnimationSequenceController : MonoBehaviour {

	private AnimationSequence aniSeq = new AnimationSequence();
	public Texture[] textures;
	public double animationInterval;//how long to wait until the next frame is displayed
	public int numAnimationFrames;//how many indices are in textures
	
	
	void Start () {
		
		aniSeq.SetAnimationInterval(animationInterval);
		aniSeq.SetNumAnimationFrames(numAnimationFrames);
		aniSeq.SetLooping(false);
		
	}
	
	void Update () {
		
		if(Input.GetKeyDown(KeyCode.Q))
		{
			Debug.Log("animate forward");
			aniSeq.SetAnimating(true);
			aniSeq.SetAnimatingForward(true);
		}
		if(Input.GetKeyDown(KeyCode.E))
		{
			Debug.Log("animate backward");
			aniSeq.SetAnimating(true);
			aniSeq.SetAnimatingForward(false);
		}
		
		aniSeq.Update(Time.deltaTime);
		
		// Skipped when textures is null or numAnimationFrames is not positive.
		if( null != textures && numAnimationFrames > 0)
		{
			renderer.material.SetTexture("g_diffuseTex", textures[aniSeq.GetCurrAnimationIndex()]);
		}
	}
}
