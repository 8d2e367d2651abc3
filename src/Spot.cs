/*
 * Marks a tappable map spot and holds its index into the level list.
 */
using UnityEngine;

public class Spot : MonoBehaviour
{
  public int id;
}
