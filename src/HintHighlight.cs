/*
 * Marker component that records which Tile a hint highlight belongs to.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintHighlight : MonoBehaviour
{
	public Tile Tile { get; set; }
}
