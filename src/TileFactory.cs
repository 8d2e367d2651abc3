/*
 * Instantiates the prefab at index value, which must lie within 0..TilesCount-1.
 */
using UnityEngine;

public class TileFactory : MonoBehaviour {

	public GameObject[] tilePrefabs;

	public int TilesCount { get { return tilePrefabs.Length; } }

	public Tile CreateTile(int value) {
		return Instantiate(tilePrefabs[value]).GetComponent<Tile>();
	}
}
