/*
 * Moves the object back and forth on X and Y with two independent, endlessly looping tweens that
 * share a sine-shaped custom ease. Each axis has its own offset, duration and period, and the
 * period reaches the ease through easePeriod.
 */
using DG.Tweening;
using Lib.Easing;
using UnityEngine;

public class SimpleWiggle : MonoBehaviour
{
  public bool runOnStart = true;

  public float offsetX = 10f;
  public float durationX = 1f;
  public float periodX = 1f;

  public float offsetY = 10f;
  public float durationY = 1f;
  public float periodY = 1f;

  void Start()
  {
    if(runOnStart)
      Setup();
  }

  /// <summary>
  /// The targets are relative to the local position at the time Setup runs. When runOnStart is
  /// false, Setup has to be called explicitly.
  /// </summary>
  public void Setup()
  {
    var localPosition = transform.localPosition;
    transform
      .DOLocalMoveX(localPosition.x + offsetX, durationX)
      .SetLoops(-1)
      .SetEase(EasingFunctions.SinWithPeriod)
      .easePeriod = periodX;

    transform
      .DOLocalMoveY(localPosition.y + offsetY, durationY)
      .SetLoops(-1)
      .SetEase(EasingFunctions.SinWithPeriod)
      .easePeriod = periodY;
  }
}
