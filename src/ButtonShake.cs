/*
 * Shakes the object around Z again and again: one reusable tween waits 5 seconds and rotates, and
 * each time it completes it restarts itself with a random 4 to 7 second delay.
 */
using DG.Tweening;
using Lib.Easing;
using UnityEngine;

public class ButtonShake : MonoBehaviour
{
  Tweener _tween;
  void Start()
  {
    // SetAutoKill(false) keeps the tween alive after it completes, so that OnComplete can Restart
    // it.
    _tween = transform.DOLocalRotate(new Vector3(0, 0, 10), 0.5f)
      .SetEase(EasingFunctions.SinWithExpDecay)
      .SetAutoKill(false)
      .SetDelay(5)
      .OnComplete(() =>
        _tween.Restart(true, Random.Range(4f, 7f)))
      ;
    // These values reach the custom ease function as its overshoot/amplitude and period arguments.
    _tween.easeOvershootOrAmplitude = 2f;
    _tween.easePeriod = 4f;
  }
}
