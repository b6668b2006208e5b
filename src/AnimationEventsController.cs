using UnityEngine;
using System;

public class AnimationEventsController : MonoBehaviour, AnimationProccedable
{
	
	/* this is an object which inherited AnimationProccedable*/
	public GameObject	animationProcessor;
	/* this is initialized in Start*/
	public AnimationProccedable animation;

	// Use this for initialization
	void Start () {
		// Fails at start so a missing processor is reported here and not on the first animation
		// event.
		if (animationProcessor == null) 
		{
			throw new InvalidOperationException("animation instance is not set.");
		}
		// Without an AnimationProccedable on the processor, animation is null and the forwarding
		// calls throw.
		animation = animationProcessor.GetComponent(typeof(AnimationProccedable)) as AnimationProccedable;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void doAttack()
	{
		animation.doAttack();
	}
	
	public void doReady()
	{
		animation.doReady();
	}
	
	public void doDie()
	{
		animation.doDie();
	}
}
