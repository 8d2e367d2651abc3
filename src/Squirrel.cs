/*
 * Animates the squirrel. The tile rocks endlessly between its rotation and -3 degrees on Z. A
 * coroutine loops forever: it waits 1 to 3 seconds, turns the head to a random angle over 0.4
 * seconds, and then fires a random blink.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Squirrel : MonoBehaviour
{
  public GameObject tile;
  public GameObject head;

  Animator _animator;

  float fromAngle;
  float toAngle;

  // Start is called before the first frame update
  void Start()
  {
    _animator = GetComponent<Animator>();

    tile.transform
      .DOLocalRotate(new Vector3(0, 0, -3), 2)
      .SetLoops(-1, LoopType.Yoyo)
      .SetEase(Ease.InOutQuad)
      ;

    StartCoroutine(SquirrelCo());
  }

  IEnumerator SquirrelCo()
  {
    var maxTime = 0.4f;
    while(true)
    {
      yield return new WaitForSeconds(Random.Range(1f, 3f));
      var time = 0f;
      // Each turn starts from the previous target so the head never jumps; both angles start at 0.
      fromAngle = toAngle;
      // Random.Range(0, 3) returns 0, 1 or 2, which gives -15, 0 or 15 degrees.
      toAngle = (Random.Range(0, 3) - 1) * 15;
      while(time < maxTime)
      {
        // The time is clamped so the last frame lands exactly on toAngle.
        time = Mathf.Min(time + Time.deltaTime, maxTime);
        head.transform.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(fromAngle, toAngle, time / maxTime));
        yield return null;
      }
      // The integer Range(0, 2) excludes 2, so BlinkIdx is 1 or 2.
      _animator.SetInteger("BlinkIdx", Random.Range(0, 2) + 1);
      _animator.SetTrigger("Blink");
    }
  }
}
