/*
 * Holds spawn offsets, a tile count and a bird flag for other code.
 */
using UnityEngine;



public class SpawnProperties:MonoBehaviour {
	

	public float spawnOffsetX;
	public float spawnOffsetY;


	public int numberTiled;


    public float spawnRandomOffsetY; 

	public bool isBird;
}
