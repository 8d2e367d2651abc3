/*
 * Optionally moves the object on X and Y and rotates it on Z. Each enabled axis gets its own
 * endlessly looping tween that uses the Wiggle custom ease. The two components of each periods
 * vector are passed to that ease as its amplitude and period arguments.
 */
using DG.Tweening;
using Lib.Easing;
using UnityEngine;

public class Wiggle : MonoBehaviour
{
  public bool runOnStart = true;
  public bool wiggleX = true;
  public bool wiggleY = true;

  [Header("X offset")]
  public float offsetX = 10f;
  public float durationX = 1f;
  public Vector2 periodsX = Vector2.one;

  [Header("Y offset")]
  public float offsetY = 10f;
  public float durationY = 1f;
  public Vector2 periodsY = Vector2.one;

  [Header("Z rotation")]
  public bool wiggleRotationZ;
  public float rotationZ = 10f;
  public float durationZ = 1f;
  public Vector2 periodsZ = Vector2.one;

  void Start()
  {
    if(runOnStart)
      Setup();
  }

  public void Setup()
  {
    // The position is captured once so that both axis targets are measured from the same starting
    // point.
    var localPosition = transform.localPosition;
    if(wiggleX)
    {
      var tween = transform
        .DOLocalMoveX(localPosition.x + offsetX, durationX)
        .SetLoops(-1)
        .SetEase(EasingFunctions.Wiggle);
      // The x component goes to the overshoot/amplitude argument and the y component goes to the
      // period argument.
      tween.easeOvershootOrAmplitude = periodsX.x;
      tween.easePeriod = periodsX.y;
    }

    if(wiggleY)
    {
      var tween = transform
        .DOLocalMoveY(localPosition.y + offsetY, durationY)
        .SetLoops(-1)
        .SetEase(EasingFunctions.Wiggle);
      tween.easeOvershootOrAmplitude = periodsY.x;
      tween.easePeriod = periodsY.y;
    }

    if(wiggleRotationZ)
    {
      // The Z target keeps the current X and Y angles and adds rotationZ to Z.
      var euler = transform.localRotation.eulerAngles;
      var tween = transform
        .DOLocalRotate(new Vector3(euler.x, euler.y, euler.z + rotationZ), durationZ)
        .SetLoops(-1)
        .SetEase(EasingFunctions.Wiggle);
      tween.easeOvershootOrAmplitude = periodsZ.x;
      tween.easePeriod = periodsZ.y;
    }
  }
}
