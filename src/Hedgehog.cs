/*
 * Drives the hedgehog's idle animation. Start fires the Muzzle trigger after 3 seconds. OnHedgehog
 * picks a random wait, sets a blink variant, fires Blink, and then fires Muzzle once that wait has
 * passed.
 */
using System.Collections;
using UnityEngine;

public class Hedgehog : MonoBehaviour
{
  Animator _animator;

  // Start is called before the first frame update
  void Start()
  {
    _animator = GetComponent<Animator>();

    StartCoroutine(OnHedgehogCo(3f));
  }

  public void OnHedgehog()
  {
    var idx = 0;
    var waitTime = Random.Range(2f, 5f);
    // Waits under 3.5 seconds choose blink variant 1 or 2, and longer waits choose 3 or 4; for
    // example, waitTime 4.2 gives 3 or 4.
    if(waitTime < 3.5f)
      idx = Random.value < 0.5f ? 1 : 2;
    else
      idx = Random.value < 0.5f ? 3 : 4;
    _animator.SetInteger("BlinkIdx", idx);
    _animator.SetTrigger("Blink");
    StartCoroutine(OnHedgehogCo(waitTime));
  }

  IEnumerator OnHedgehogCo(float waitTime)
  {
    yield return new WaitForSeconds(waitTime);
    _animator.SetTrigger("Muzzle");
  }
}
