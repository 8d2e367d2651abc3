/*
 * Each time the object is enabled, its scale is reset to zero and tweened back to 1 after the
 * configured delay, so the button pops in.
 */
using DG.Tweening;
using Lib.Easing;
using UnityEngine;

public class ButtonPop : MonoBehaviour
{
  public float duration = 0.35f;
  public float delay;

  private void OnEnable()
  {
    transform.localScale = Vector3.zero;
    transform
      .DOScale(1, duration)
      .SetEase(EasingFunctions.Pop5)
      .SetDelay(delay);
  }
}
