/*
 * Rotates the object around Z with an endless tween whose custom ease is one full sine cycle. The
 * object swings out to +rotation, back through its start, out to -rotation and back again in each
 * period.
 */
using DG.Tweening;
using UnityEngine;

public class Tilt : MonoBehaviour
{
  public float rotation = 10f;
  public float time = 2f;
  public float offset;

  void Start()
  {
    transform.DORotate(new Vector3(0, 0, rotation), time)
      .SetLoops(-1)
      .SetEase((float elapsed, float duration, float overshoot, float period) =>
      {
        var t = elapsed / duration;
        // offset shifts the phase: with offset 0.25, t 0.9 becomes 1.15 and wraps to 0.15. A
        // single subtraction wraps correctly only for offsets up to 1.
        t += offset;
        if(t > 1f)
          t--;
        return Mathf.Sin(t * 2f * Mathf.PI);
      });
  }
}
