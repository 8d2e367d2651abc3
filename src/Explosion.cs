/*
 * Replays the explosion by reactivating the object and firing the Explode trigger.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

	Animator _animator;

	void Awake() {
		_animator = GetComponent<Animator>();
	}

	public void Explode() {
		StopAllCoroutines();
		gameObject.SetActive(true);
		_animator.SetTrigger("Explode");
	}
}
