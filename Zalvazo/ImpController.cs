using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base for worker models that play random left or right slap clips.
/// </summary>
public abstract class ImpController : MonoBehaviour
{
	//The left slap VFX
	public GameObject LeftSlapVfx;
	//The right slap VFX
	public GameObject RightSlapVfx;

	/** 
     * LeftSlapAnimList - list of clips for left swing, 
     * this is the list that your animation clips should be added to.
	 */
	public List<AnimationClip> LeftSlapAnimList = new List<AnimationClip>();
	/**
	 * RightSlapAnimList - list of clips for right swing, 
	 * this is the list that your animation clips should be added to.
	 */
	public List<AnimationClip> RightSlapAnimList = new List<AnimationClip>();

	/**
	 * the slap direction enum, 
	 * used to query the imp for a particular slap animation
	 */
	public enum SlapDirection { LeftSlap, RightSlap };
	
	public AnimationClip DropInAnim;
	protected Animation m_anim;

	//whether or not a slap animation is already playing
	protected bool m_isSlapPlaying;

	//descendents of this class should override this function, 
	//it must find animation component, create list of clips
	protected virtual void Start()
	{
		// May find nothing; AddClipsToAnimationComponent then returns without adding clips.
		m_anim = gameObject.GetComponentInChildren<Animation>();

		//add all the animation clips when this gets instantiated.
		AddClipsToAnimationComponent(LeftSlapAnimList);
		AddClipsToAnimationComponent(RightSlapAnimList);
	}

	public Animation GetAnim()
	{
		return m_anim;
	}
	
	public void OnPlaySlapAnimation()
	{
		m_isSlapPlaying = true;
	}

	/// <summary>
	/// Any direction other than RightSlap uses the left list. Returns null when the chosen list is
	/// empty.
	/// </summary>
	public AnimationClip GetSlapAnimationClip(SlapDirection direction)
	{
		List<AnimationClip> list;
		switch(direction)
		{
		case SlapDirection.LeftSlap:
		default:
			list = LeftSlapAnimList;
			break;
		case SlapDirection.RightSlap:
			list = RightSlapAnimList;
			break;
		}

		if(list.Count == 0)
			return null;

		// The int overload of Random.Range excludes the upper bound, so the index is always valid.
		return list[Random.Range(0, list.Count)];
	}

	protected void AddClipsToAnimationComponent(List<AnimationClip> list)
	{
		if(m_anim == null) 
			return;

		//for each clip, add it to the animation component
		foreach(AnimationClip clip in list)
		{
			// Clips are registered under their own names, so two clips with the same name share
			// one key.
			m_anim.AddClip(clip, clip.name);
		}
	}
}
