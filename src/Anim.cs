/*
 * Wraps the object's Animator so callers can fire a trigger and, if they want, find out when the
 * resulting layer-0 state has played through once. TriggerAndWait sets Running and starts the
 * WaitForAnimationEnd coroutine, which clears Running and then invokes the callback.
 */
using UnityEngine;
using System.Collections;

public class Anim : MonoBehaviour
{
	public delegate void AnimationEvent();

	private Animator _animator;
	private bool _running;
	public bool Running
	{
		get { return _running; }
	}

	void Awake()
	{
		_animator = GetComponent<Animator>();
	}

	public void TriggerAnim(string triggerName)
	{
		_animator.SetTrigger(triggerName);
	}

	public void TriggerAndWait(string triggerName, int animHashToWaitForEnd, float delay = 0f, AnimationEvent callback = null)
	{
		_running = true;
		StartCoroutine(WaitForAnimationEnd(triggerName, animHashToWaitForEnd, delay, callback));
	}

	public IEnumerator WaitForAnimationEnd(string triggerName, int animHashToWaitForEnd, float delay = 0f, AnimationEvent callback = null)
	{
		if(delay > 0f)
			yield return new WaitForSeconds(delay);
		_animator.SetTrigger(triggerName);
		// First wait until the target state is actually entered, because the trigger takes effect
		// on a later frame; without this wait the next loop would exit at once.
		while(_animator.GetCurrentAnimatorStateInfo(0).shortNameHash != animHashToWaitForEnd) { yield return 0; }
		// Then wait until one full pass (normalizedTime reaching 1) ends or the animator leaves
		// the state.
		while(_animator.GetCurrentAnimatorStateInfo(0).shortNameHash == animHashToWaitForEnd
			&& _animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) { yield return 0; }
		_running = false;
		if(callback != null)
			callback();
	}

	public bool IsCurrentState(int animHashToTest)
	{
		return _animator.GetCurrentAnimatorStateInfo(0).shortNameHash == animHashToTest;
	}
}
